/*
 * Stand-in for SparkleDotNET.SUUpdater, the auto-updater that asks the program's update server
 * for a newer version. That server is outside this project and can't be reached, so this
 * stand-in reports no update: a check finds none (and says so when the user asked for it),
 * nothing is downloaded, and no update is ever in progress. Only the members the program calls
 * are here.
 */
using System.Windows.Forms;

namespace SparkleDotNET
{
	public class SUUpdater
	{
		private static readonly object sync = new object();
		private static SUUpdater sharedUpdater;

		private SUUpdater()
		{
		}

		/// <summary>
		/// The one updater of the process, made on first use.
		/// </summary>
		public static SUUpdater SharedUpdater()
		{
			lock (sync)
			{
				if (sharedUpdater == null)
				{
					sharedUpdater = new SUUpdater();
				}

				return sharedUpdater;
			}
		}

		/// <summary>
		/// Checks for a newer version and finds none; a check the user asked for says so.
		/// </summary>
		public void CheckForUpdates(bool userInitiated)
		{
			if (userInitiated)
			{
				MessageBox.Show("No update is available: you have the latest version.", "Software Update",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Always false: no update is ever found, so none is being installed.
		/// </summary>
		public bool UpdateInProgress()
		{
			return false;
		}
	}
}
