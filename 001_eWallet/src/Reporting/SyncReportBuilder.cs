/*
 * Builds a plain-text sync support report from the app settings, the recent-wallets store, the
 * sync library's wallet-target links, per-account cloud wallet listings and the sync log file.
 * BuildReport appends the sections in a fixed order, and each helper returns either a text
 * fragment or a collection that BuildReport formats. Wallet-target links become string
 * dictionaries keyed "SyncTarget", "TargetName", "Location", "WalletPath" and "SyncDirection".
 * They are sorted so that links to the same target sit next to each other under one heading. Each
 * cloud query that reports an unauthorized or failed result opens a modal message box, so building
 * the report can stop and wait for the user. The static dropBoxResult holds the code of the most
 * recent wallet-list query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Text.RegularExpressions;

using SyncDotNet;

namespace Reporting
{
    /// <summary>
    /// Static helper with no instance state apart from dropBoxResult; every call rebuilds the
    /// report from current settings and from live queries to the sync targets.
    /// </summary>
    internal static class SyncReportBuilder
    {
        /// <summary>
        /// Written by GetDropboxWallets with the raw Dropbox result code and by
        /// GetCloudServiceWallets with the cast CloudCacheResult, so each wallet-list query
        /// overwrites the value left by the previous one.
        /// </summary>
        static int dropBoxResult;

        /// <summary>
        /// Sections come in this order: header, sync options, open and last wallet, recent wallets,
        /// synced wallets, sync locations and cloud wallets, then the sync log. The locations and
        /// cloud sections appear only when at least one wallet has a sync link. openWallet may be
        /// null or empty, which drops both the open-wallet line and the not-configured note.
        /// </summary>
        public static string BuildReport(string openWallet)
        {
            string supportinfo = "";

            DateTime now = DateTime.Now;

            supportinfo = "Sync Report for: " + GetMachineName() + Environment.NewLine;
            supportinfo += "eWallet for Windows PC (desktop), v" + App.Versioning.AssemblyInfo.GetVersionText() + Environment.NewLine;
            supportinfo += "Windows " + NAIboCWO2UxrObq9ugb.GVfrt6WV9BchaMitssw.GetWindowsVersionName() + Environment.NewLine;
            // The "f" format is the current culture's long date followed by its short time, so the
            // header timestamp is written in the user's locale.
            supportinfo += now.ToString("f");

            supportinfo += Environment.NewLine + Environment.NewLine;

            supportinfo += BuildSyncOptions();

            // Currently open wallet
            if (!string.IsNullOrEmpty(openWallet))
            {
                supportinfo += "Open wallet: " + openWallet + Environment.NewLine + Environment.NewLine;
            }

            string lastWalletFile = eWallet.Properties.Settings.Default.DatabaseFile;
            if (!string.IsNullOrEmpty(lastWalletFile))
            {
                supportinfo += "Last wallet used: " + lastWalletFile + Environment.NewLine + Environment.NewLine;
            }

            supportinfo += BuildRecentWallets();

            List<string> wallets = GetSyncedWallets();

            supportinfo += Environment.NewLine + "Synced Wallets:" + Environment.NewLine + Environment.NewLine;

            if (wallets.Count > 0)
            {
                // string.Join puts the separator only between items, so the last newline is added
                // here. For example, ["a.wlt","b.wlt"] becomes "  a.wlt", a newline, then "
                // b.wlt" and a newline.
                supportinfo += "  " + string.Join(Environment.NewLine + "  ", wallets) + Environment.NewLine;
            }
            else
            {
                supportinfo += "  None" + Environment.NewLine;
            }

            // Contains is an exact, case-sensitive match against the full paths from
            // GetSyncedWallets, while the note itself shows only the file name.
            if (!string.IsNullOrEmpty(openWallet) && !wallets.Contains(openWallet))
            {
                supportinfo += Environment.NewLine;
                supportinfo += string.Format("* Currently open wallet \"{0}\" is not configured to sync." + Environment.NewLine, Path.GetFileName(openWallet));
            }

            if (wallets.Count > 0)
            {
                var cloudAccountsAndWallets = new Dictionary<string, List<string>>();
                var cloudAccountInfo = new Dictionary<string, string>();
                supportinfo += Environment.NewLine + "Sync Locations:" + Environment.NewLine;

                // The links arrive sorted by SyncTarget and then TargetName, and the loop below
                // depends on that order to print each target heading once, above all the wallets
                // linked to it.
                var wTLinks = GetWalletTargetLinks(wallets);
                string oldSyncTarget = "";
                string oldTargetName = "";
                foreach (Dictionary<string, string> wtLink in wTLinks)
                {
                    // oldSyncTarget starts empty and every SyncTarget label is non-empty, so the
                    // first link always takes the else branch. For example, links (Folder Sync,
                    // Home), (Folder Sync, Home) and (Folder Sync, Work) give a blank line and
                    // "Folder Sync, Home (location)", then only a wallet line, then "Folder Sync,
                    // Work (location)" with no blank line before it.
                    if (wtLink["SyncTarget"] == oldSyncTarget)
                    {
                        if (wtLink["TargetName"] != oldTargetName)
                        {
                            // Only folder targets show their Location in parentheses; every other
                            // target type prints just its type label and friendly name.
                            if (wtLink["SyncTarget"] == "Folder Sync")
                            {
                                supportinfo += wtLink["SyncTarget"] + ", " + wtLink["TargetName"] + " (" + wtLink["Location"] + ")";
                            }
                            else
                            {
                                supportinfo += wtLink["SyncTarget"] + ", " + wtLink["TargetName"];
                            }
                            supportinfo += Environment.NewLine;
                        }
                    }
                    else
                    {
                        // The blank line separates target types from each other. A new target of
                        // the same type, handled in the branch above, follows directly with no
                        // gap.
                        supportinfo += Environment.NewLine;

                        if (wtLink["SyncTarget"] == "Folder Sync")
                        {
                            supportinfo += wtLink["SyncTarget"] + ", " + wtLink["TargetName"] + " (" + wtLink["Location"] + ")";
                        }
                        else
                        {
                            supportinfo += wtLink["SyncTarget"] + ", " + wtLink["TargetName"];
                        }
                        supportinfo += Environment.NewLine;

                        oldSyncTarget = wtLink["SyncTarget"];
                    }

                    // Set on every pass, in both branches, so the next link can tell whether it
                    // belongs under the same target heading.
                    oldTargetName = wtLink["TargetName"];
                    // Each link adds its own indented wallet line with its direction, including
                    // links that share a heading printed earlier.
                    supportinfo += "  " + wtLink["WalletPath"] + " - " + wtLink["SyncDirection"] + Environment.NewLine;
                }

                // The Dropbox entries are collected first and the other cloud services' entries
                // are merged into them. Target names must be unique across both sources, because
                // Dictionary.Add throws on a repeated key.
                cloudAccountsAndWallets = GetDropboxCloudWallets();
                GetCloudWallets().ToList().ForEach(kvp => cloudAccountsAndWallets.Add(kvp.Key, kvp.Value));

                // These calls query every account a second time, separately from the wallet
                // listing above, so an unreachable account can show its message box twice.
                cloudAccountInfo = GetDropboxAccountInfo();
                GetCloudAccountInfo().ToList().ForEach(kvp => cloudAccountInfo.Add(kvp.Key, kvp.Value));

                if (cloudAccountsAndWallets.Count > 0)
                {
                    supportinfo += Environment.NewLine + "Cloud Wallets:" + Environment.NewLine;

                    foreach (var kvp in cloudAccountsAndWallets)
                    {
                        // The account detail string is null when the Dropbox query failed and
                        // empty when a cloud target has no email; in both cases only the target
                        // name is printed. For example, "  MyBox (Auth: LLT):".
                        if ((cloudAccountInfo.Count > 0) && !string.IsNullOrEmpty(cloudAccountInfo[kvp.Key]))
                        {
                            supportinfo += "  " + kvp.Key + " (" + cloudAccountInfo[kvp.Key] + "):" + Environment.NewLine;
                        }
                        else
                        {
                            supportinfo += "  " + kvp.Key + ":" + Environment.NewLine;
                        }

                        if (kvp.Value.Count > 0)
                        {
                            supportinfo += "    " + string.Join(Environment.NewLine + "    ", kvp.Value) + Environment.NewLine;
                        }
                        else
                        {
                            supportinfo += "    None" + Environment.NewLine;
                        }
                    }
                }
            }

            supportinfo += Environment.NewLine + "Sync Log:" + Environment.NewLine + Environment.NewLine;

            // A path that is unset or points to a missing file both produce the same placeholder
            // line.
            if (string.IsNullOrEmpty(SyncDotNet.Main.LogPath) || !File.Exists(SyncDotNet.Main.LogPath))
            {
                supportinfo += "No Sync Log available";
            }
            else
            {
                string syncLog;
                // The whole log is read into memory as UTF-8 and then turned from HTML markup into
                // plain text before it is appended.
                using (StreamReader sr = new StreamReader(SyncDotNet.Main.LogPath, Encoding.UTF8))
                {
                    syncLog = sr.ReadToEnd();
                }

                if (string.IsNullOrEmpty(syncLog))
                {
                    supportinfo += "Sync Log is empty.";
                }
                else
                {
                    syncLog = StripHtml(syncLog);

                    supportinfo += syncLog;
                }
            }

            return supportinfo;
        }

        /// <summary>
        /// Environment.MachineName throws InvalidOperationException when the name cannot be read;
        /// the catch turns that, and any other exception, into a fixed placeholder.
        /// </summary>
        public static string GetMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
                return "No Name";
            }
        }

        /// <summary>
        /// Reads the user settings only and contacts no sync target. The trailing blank line
        /// separates this block from the open-wallet lines.
        /// </summary>
        private static string BuildSyncOptions()
        {
            string configInfo = "";

            configInfo = "Sync Options:" + Environment.NewLine + Environment.NewLine;
            configInfo += string.Format("  Cloud Sync: Start - {0}, Close - {1}", (eWallet.Properties.Settings.Default.CloudSyncOnStart ? "enabled" : "disabled"), (eWallet.Properties.Settings.Default.CloudSyncOnClose ? "enabled" : "disabled"));
            configInfo += Environment.NewLine;
            configInfo += string.Format("  Other Sync: Start - {0}, Close - {1}", (eWallet.Properties.Settings.Default.SyncOnStart ? "enabled" : "disabled"), (eWallet.Properties.Settings.Default.SyncOnClose ? "enabled" : "disabled"));
            configInfo += Environment.NewLine;
            configInfo += "  Confirm: ";
            // The stored integer maps as follows: 0 is Never, 1 is Always and 2 confirms only when
            // several files sync.
            switch (eWallet.Properties.Settings.Default.SyncConfirm)
            {
                case 1:
                    configInfo += "Always" + Environment.NewLine;
                    break;
                case 0:
                    configInfo += "Never" + Environment.NewLine;
                    break;
                case 2:
                    configInfo += "Only with multiple files syncing" + Environment.NewLine;
                    break;
            }

            // A true setting means errors appear only in the status bar; a false setting means
            // they also appear in pop-ups.
            configInfo += string.Format("  Show Sync Errors: {0}", (eWallet.Properties.Settings.Default.SyncErrorsStatusBarOnly ? "only in the status bar" : "in pop-ups and in the status bar")) + Environment.NewLine;
            configInfo += Environment.NewLine;

            return configInfo;
        }

        /// <summary>
        /// Returns an empty string, with no heading, when the store returns null. Empty entries are
        /// skipped, so a store holding only blanks still gives a heading with no wallet lines under
        /// it.
        /// </summary>
        private static string BuildRecentWallets()
        {
            string recentWallets = "";

            System.Collections.Specialized.StringCollection sc = RecentWalletsData.RecentWalletsStore.GetRecentWallets();
            if (sc != null)
            {
                recentWallets = "Recent Wallets:" + Environment.NewLine + Environment.NewLine;
                foreach (string wallet in sc)
                {
                    if (!string.IsNullOrEmpty(wallet))
                    {
                        recentWallets += "  " + wallet + Environment.NewLine;
                    }
                }
            }

            return recentWallets;
        }

        /// <summary>
        /// Collects the distinct, non-empty wallet paths that have any sync link and sorts them
        /// with the default culture-aware string comparison. For example, paths "b", "a", "b" and
        /// "" give ["a","b"]. NoSync links count here, although GetWalletTargetLinks later leaves
        /// them out.
        /// </summary>
        private static List<string> GetSyncedWallets()
        {
            List<string> retval = new List<string>();

            WalletTargetLink[] wtLinks = WalletTargetLinks.GetAll(false);
            if ((wtLinks == null) || (wtLinks.Length == 0))
            {
                return retval;
            }

            foreach (var link in wtLinks)
            {
                if (string.IsNullOrEmpty(link.WalletPath) || retval.Contains(link.WalletPath))
                {
                    continue;
                }

                retval.Add(link.WalletPath);
            }

            retval.Sort();

            return retval;
        }

        /// <summary>
        /// Flattens the links of every wallet into one list. OrderBy and ThenBy are stable sorts,
        /// so links that share a target type and name keep the sorted wallet order of the input.
        /// </summary>
        private static List<Dictionary<string, string>> GetWalletTargetLinks(List<string> wallets)
        {
            List<Dictionary<string, string>> retval = new List<Dictionary<string, string>>();
            foreach (string walletPath in wallets)
            {
                List<Dictionary<string, string>> tempWTLinks = GetWalletTargetLinks(walletPath);

                if (tempWTLinks.Count > 0)
                {
                    retval.AddRange(tempWTLinks);
                }
            }

            retval = retval.OrderBy(wtLink => wtLink["SyncTarget"]).ThenBy(wtLink => wtLink["TargetName"]).ToList();

            return retval;
        }

        /// <summary>
        /// Returns an empty list when the quick list has no links for the path. Each link becomes a
        /// dictionary of display strings, and links whose direction is NoSync are left out.
        /// </summary>
        private static List<Dictionary<string, string>> GetWalletTargetLinks(string walletPath)
        {
            List<Dictionary<string, string>> retval = new List<Dictionary<string, string>>();

            var targetLinks = TargetQuickList.GetWalletTargetLinksForWallet(walletPath);
            if (targetLinks == null)
            {
                return retval;
            }

            foreach (var link in targetLinks)
            {
                Dictionary<string, string> oneWTLink = new Dictionary<string, string>();

                string syncTarget = "";
                // The first type test that matches decides the label, so a target that would pass
                // several tests gets the earliest one in this chain.
                if (link.Target is IPhoneTarget)
                {
                    syncTarget = "Device Sync (iOS / iPadOS)";
                }
                else if (link.Target is FtpTarget)
                {
                    syncTarget = "FTP Server Sync";
                }
                else if (link.Target is FolderTarget)
                {
                    syncTarget = "Folder Sync";
                }
                else if (link.Target is DropboxTarget)
                {
                    syncTarget = "Cloud Sync (Dropbox)";
                }
                else if (link.Target is CloudTarget)
                {
                    // For generic cloud targets the label takes the service's own display name, so
                    // several cloud services can appear as separate headings.
                    string cloudServiceName = (link.Target as CloudTarget).getCloudService().name();
                    syncTarget = "Cloud Sync(" + cloudServiceName + ")";
                }
                else if (link.Target is AndroidWirelessTarget)
                {
                    syncTarget = "Device Sync (Android)";
                }
                else
                {
                    syncTarget = "Unknown Sync Target Type";
                }

                string direction = "";
                switch (link.Direction)
                {
                    case Direction.Sync:
                        direction = "Sync";
                        break;
                    case Direction.SourceOverwritesTarget:
                        direction = "Source overwrites Target";
                        break;
                    case Direction.TargetOverwritesSource:
                        direction = "Target overwrites Source";
                        break;
                    // Covers Direction.NoSync and any other value not listed above.
                    default:
                        direction = "No Sync";
                        break;
                }

                oneWTLink.Add("SyncTarget", syncTarget);
                // Null names and locations become empty strings, so the comparisons and
                // concatenation in BuildReport never see null.
                oneWTLink.Add("TargetName", string.IsNullOrEmpty(link.Target.UserFriendlyName) ? "" : link.Target.UserFriendlyName);
                oneWTLink.Add("Location", string.IsNullOrEmpty(link.Target.Location) ? "" : link.Target.Location);
                oneWTLink.Add("WalletPath", link.WalletPath);
                oneWTLink.Add("SyncDirection", direction);

                // The dictionary is built before this check and then dropped for NoSync links,
                // which is why a wallet can appear under Synced Wallets with no line under Sync
                // Locations.
                if (link.Direction != Direction.NoSync)
                {
                    retval.Add(oneWTLink);
                }
            }

            return retval;
        }

        /// <summary>
        /// Produces one entry per Dropbox target, keyed by the target's Name. The value is null
        /// when the account query failed, which BuildReport treats as having no detail.
        /// </summary>
        private static Dictionary<string, string> GetDropboxAccountInfo()
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();

            Target[] dropboxTargets = TargetQuickList.GetDropboxTargets();
            if ((dropboxTargets == null) || (dropboxTargets.Length == 0))
            {
                return retval;
            }

            Dropbox2FileTransfer dbox2FT = new Dropbox2FileTransfer();

            foreach (var target in dropboxTargets)
            {
                var dbTarget = target as DropboxTarget;

                string accountInfo = GetDropboxAccountDetails(dbTarget);

                retval.Add(dbTarget.Name, accountInfo);
            }

            return retval;
        }

        /// <summary>
        /// The transfer call reports its status through the ref result. Unauthorized and other
        /// failures show different messages, and both return null without reading the account info.
        /// </summary>
        private static string GetDropboxAccountDetails(DropboxTarget dbTarget)
        {
            int result = 0;
            string accountInfo = null;

            Dropbox2AccountInfo dp2AccInfo = new Dropbox2FileTransfer().GetAccountInfo(dbTarget.Location, dbTarget.UserToken, dbTarget.UserSecret, ref result);

            if (result == (int)SyncDotNet.CloudCacheResult.Unauthorized)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CannotAccessDropboxUnauthorizedMessage, eWallet.Properties.Resources.CannotAccessDropboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            else if (result != (int)SyncDotNet.CloudCacheResult.Success)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CannotAccessDropboxErrorMessage, eWallet.Properties.Resources.CannotAccessDropboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }

            // accountInfo starts as null; string concatenation treats null as empty. An email
            // gives "Email: <address>, Auth: ..." and no email gives just "Auth: ...".
            if (!string.IsNullOrEmpty(dp2AccInfo.Email))
            {
                accountInfo += $"Email: {dp2AccInfo.Email}, ";
            }

            // Any Secret value other than "SLT" is reported as "LLT".
            accountInfo += $"Auth: {(dp2AccInfo.Secret == "SLT" ? "SLT" : "LLT")}";

            return accountInfo;
        }

        /// <summary>
        /// Only targets that return at least one wallet get an entry, so accounts with no cloud
        /// wallets do not appear under Cloud Wallets.
        /// </summary>
        private static Dictionary<string, List<string>> GetDropboxCloudWallets()
        {
            Dictionary<string, List<string>> retval = new Dictionary<string, List<string>>();

            Target[] dropboxTargets = TargetQuickList.GetDropboxTargets();
            if ((dropboxTargets == null) || (dropboxTargets.Length == 0))
            {
                return retval;
            }

            foreach (var target in dropboxTargets)
            {
                var dbTarget = target as DropboxTarget;

                List<string> wallets = GetDropboxWallets(dbTarget);

                if (wallets.Count > 0)
                {
                    retval.Add(dbTarget.Name, wallets);
                }
            }

            return retval;
        }

        private static List<string> GetDropboxWallets(DropboxTarget dbTarget)
        {
            int result = 0;
            // The query fills the list and reports its status through the ref result. The list is
            // sorted and returned whatever the status, and the message box only informs the user.
            List<string> wallets = new Dropbox2FileTransfer().GetDropboxCloudWallets(dbTarget.Location, dbTarget.UserToken, dbTarget.UserSecret, ref result);

            wallets.Sort();

            dropBoxResult = result;

            if (result == (int)SyncDotNet.CloudCacheResult.Unauthorized)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CannotAccessDropboxUnauthorizedMessage, eWallet.Properties.Resources.CannotAccessDropboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (result != (int)SyncDotNet.CloudCacheResult.Success)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CannotAccessDropboxErrorMessage, eWallet.Properties.Resources.CannotAccessDropboxCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return wallets;
        }

        /// <summary>
        /// Walks every CloudServiceType except None and Dropbox, which have their own helpers. A
        /// service type with no service object, or with no targets, is skipped without any message.
        /// </summary>
        private static Dictionary<string, string> GetCloudAccountInfo()
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();

            foreach (SyncDotNet.CloudServiceType csType in Enum.GetValues(typeof(SyncDotNet.CloudServiceType)))
            {
                if (csType == CloudServiceType.None || csType == CloudServiceType.Dropbox)
                {
                    continue;
                }

                CloudService cService = SyncDotNet.CloudService.getCloudServiceWithType(csType);
                if (cService == null)
                {
                    continue;
                }

                Target[] targets = TargetQuickList.GetTargetsForCloudService(cService);

                if (targets == null || targets.Length == 0)
                {
                    continue;
                }

                foreach (var target in targets)
                {
                    var cTarget = target as CloudTarget;

                    string accountInfo = GetCloudAccountDetails(cTarget);

                    retval.Add(cTarget.Name, accountInfo);
                }
            }

            return retval;
        }

        /// <summary>
        /// Reads no remote data; the result is an empty string when the target has no email, so
        /// BuildReport prints the bare target name.
        /// </summary>
        private static string GetCloudAccountDetails(CloudTarget cTarget)
        {
            string accountInfo = "";

            if (!string.IsNullOrEmpty(cTarget.getEmail()))
            {
                accountInfo += $"Email: {cTarget.getEmail()}";
            }

            return accountInfo;
        }

        /// <summary>
        /// Enumerates services and targets the same way as GetCloudAccountInfo, so the target names
        /// used as keys here can be looked up in the account-info dictionary.
        /// </summary>
        private static Dictionary<string, List<string>> GetCloudWallets()
        {
            Dictionary<string, List<string>> retval = new Dictionary<string, List<string>>();

            foreach (SyncDotNet.CloudServiceType csType in Enum.GetValues(typeof(SyncDotNet.CloudServiceType)))
            {
                if (csType == CloudServiceType.None || csType == CloudServiceType.Dropbox)
                {
                    continue;
                }

                CloudService cService = SyncDotNet.CloudService.getCloudServiceWithType(csType);
                if (cService == null)
                {
                    continue;
                }

                Target[] targets = TargetQuickList.GetTargetsForCloudService(cService);

                if (targets == null || targets.Length == 0)
                {
                    continue;
                }

                foreach (var target in targets)
                {
                    var cTarget = target as CloudTarget;

                    List<string> wallets = GetCloudServiceWallets(cService, cTarget);

                    if (wallets != null && wallets.Count > 0)
                    {
                        retval.Add(cTarget.Name, wallets);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// A new service cache is created for each call, and getCloudWalletList fills the list
        /// through the ref argument. The caller handles a null list, and any non-null list is
        /// sorted even when the query failed.
        /// </summary>
        private static List<string> GetCloudServiceWallets(CloudService cService, CloudTarget cTarget)
        {
            List<string> wallets = new List<string>();

            CloudCacheResult result = cService.createCloudServiceCache(cTarget).getCloudWalletList(cTarget, ref wallets);

            dropBoxResult = (int)result;

            if (result == CloudCacheResult.Unauthorized)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CannotAccessCloudUnauthorizedMessage, eWallet.Properties.Resources.CannotAccessCloudCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (result != CloudCacheResult.Success)
            {
                MessageBoxEx.Show(eWallet.Properties.Resources.CannotAccessCloudErrorMessage, eWallet.Properties.Resources.CannotAccessCloudCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            if (wallets != null)
            {
                wallets.Sort();
            }

            return wallets;
        }

        /// <summary>
        /// The steps run in a set order. Entities are decoded first, so an encoded tag such as
        /// "&amp;lt;b&amp;gt;" becomes "&lt;b&gt;" and the generic tag pattern then removes it.
        /// Line breaks and horizontal rules are replaced before that removal, or they would be
        /// erased as plain tags.
        /// </summary>
        private static string StripHtml(string htmlString)
        {
            Regex htmlTag = new Regex("<[^>]*>");

            // Matches "<br>", "<br/>", "<br />" and the all-uppercase forms, but not mixed-case
            // forms such as "<Br>".
            Regex retval = new Regex("<(br|BR)\\s{0,1}\\/{0,1}>");

            Regex hrTag = new Regex("<(hr|HR)\\s{0,1}\\/{0,1}>");

            string strRetval = htmlString;
            strRetval = WebUtility.HtmlDecode(strRetval);
            strRetval = retval.Replace(strRetval, Environment.NewLine);
            // Example: "A<br/>B<hr>C" becomes "A", a newline, "B-----", a newline, then "C".
            strRetval = hrTag.Replace(strRetval, "-----" + Environment.NewLine);
            strRetval = htmlTag.Replace(strRetval, string.Empty);

            // Replace makes one left-to-right pass over pairs that do not overlap, so "\n\n\n"
            // becomes "\n\n". Two "\r\n" sequences in a row have a "\r" between their "\n"
            // characters and are not merged.
            strRetval = strRetval.Replace("\n\n", "\n");

            return strRetval;
        }
    }
}
