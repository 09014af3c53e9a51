/*
 * Starts the wallet application. Main wraps Run so that any exception escaping startup or the
 * message loop reaches ReportException. If reporting itself throws, Main falls back to plain
 * message boxes. Run checks for a single instance when there are no arguments, opens a wallet,
 * attaches the thread and app-domain exception handlers, and runs the main form until it closes.
 * It then shuts sync down. ReportException is shared by every path, and the crashReported flag
 * makes sure only the first exception is shown before the process exits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using CalterioDotNetLibrary;
using DBWalletDotNet;


namespace WalletLauncher
{
	internal static class ApplicationStarter
	{
		/// <summary>
		/// Matches ReportException, so that ShowException can pass it to Invoke and run it on the
		/// main form's thread.
		/// </summary>
		private delegate void ExceptionReportHandler(Exception exception);

		/// <summary>
		/// The main form.  Exposed publicly so static methods can get to it if need be.
		/// </summary>
		public static eWallet.MainForm MainWindow;

		/// <summary>
		/// Set when the first exception dialog has been shown, after which ReportException returns
		/// at once. IsCrashReported exposes it.
		/// </summary>
		private static bool crashReported;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				Run(args);
			}
			catch (Exception exception)
			{
				// Report the exception or die trying
				try
				{
					// When the fault-injection setting asks for it, this throws inside the handler
					// so that the three-box fallback below runs.
					if (FaultInjection.Settings.ThrowInExceptionHandler()) throw new System.Security.SecurityException("Deliberate exception in exception handler");
					ReportException(exception);
				}
				catch (Exception exception2)
				{
					// The fallback shows three boxes in this order: an explanation, the original
					// exception, then the exception raised while reporting it.
					MessageBox.Show("An exception occurred when we attempted to report an exception.  This is most likely because of some very incorrect .NET security settings on your computer.  The next message box will contain the original exception and the one after that will contain the exception we got attempting to report it.", "eWallet", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					MessageBox.Show(exception.ToString(), "Original Exception");
					MessageBox.Show(exception2.ToString(), "Reporting Exception");
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Run( string[] args )
		{
			// Stays null when arguments are given, so there is no single-instance check and
			// nothing to dispose after the loop.
			OneApplicationInstance oneAppInstance = null;
			// only allow one instance for eWallet, if we don't have command line arguments
			if(args.Length == 0)
			{
				oneAppInstance = new OneApplicationInstance("eWallet");
				// If another instance is already running, that instance is brought forward and
				// this one returns before any wallet is opened or any window is created.
				if(oneAppInstance.BringAlreadyRunningApplicationToForeground())
					return;
			}

			// When the fault-injection setting asks for it, unmanaged code permission is denied
			// before the C runtime handlers are set up.
			if (FaultInjection.Settings.DenyUnmanagedCode() )
			new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Deny();
			DBWalletDotNet.Main.InitializeCRuntimeErrorHandlers();
			
			Wallet wallet = new Wallet();
			wallet.Open("regasm.wlt", false);

			SyncDotNet.Main.H71636T79ft25kST21Pgs67P6( 43 );

			// Set up an event handler to report exceptions.
			CustomExceptionHandler exHandler = new CustomExceptionHandler();
			// Runs before the handlers below are attached, so its exception leaves Run and is
			// caught in Main.
			InjectStartupFault();
			// ThreadException receives exceptions from the UI message loop. UnhandledException
			// receives those from any other thread and goes through ShowException.
			Application.ThreadException += new ThreadExceptionEventHandler(exHandler.OnThreadException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
		
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			MainWindow = new eWallet.MainForm(args, exHandler, oneAppInstance);
			Application.Run(MainWindow);
			// Reached only after Application.Run returns, that is, once the main form has closed.
			if(oneAppInstance != null)
				oneAppInstance.Dispose();
			ShutdownSync();
		}

		/// <summary>
		/// Closes the wallet of the main form, if the main form exists.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		internal static void CloseWallet()
		{
			// Does nothing when the main form has not been created yet.
			if (MainWindow != null)
				MainWindow.closeWallet(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsCrashReported() { return crashReported; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShutdownSync()
		{
			SyncDotNet.Main.Shutdown();
		}

		/// <summary>
		/// Called back if a thread exception or thread abort is encountered
		/// (see Run()).  Displays a dialog about the exception, then exits.
		/// </summary>
		/// <param name="ex">The managed exception itself</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReportException( Exception ex )
		{
			// Only the first exception gets reported.
			if (crashReported) return;
			
			// When the session is not interactive, nothing is shown, the flag stays false and the
			// process is not ended here.
			if (SystemInformation.UserInteractive)
			{
				if (ex == null)
					MessageBox.Show("Unmanaged exception in thread.");
				else
				{
					using (ThreadExceptionDialog dlg = new ThreadExceptionDialog( ex ))
					{
						dlg.ShowDialog();
					}
				}
				// The flag is set before ShutdownSync, so any exception reported during shutdown
				// returns early instead of opening a second dialog.
				crashReported = true;
				ShutdownSync();
				// Exit the process cold.
				Application.Exit();
				// Environment.Exit ends the process even if other threads are still running,
				// whereas Application.Exit only closes the message loops.
				Environment.Exit( 0 );
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void OnUnhandledException( object sender, UnhandledExceptionEventArgs args )
		{
			// When ExceptionObject is not an Exception, e is null and ReportException shows the
			// generic unmanaged-exception message.
			Exception e = args.ExceptionObject as Exception;
			ShowException( e );
		}

		/// <summary>
		/// Displays an exception dialog.
		/// </summary>
		/// <param name="e">The exception to display</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ShowException( Exception e )
		{
			// UnhandledException can be raised on a worker thread. Invoke runs ReportException on
			// the form's thread and blocks the caller until the dialog closes.
			if( MainWindow != null && MainWindow.InvokeRequired )
			{
				MainWindow.Invoke( new ExceptionReportHandler( ReportException ), e );
			}
			else
			{
				ReportException( e );
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void InjectStartupFault()
		{
			if (FaultInjection.Settings.ThrowOutsideApplicationRun()) throw new ArgumentException("Deliberate ExceptionOutsideApplicationRun");
		}
	}
}
