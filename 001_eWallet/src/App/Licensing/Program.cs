/*
 * Starts the application. Main first reads a user setting so that a corrupt settings file fails
 * early; that file is renamed aside, or deleted, and the process exits. A single debugflags
 * argument runs the debug flags dialog instead; otherwise RunApplication keeps one instance,
 * installs the crash handlers, runs the main window and then shuts down sync services. Every crash
 * path ends in ReportException, which uses the shared crashReported flag to show only one report
 * before it ends the process.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CalterioDotNetLibrary;
using Diagnostics;

namespace App.Licensing
{
	internal static partial class Program
	{
		/// <summary>
		/// Matched without regard to case, and only when it is the sole argument.
		/// </summary>
		internal static string debugFlagArgument = "debugflags";
		/// <summary>
		/// True only when opening the global mutex fails with WaitHandleCannotBeOpenedException; if
		/// the open succeeds or fails in any other way, it stays false.
		/// </summary>
		public static bool IsFirstInstance = false;
		/// <summary>
		/// Assigned in RunApplication just before Application.Run; CloseMainWindow and
		/// UnhandledException read it.
		/// </summary>
		public static eWallet.MainForm MainWindow = null;
		private static bool crashReported = false;

		/// <summary>
		/// Returns true when the only argument is debugflags, whether the dialog ran or an instance
		/// already running was brought forward; false means normal startup. A separate instance
		/// name lets the dialog run beside the wallet itself.
		/// </summary>
		private static bool TryRunDebugFlagsDialog(string[] args)
		{
			if (args.Length == 1 && args[0].Equals(debugFlagArgument, StringComparison.OrdinalIgnoreCase))
			{
				OneApplicationInstance oappinst2 = new OneApplicationInstance("eWalletDebugFlags");

				if (oappinst2.BringAlreadyRunningApplicationToForeground(null))
				{
					return true;
				}

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new eWallet.DebugFlagsDialog(oappinst2));

				// Reached only after the dialog closes and Application.Run returns.
				oappinst2.Dispose();
				return true;
			}

			return false;
		}

		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				// When IsCrlFlagSet returns true, the settings probe is skipped.
				if (!UpdateChecks.FeatureFlagChecks.IsCrlFlagSet())
				{
					// Reading a setting detects a corrupt user settings file early
					bool ignore = eWallet.Properties.Settings.Default.SendCrashInfo;
				}
			}
			catch (System.Configuration.ConfigurationException x)
			{
				// Loading the user settings file failed, move it aside
				MessageBoxEx.Show(global::eWallet.Properties.Resources.UserSettingsCorrupt, global::eWallet.Properties.Resources.UserSettingsCorruptCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// The inner ConfigurationException, or under Mono the exception itself, carries the
				// path of the settings file that failed to load.
				string filename = ((x.InnerException as System.Configuration.ConfigurationException) ?? x).Filename;

				if (!string.IsNullOrWhiteSpace(filename) && System.IO.File.Exists(filename))
				{
					// The new name goes in the same folder and carries a timestamp down to tenths
					// of a second, so repeated failures leave separate files.
					string newFilename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename), "bad.user." + DateTime.Now.ToString("yyyyMMdd-HHmmss-f") + ".config");

					try
					{
						System.IO.File.Move(filename, newFilename);
					}
					catch (Exception)
					{
						// If the rename fails, the file is deleted, so the next start still begins
						// with fresh settings.
						System.IO.File.Delete(filename);
					}
				}

				// The user must start the program again; Environment.Exit ends the process even
				// though no message loop is running yet.
				Application.Exit();
				Environment.Exit(0);

				return;
			}
			catch (Exception x)
			{
				MessageBox.Show(x.Message, "Exception occurred starting eWallet", MessageBoxButtons.OK,
					MessageBoxIcon.Stop);
				Application.Exit();
				Environment.Exit(0);
				return;
			}

			try
			{
				if (!TryRunDebugFlagsDialog(args))
				{
					RunApplication(args);
				}
			}
			catch (Exception x)
			{
				try
				{
					// A test hook that forces the fallback path below.
					if (DebugFlags.ExceptionInExceptionHandler)
					{
						// Deliberately causes exception inside exception handler code
						throw new System.Security.SecurityException("Deliberate exception in exception handler");
					}

					ReportException(x);
				}
				catch (Exception x2)
				{
					// The fallback shows three boxes in turn: an explanation, the original
					// exception, then the exception raised while reporting it.
					MessageBox.Show("An exception occurred when we attempted to report an exception.  This is most" +
									" likely because of some very incorrect .NET security settings on your computer." +
									"  The next message box will contain the original exception and the one after" +
									" that will contain the exception we got attempting to report it.",
						"eWallet", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					MessageBox.Show(x.ToString(), "Original Exception");
					MessageBox.Show(x2.ToString(), "Reporting Exception");
				}
			}
		}

		/// <summary>
		/// Checks that the user settings can be loaded; a corrupt user settings file is deleted.
		/// </summary>
		private static bool CheckUserSettings()
		{
			try
			{
				// Reading any setting forces the user settings file to load, which throws
				// ConfigurationException when the file is corrupt.
				bool ignore = eWallet.Properties.Settings.Default.CanUpgrade;
			}
			catch (System.Configuration.ConfigurationException x)
			{
				MessageBoxEx.Show(eWallet.Properties.Resources.UserSettingsCorrupt,
					eWallet.Properties.Resources.UserSettingsCorruptCaption, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				string filename = ((System.Configuration.ConfigurationException)(x.InnerException)).Filename;

				if (!string.IsNullOrWhiteSpace(filename) && System.IO.File.Exists(filename))
				{
					System.IO.File.Delete(filename);
				}

				return false;
			}

			return true;
		}

		private static void RunApplication(string[] args)
		{
			OneApplicationInstance oappinst = null;

			// The single-instance check runs only with no arguments or with one authorize URL; any
			// other arguments skip it. For the URL, the argument is handed to an instance already
			// running.
			if (args.Length == 0)
			{
				oappinst = new OneApplicationInstance("eWallet");

				if (oappinst.BringAlreadyRunningApplicationToForeground(null))
				{
					return;
				}
			}
			else if (args.Length == 1 && args[0].StartsWith("ewalletwpcd://alnonex.com/authorize"))
			{
				oappinst = new OneApplicationInstance("eWallet");

				if (oappinst.BringAlreadyRunningApplicationToForeground(args[0]))
				{
					return;
				}
			}

			try
			{
				// Opening succeeds only if another process created the mutex; other failures, such
				// as denied access, are ignored.
				Mutex.OpenExisting("Global\\eWalletAppMutex");
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				// No other instance has created the mutex yet.
				IsFirstInstance = true;
			}
			catch (Exception)
			{
			}

			DBWalletDotNet.Main.InitializeCRuntimeErrorHandlers();

			new DBWalletDotNet.Wallet().Open("regasm.wlt", false);
			SyncDotNet.Main.H71636T79ft25kST21Pgs67P6(43);

			// The same handler is passed to MainForm and also receives UI-thread exceptions.
			CustomExceptionHandler cehx = new CustomExceptionHandler();

			// Called before the handlers are registered, so an exception thrown here reaches the
			// catch in Main and then ReportException.
			CheckForExceptionOutsideApplicationRun();

			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(cehx.OnThreadException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			eWallet.Support.SupportIdGenerator.GetOrCreateSupportId();
			MainWindow = new eWallet.MainForm(args, cehx, oappinst);
			// Blocks until the main window closes; cleanup runs only after a normal exit, because
			// a reported crash ends the process first.
			Application.Run(MainWindow);

			if (oappinst != null)
			{
				oappinst.Dispose();
			}

			ShutdownSyncServices();
		}

		internal static void CloseMainWindow()
		{
			if (MainWindow != null)
			{
				MainWindow.closeWallet(false);
			}
		}

		/// <summary>
		/// Gets a value that indicates whether an exception has already been reported.
		/// </summary>
		public static bool IsCrashReported()
		{
			return crashReported;
		}

		internal static void ShutdownSyncServices()
		{
			SyncDotNet.Main.Shutdown();
		}

		internal static void IgnoreException(Exception x)
		{
		}

		internal static void ReportException(Exception e)
		{
			// Only the first exception is reported; later ones return at once.
			if (crashReported)
			{
				return;
			}

			// When the session is not interactive, nothing is shown, the flag stays unset and the
			// process keeps running.
			if (SystemInformation.UserInteractive)
			{
				// Display a custom exception message.
				if (e == null)
				{
					// should never happen
					MessageBox.Show("Unmanaged exception in thread.");
				}
				else
				{
					using (ThreadExceptionDialog td = new ThreadExceptionDialog(e))
					{
						td.ShowDialog();
					}
				}

				// Set after the dialog closes, so a second exception raised while the dialog is
				// open can still be reported.
				crashReported = true;

				try
				{
					ShutdownSyncServices();
				}
				catch
				{
				}

				Application.Exit();
				Environment.Exit(0);
			}
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// An exception object that is not an Exception becomes null and leads to the generic
			// message.
			UnhandledException(e.ExceptionObject as Exception);
		}

		private delegate void ExceptionReportHandler(Exception x);

		private static void UnhandledException(Exception e)
		{
			// Invoke moves the report onto the main window's UI thread and blocks the faulting
			// thread until the dialog is done.
			if (MainWindow != null && MainWindow.InvokeRequired)
			{
				MainWindow.Invoke(new ExceptionReportHandler(ReportException), new object[] { e });
			}
			else
			{
				ReportException(e);
			}
		}

		/// <summary>
		/// Outside of the Application.Run call used to generate an exception for testing this code.
		/// </summary>
		private static void CheckForExceptionOutsideApplicationRun()
		{
			if (DebugFlags.ExceptionOutsideApplicationRun)
			{
				throw new ArgumentException("Deliberate ExceptionOutsideApplicationRun");
			}
		}
	}
}
