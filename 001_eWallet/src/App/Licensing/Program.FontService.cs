/*
 * Services of the running program that other windows reach through Program: the fonts the main
 * window loaded from the program's Fonts folder, and the update check behind the About box's
 * button. Both go through Program.MainWindow, so they work once the main window exists.
 */
using System.Drawing;
using App.UpdateChecks;

namespace App.Licensing
{
	internal static partial class Program
	{
		internal static class FontService
		{
			/// <summary>
			/// The fonts that the main window added to its private font collection.
			/// </summary>
			internal static class InstalledFonts
			{
				/// <summary>
				/// The loaded font families; empty before the main window has loaded them or when
				/// the font files were missing.
				/// </summary>
				public static FontFamily[] Families
				{
					get
					{
						if (MainWindow == null || MainWindow.FontCollection == null)
						{
							return new FontFamily[0];
						}
						return MainWindow.FontCollection.Families;
					}
				}
			}

			/// <summary>
			/// The program's software updater.
			/// </summary>
			internal static class UpdateService
			{
				/// <summary>
				/// Asks the updater to check for a newer version now; userInitiated tells it to
				/// report the result even when there is no update. Does nothing when the update
				/// check is turned off or an update is already being installed.
				/// </summary>
				public static void CheckForUpdates(bool userInitiated)
				{
					if (FeatureFlagChecks.IsUpdateCheckDisabled())
					{
						return;
					}

					SparkleDotNET.SUUpdater updater = SparkleDotNET.SUUpdater.SharedUpdater();
					if (MainWindow != null)
					{
						MainWindow.Updater = updater;
					}

					if (updater.UpdateInProgress())
					{
						return;
					}

					updater.CheckForUpdates(userInitiated);
				}
			}
		}
	}
}
