using System;
using System.Collections.Specialized;
using System.Windows.Forms;


using eWallet.Properties;

using Persistence;

namespace RecentWalletsData
{
	internal class RecentWalletsStore
	{
		#region Recent wallets

		/// <summary>
		/// List holds at most nine paths, newest first.
		/// </summary>
		private static int maxRecentWallets = 9;

		public static StringCollection GetRecentWallets()
		{
			return eWallet.Properties.Settings.Default.RecentWallets;
		}

		///  <summary>
		///  Call this function remember reopen recently used wallet
		///  after wallet was removed from existing location just call 
		///  remove functon see below
		/// </summary>
		public static void AddRecentWallet(string e)
		{
			// Settings may hold no list yet; a fresh one is created and stored below.
			StringCollection f = eWallet.Properties.Settings.Default.RecentWallets;
			if (f == null) { 
				f = new StringCollection();
			}
			int g = f.IndexOf(e);
			// A path already listed moves to the front instead of appearing twice.
			if (g != -1)
			{
				f.RemoveAt(g);
			}
			f.Insert(0, e);
			// Only one entry can be over the limit after one insert, so dropping the oldest is
			// enough.
			if (f.Count > maxRecentWallets)
			{
				f.RemoveAt(f.Count - 1);
			}
			eWallet.Properties.Settings.Default.RecentWallets = f;
			eWallet.Properties.Settings.Default.SaveSettings();
		}
		
		///  <summary>
		///  If f.e. you just removed wallet from disk 
		///  you need to call remove function
		/// </summary>
		public static void RemoveRecentWallet(string e)
		{
			StringCollection f = eWallet.Properties.Settings.Default.RecentWallets;
            if (f == null || f.Count == 0)
            {
                return;
            }
            int g = f.IndexOf(e);
			// Unknown paths change nothing and skip the save.
			if (g != -1)
			{
				f.RemoveAt(g);
				eWallet.Properties.Settings.Default.RecentWallets = f;
				eWallet.Properties.Settings.Default.SaveSettings();
			}
		}
		#endregion
	}
}
