/*
 * Keeps one running instance of the application per name and user. The first instance owns a
 * loopback TCP port derived from the name and the user; the port itself is the lock, because the
 * system lets only one socket listen on it. A later start finds the port taken, greets the owner,
 * hands over its argument and returns true from BringAlreadyRunningApplicationToForeground, so it
 * can quit. The owner raises BringToForeground on its listening thread, with the handed-over
 * argument in a BringToForegroundEventArgs. A port held by some other program fails the greeting
 * and the next candidate port is tried.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace CalterioDotNetLibrary
{
	/// <summary>
	/// Handles a later start of the application; raised on a worker thread.
	/// </summary>
	public delegate void BringToForegroundEventHandler(object sender, EventArgs e);

	/// <summary>
	/// Carries the argument a later start handed over (null when it had none).
	/// </summary>
	public class BringToForegroundEventArgs : EventArgs
	{
		public BringToForegroundEventArgs(string argument)
		{
			Argument = argument;
		}

		public string Argument { get; private set; }
	}

	public class OneApplicationInstance : IDisposable
	{
		#region Fields

		/// <summary>
		/// The ports lie below the ephemeral ranges of Linux (32768 on) and Windows (49152 on),
		/// so an outgoing connection rarely holds one.
		/// </summary>
		private const int FirstPort = 20000;
		private const int PortRange = 10000;
		private const int CandidatePorts = 8;
		private const int TimeoutMilliseconds = 3000;
		private const string Greeting = "OneApplicationInstance/1 ";

		private readonly string appName;
		private TcpListener listener;
		private Thread listenThread;
		private bool disposed;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates the helper for the named application; nothing is claimed until
		/// BringAlreadyRunningApplicationToForeground is called.
		/// </summary>
		public OneApplicationInstance(string appName)
		{
			if (string.IsNullOrEmpty(appName))
			{
				throw new ArgumentNullException("appName");
			}

			this.appName = appName;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised in the first instance each time a later start hands over to it.
		/// </summary>
		public event BringToForegroundEventHandler BringToForeground;

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns true when another instance of this name is running: it has been given
		/// <paramref name="arg"/> and asked to come forward, so this start should end. Returns false
		/// when this is the first instance; from then on it takes the hand-overs of later starts.
		/// </summary>
		public bool BringAlreadyRunningApplicationToForeground(string arg = null)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			if (listener != null)
			{
				return false;
			}

			int basePort = BasePort();

			for (int i = 0; i < CandidatePorts; i++)
			{
				int port = FirstPort + (basePort + i) % PortRange;

				if (TryListen(port))
				{
					return false;
				}

				if (TryHandOver(port, arg))
				{
					return true;
				}
			}

			// Every candidate port is held by other programs: run without the single-instance
			// check rather than refuse to start.
			return false;
		}

		/// <summary>
		/// Restores the form if it is minimized and brings it in front of other windows.
		/// </summary>
		public static void BringFormToFront(Form form)
		{
			if (form == null || form.IsDisposed)
			{
				return;
			}

			if (form.WindowState == FormWindowState.Minimized)
			{
				form.WindowState = FormWindowState.Normal;
			}

			form.Show();

			// Toggling TopMost raises the window even where the system refuses to activate it.
			bool topMost = form.TopMost;
			form.TopMost = true;
			form.TopMost = topMost;
			form.BringToFront();
			form.Activate();
		}

		/// <summary>
		/// Stops taking hand-overs and frees the port for the next first instance.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
			{
				return;
			}

			disposed = true;

			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}

			GC.SuppressFinalize(this);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A stable hash of the name and the user (FNV-1a), so the same name maps to the same ports
		/// in every process and every runtime.
		/// </summary>
		private int BasePort()
		{
			uint hash = 2166136261;

			foreach (char c in appName + "|" + Environment.UserName)
			{
				hash = (hash ^ c) * 16777619;
			}

			return (int)(hash % PortRange);
		}

		private bool TryListen(int port)
		{
			TcpListener candidate = new TcpListener(IPAddress.Loopback, port);

			try
			{
				candidate.ExclusiveAddressUse = true;
				candidate.Start();
			}
			catch (SocketException)
			{
				return false;
			}

			listener = candidate;
			listenThread = new Thread(Listen);
			listenThread.IsBackground = true;
			listenThread.Name = "OneApplicationInstance " + appName;
			listenThread.Start(candidate);
			return true;
		}

		/// <summary>
		/// Greets the owner of the port: the owner must answer with this name, then takes the
		/// argument and confirms. Any other answer means the port belongs to another program.
		/// </summary>
		private bool TryHandOver(int port, string arg)
		{
			try
			{
				using (TcpClient client = new TcpClient())
				{
					client.ReceiveTimeout = TimeoutMilliseconds;
					client.SendTimeout = TimeoutMilliseconds;

					IAsyncResult connecting = client.BeginConnect(IPAddress.Loopback, port, null, null);
					if (!connecting.AsyncWaitHandle.WaitOne(TimeoutMilliseconds))
					{
						return false;
					}
					client.EndConnect(connecting);

					using (NetworkStream stream = client.GetStream())
					using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
					using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
					{
						if (reader.ReadString() != Greeting + appName)
						{
							return false;
						}

						writer.Write(arg != null);
						writer.Write(arg ?? string.Empty);
						writer.Flush();

						return reader.ReadBoolean();
					}
				}
			}
			catch (Exception x) when (x is IOException || x is SocketException || x is EndOfStreamException)
			{
				return false;
			}
		}

		private void Listen(object state)
		{
			TcpListener owner = (TcpListener)state;

			while (true)
			{
				TcpClient client;

				try
				{
					client = owner.AcceptTcpClient();
				}
				catch (Exception x) when (x is SocketException || x is ObjectDisposedException || x is InvalidOperationException)
				{
					// Dispose stopped the listener.
					return;
				}

				string argument;
				bool handedOver = ReceiveHandOver(client, out argument);

				if (handedOver && !disposed)
				{
					BringToForegroundEventHandler handler = BringToForeground;
					if (handler != null)
					{
						handler(this, new BringToForegroundEventArgs(argument));
					}
				}
			}
		}

		private bool ReceiveHandOver(TcpClient client, out string argument)
		{
			argument = null;

			try
			{
				using (client)
				{
					client.ReceiveTimeout = TimeoutMilliseconds;
					client.SendTimeout = TimeoutMilliseconds;

					using (NetworkStream stream = client.GetStream())
					using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8))
					using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
					{
						writer.Write(Greeting + appName);
						writer.Flush();

						bool hasArgument = reader.ReadBoolean();
						string value = reader.ReadString();
						argument = hasArgument ? value : null;

						writer.Write(true);
						writer.Flush();

						// Wait for the later start to close first, so the wait after closing
						// falls on its side and does not hold this port.
						stream.ReadByte();
						return true;
					}
				}
			}
			catch (Exception x) when (x is IOException || x is SocketException || x is ObjectDisposedException)
			{
				// A caller that is not a later start of this application, or one that gave up.
				return false;
			}
		}

		#endregion
	}
}
