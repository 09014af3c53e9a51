using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using AutoPassSessions;
using eWallet;
using AutoPassModels;
using eWallet.Properties;
using DevComponents.DotNetBar;
using SocketArgsPooling;

namespace AutoPassServing
{
	internal class AutoPassServer
	{
		private abstract class ContentTypes
		{
			public const string PngMimeType = "image/png";

			public const string SvgMimeType = "image/svg+xml";

			public const string HtmlMimeType = "text/html";

			public const string CssMimeType = "text/css";
		}
		internal SessionStore Sessions;
		private static int[] candidatePorts;
		private Socket listener;
		private int listeningPort;
		private Regex infoRequestRegex;
		private SocketAsyncEventArgs listenArgs;
		private SocketArgsPool receiveArgsPool;
		private SocketAsyncEventArgs[] pendingArgs;
		private Regex resourceRequestRegex;

		public int GetPort()
		{
			return listeningPort;
		}

		internal AutoPassServer()
		{
			Sessions = new SessionStore();

			listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			listeningPort = -1;
			infoRequestRegex = new Regex("GET /getAutopassInfo/([0-9a-fA-F]+)");
			listenArgs = new SocketAsyncEventArgs();
			receiveArgsPool = new SocketArgsPool();
			pendingArgs = new SocketAsyncEventArgs[10];
			resourceRequestRegex = new Regex("GET /([^\\? ]*)");

			int[] ports = candidatePorts;
			foreach (int port in ports)
			{
				try
				{
					this.listener.Bind(new IPEndPoint(IPAddress.Loopback, port));
					if (port == 0)
					{
						listeningPort = ((IPEndPoint)(listener.LocalEndPoint)).Port;
					}
					else
					{
						listeningPort = port;
					}
					break;
				}
				catch (SocketException)
				{
					if (port == 0)
					{
						MessageBoxEx.Show(string.Format(Resources.UnableToOpenAutoPassSocket, ports[0], ports[1]));
						return;
					}
				}
			}
			listener.Listen(10);
			listenArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnAcceptCompleted);
			StartAccept(listenArgs);
		}
		private void StartAccept(SocketAsyncEventArgs acceptArgs)
		{
			acceptArgs.AcceptSocket = null;
			if (!this.listener.AcceptAsync(acceptArgs))
			{
				OnAcceptCompleted(null, acceptArgs);
			}
		}
		private void OnAcceptCompleted(object sender, SocketAsyncEventArgs acceptArgs)
		{
			SocketAsyncEventArgs acceptEventArg = receiveArgsPool.Rent();
			if (acceptEventArg == null)
			{
				acceptArgs.AcceptSocket.Close();
				StartAccept(acceptArgs);
				return;
			}
			acceptEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(OnReceiveCompleted);
			acceptEventArg.SetBuffer(new byte[512], 0, 512);
			acceptEventArg.AcceptSocket = acceptArgs.AcceptSocket;
			if (!acceptArgs.AcceptSocket.ReceiveAsync(acceptEventArg))
			{
				OnReceiveCompleted(null, acceptEventArg);
			}
			StartAccept(acceptArgs);
		}
		private void OnReceiveCompleted(object sender, SocketAsyncEventArgs receiveArgs)
		{
			ProcessReceive(receiveArgs);
			receiveArgsPool.Return(receiveArgs);
		}

		private void ServeResource(string request, Socket socket)
		{
			try
			{
				string imageID = resourceRequestRegex.Match(request).Groups[1].Value;
				if (imageID.Equals("favicon.ico", StringComparison.OrdinalIgnoreCase))
				{
					imageID = "favicon.ico.png";
				}
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("eWallet.res.Html." + imageID);

				byte[] buffer;
				string mime;
				if (imageID.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
				{
					buffer = new byte[stream.Length];
					stream.Read(buffer, 0, buffer.Length);
					mime = ContentTypes.PngMimeType;
				}
				else if (imageID.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
				{
					buffer = new byte[stream.Length];
					stream.Read(buffer, 0, buffer.Length);
					mime = ContentTypes.SvgMimeType;
				}
				else if (imageID.EndsWith(".css", StringComparison.OrdinalIgnoreCase))
				{
					StreamReader reader = new StreamReader(stream);
					buffer = Encoding.UTF8.GetBytes(reader.ReadToEnd());
					mime = ContentTypes.CssMimeType;
				}
				else
				{
					StreamReader reader = new StreamReader(stream);
					buffer = Encoding.UTF8.GetBytes(reader.ReadToEnd());
					mime = ContentTypes.HtmlMimeType;
				}
				SendResponse(socket, buffer, mime);
			}
			catch (Exception)
			{
				string body = string.Format(Resources.UnexpectedRequestToAutoPassServer, request);
				body = body.Replace("&", "&amp;");
				body = body.Replace("<", "&lt;");
				body = body.Replace(">", "&gt;");
				body = body.Replace("\r\n", "<br>");
				body = String.Format("<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>{0}</body></html>", body);
				SendResponse(socket, Encoding.UTF8.GetBytes(body), ContentTypes.HtmlMimeType);
			}
		}

		internal string GetAutoPassUrl()
		{
			return string.Format("http://127.0.0.1:{0}/autopass.html", GetPort());
		}

		private void DrainSocket(Socket socket)
		{
			byte[] buffer = new byte[512];
			while (socket.Available > 0)
			{
				socket.Receive(buffer);
			}
		}
		private void ProcessReceive(SocketAsyncEventArgs receiveArgs)
		{
			if (receiveArgs.BytesTransferred == 0)
			{
				return;
			}
			try
			{
				string data = Encoding.UTF8.GetString(receiveArgs.Buffer);
				DrainSocket(receiveArgs.AcceptSocket);

				Match m = infoRequestRegex.Match(data);
				if (m != null && m.Success)
				{
					long num = long.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.AllowHexSpecifier);

					SessionEntry entry = Sessions.FindSession(num);
					if (entry == null)
					{
						entry = new SessionEntry();
						entry.Url = this.GetAutoPassUrl() + "?expired=1";
					}
					SendResponse(receiveArgs.AcceptSocket, Encoding.UTF8.GetBytes(string.Format("{0}\0{1}\0{2}", entry.Url, entry.Title, entry.Source)), ContentTypes.HtmlMimeType);

					Sessions.RemoveSession(num);

					return;
				}
				ServeResource(data, receiveArgs.AcceptSocket);
			}
			finally
			{
				receiveArgs.AcceptSocket.Close();
			}
		}
		private static void SendNotFound(Socket socket)
		{
			string header = string.Format("HTTP/1.1 404 NOT FOUND\r\n\r\n", new object[0]);
			socket.Send(Encoding.UTF8.GetBytes(header));
		}
		private static void SendResponse(Socket socket, byte[] body, string contentType)
		{
			try
			{
				string header = string.Format("HTTP/1.1 200 OK\r\nContent-Length: {0}\r\nConnection: close\r\nContent-Type: {1}; charset=UTF-8\r\nCache-Control: max-age=3600\r\n\r\n", body.Length, contentType);
				socket.Send(Encoding.UTF8.GetBytes(header));
				socket.Send(body);
				socket.Shutdown(SocketShutdown.Both);
				socket.Disconnect(true);
			}
			catch { }
		}
		static AutoPassServer()
		{
			candidatePorts = new int[] { 8076, 30321, 0 };
		}
	}
}
