/*
 * Syncs one wallet/target link. The target's copy of the wallet is a file of the same name in the
 * target's folder. The link's direction decides what happens:
 *   LocalOverwritesTarget / TargetOverwritesLocal: the one file replaces the other, once the wallet
 *     engine has opened it as a wallet;
 *   Bidirectional: both wallets are opened with the wallet's password and merged card by card, so
 *     that each side ends with the other's new, changed and deleted cards. What changed is known
 *     from a base copy of the wallet saved after the last sync of the link; a card changed on both
 *     sides keeps the local version, and the log says so. Without a base copy nothing counts as
 *     deleted. The first sync to an empty target copies the local wallet there.
 *   NotSyncing: nothing.
 * A missing local wallet is created from the target's copy when the program agrees. A server or
 * cloud target's copy is first downloaded to a temporary file (WalletSync.Remote.cs), synced like a
 * folder's, and uploaded again before the base copy is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DBWalletDotNet;

namespace SyncDotNet
{
    internal sealed partial class WalletSync
    {
        /// <summary>
        /// How one link ended.
        /// </summary>
        internal enum Outcome
        {
            Synced,
            Skipped,
            Failed,
            Cancelled
        }

        private readonly WalletTargetLink link;
        private readonly PerformSyncDelegates delegates;
        private readonly IDictionary<String, String> passwords;
        private readonly SyncLog log;
        private readonly Func<Double, Boolean> step;

        /// <summary>
        /// step reports the share of the link done so far (0 to 1) and returns true once the user has cancelled.
        /// </summary>
        internal WalletSync(WalletTargetLink link, PerformSyncDelegates delegates, IDictionary<String, String> passwords, SyncLog log, Func<Double, Boolean> step)
        {
            this.link = link;
            this.delegates = delegates;
            this.passwords = passwords;
            this.log = log;
            this.step = step;
        }

        /// <summary>
        /// Whether the local wallet was written.
        /// </summary>
        internal Boolean LocalChanged { get; private set; }

        /// <summary>
        /// Whether the target's copy was written.
        /// </summary>
        internal Boolean TargetChanged { get; private set; }

        internal Outcome Run()
        {
            String localPath = this.link.WalletPath;
            this.log.Heading(String.Format("{0} with {1}", Path.GetFileName(localPath), this.link.Target.UserFriendlyName));
            if (this.link.Direction == Direction.NotSyncing)
            {
                this.log.Info("Not syncing.");
                return Outcome.Skipped;
            }
            FolderTarget folder = this.link.Target as FolderTarget;
            if (folder == null && !(this.link.Target is FtpTarget) && !(this.link.Target is CloudTarget))
            {
                this.log.Error("Syncing with this kind of target is not available.");
                return Outcome.Failed;
            }
            try
            {
                if (folder == null)
                    return this.SyncWithRemote(localPath);
                if (!Directory.Exists(folder.Location))
                {
                    this.log.Error(String.Format("The folder {0} cannot be found.", folder.Location));
                    return Outcome.Failed;
                }
                return this.SyncWithCopy(localPath, folder.GetWalletCopyPath(localPath), null);
            }
            catch (Exception ex)
            {
                // Whatever goes wrong with one link is logged, and the other links still sync.
                this.log.Error(ex.Message);
                return Outcome.Failed;
            }
        }

        /// <summary>
        /// Syncs the local wallet with the target's copy at copyPath. When the copy was written,
        /// publish (if any) hands it back to the target before the base copy is saved; a false
        /// return fails the link.
        /// </summary>
        private Outcome SyncWithCopy(String localPath, String copyPath, Func<Boolean> publish)
        {
            Boolean copyExists = File.Exists(copyPath);
            if (!File.Exists(localPath))
            {
                if (this.link.Direction == Direction.LocalOverwritesTarget || !copyExists)
                {
                    this.log.Error(String.Format("The wallet {0} cannot be found.", localPath));
                    return Outcome.Failed;
                }
                CreateNonexistentWallet ask = this.delegates.createNonexistentWallet;
                if (ask == null || !ask(Path.GetFileName(localPath), Path.GetDirectoryName(localPath)))
                {
                    this.log.Warning(String.Format("The wallet {0} cannot be found and was not created.", localPath));
                    return Outcome.Skipped;
                }
                this.Replace(copyPath, localPath);
                this.LocalChanged = true;
                this.log.Info("The local wallet was created from the target's copy.");
                this.SaveBase(localPath);
                return Outcome.Synced;
            }
            switch (this.link.Direction)
            {
                case Direction.LocalOverwritesTarget:
                    this.Replace(localPath, copyPath);
                    this.TargetChanged = true;
                    this.log.Info("The local wallet replaced the target's copy.");
                    break;
                case Direction.TargetOverwritesLocal:
                    if (!copyExists)
                    {
                        this.log.Error(String.Format("The target has no copy of the wallet ({0}).", copyPath));
                        return Outcome.Failed;
                    }
                    this.Replace(copyPath, localPath);
                    this.LocalChanged = true;
                    this.log.Info("The target's copy replaced the local wallet.");
                    break;
                default:
                    if (!copyExists)
                    {
                        this.Replace(localPath, copyPath);
                        this.TargetChanged = true;
                        this.log.Info("The local wallet was copied to the target.");
                        break;
                    }
                    Outcome outcome = this.Merge(localPath, copyPath);
                    if (outcome != Outcome.Synced)
                        return outcome;
                    break;
            }
            if (this.TargetChanged && publish != null && !publish())
                return Outcome.Failed;
            this.SaveBase(localPath);
            return Outcome.Synced;
        }

        /// <summary>
        /// Replaces (or creates) destPath with a copy of sourcePath, once the engine has opened the source as a wallet.
        /// </summary>
        private void Replace(String sourcePath, String destPath)
        {
            using (Wallet wallet = new Wallet())
            {
                wallet.Open(sourcePath, true);
                wallet.Close();
            }
            String tempPath = destPath + ".synctmp";
            File.Copy(sourcePath, tempPath, true);
            if (File.Exists(destPath))
                File.Delete(destPath);
            File.Move(tempPath, destPath);
        }

        private Outcome Merge(String localPath, String copyPath)
        {
            String password = this.FindPassword(localPath);
            using (Wallet local = OpenUnlocked(localPath, password, false))
            {
                if (local == null)
                {
                    this.log.Error("The local wallet cannot be unlocked: its password is not known to the sync.");
                    return Outcome.Failed;
                }
                using (Wallet copy = OpenUnlocked(copyPath, password, false))
                {
                    if (copy == null)
                    {
                        this.log.Error("The target's copy cannot be unlocked with the local wallet's password.");
                        return Outcome.Failed;
                    }
                    String basePath = this.GetBasePath();
                    Wallet baseWallet = null;
                    try
                    {
                        if (File.Exists(basePath))
                            baseWallet = OpenUnlocked(basePath, password, true);
                    }
                    catch (Exception)
                    {
                        // A base copy that cannot be read is merged without, as on a first sync.
                    }
                    try
                    {
                        return this.Merge(local, copy, baseWallet);
                    }
                    finally
                    {
                        if (baseWallet != null)
                            baseWallet.Dispose();
                    }
                }
            }
        }

        private Outcome Merge(Wallet local, Wallet copy, Wallet baseWallet)
        {
            Dictionary<Int64, String> localCategories = CardSnapshot.GetCategoryPaths(local);
            Dictionary<Int64, String> copyCategories = CardSnapshot.GetCategoryPaths(copy);
            Dictionary<String, CardSnapshot> localCards = CardSnapshot.TakeAll(local, localCategories);
            Dictionary<String, CardSnapshot> copyCards = CardSnapshot.TakeAll(copy, copyCategories);
            Dictionary<String, CardSnapshot> baseCards = baseWallet == null ? null : CardSnapshot.TakeAll(baseWallet, CardSnapshot.GetCategoryPaths(baseWallet));
            Dictionary<String, Int64> localIds = localCards.ToDictionary(p => p.Key, p => p.Value.Card.Id, StringComparer.Ordinal);
            Dictionary<String, Int64> copyIds = copyCards.ToDictionary(p => p.Key, p => p.Value.Card.Id, StringComparer.Ordinal);
            if (baseWallet == null)
                this.log.Info("No earlier sync of this link is known: cards missing on one side are added to it.");

            // Shortcuts go last, so that the cards they point to are in place.
            List<String> identities = localCards.Keys.Union(copyCards.Keys)
                .OrderBy(id => IsShortcut(localCards, copyCards, id)).ThenBy(id => id, StringComparer.Ordinal).ToList();
            Int32 done = 0;
            Int32 added = 0, updated = 0, removed = 0;
            foreach (String identity in identities)
            {
                if (this.step((Double) done++ / identities.Count))
                {
                    this.log.Warning("Cancelled; neither wallet was changed.");
                    return Outcome.Cancelled;
                }
                CardSnapshot l, c, b = null;
                localCards.TryGetValue(identity, out l);
                copyCards.TryGetValue(identity, out c);
                if (baseCards != null)
                    baseCards.TryGetValue(identity, out b);
                String cardName = (l ?? c).Card.Name;
                if (l != null && c != null)
                {
                    if (l.Signature == c.Signature)
                        continue;
                    if (b != null && b.Signature == l.Signature)
                    {
                        this.Put(c, local, localCategories, localIds, l);
                        this.LocalChanged = true;
                    }
                    else
                    {
                        if (b == null || b.Signature != c.Signature)
                            this.log.Warning(String.Format("The card {0} was changed on both sides; the local version was kept.", cardName));
                        this.Put(l, copy, copyCategories, copyIds, c);
                        this.TargetChanged = true;
                    }
                    ++updated;
                }
                else
                {
                    Boolean onlyLocal = l != null;
                    CardSnapshot present = onlyLocal ? l : c;
                    if (b != null && b.Signature == present.Signature)
                    {
                        // Unchanged here since the last sync and deleted on the other side.
                        (onlyLocal ? local : copy).Cards.Remove(present.Card.Id, false);
                        if (onlyLocal) this.LocalChanged = true; else this.TargetChanged = true;
                        ++removed;
                        continue;
                    }
                    if (b != null)
                        this.log.Warning(String.Format("The card {0} was deleted on one side and changed on the other; it was kept.", cardName));
                    if (onlyLocal)
                    {
                        this.Put(l, copy, copyCategories, copyIds, null);
                        this.TargetChanged = true;
                    }
                    else
                    {
                        this.Put(c, local, localCategories, localIds, null);
                        this.LocalChanged = true;
                    }
                    ++added;
                }
            }
            if (this.step(1.0))
            {
                this.log.Warning("Cancelled; neither wallet was changed.");
                return Outcome.Cancelled;
            }
            if (this.LocalChanged)
                local.Commit();
            if (this.TargetChanged)
                copy.Commit();
            this.log.Info(String.Format("Merged: {0} card(s) added, {1} updated, {2} deleted.", added, updated, removed));
            return Outcome.Synced;
        }

        private static Boolean IsShortcut(Dictionary<String, CardSnapshot> a, Dictionary<String, CardSnapshot> b, String identity)
        {
            CardSnapshot snapshot;
            return (a.TryGetValue(identity, out snapshot) || b.TryGetValue(identity, out snapshot)) && snapshot.Card.IsShortcut;
        }

        /// <summary>
        /// Copies source onto its counterpart in dest (existing, or a new card), creating its categories as needed.
        /// </summary>
        private void Put(CardSnapshot source, Wallet dest, Dictionary<Int64, String> destCategories, Dictionary<String, Int64> destIds, CardSnapshot existing)
        {
            Int64 categoryId = EnsureCategory(source, dest, destCategories);
            Int64 shortcutSourceId = 0;
            if (source.ShortcutSourceIdentity != null)
                destIds.TryGetValue(source.ShortcutSourceIdentity, out shortcutSourceId);
            if (existing != null)
            {
                source.ApplyTo(existing.Card, categoryId, shortcutSourceId);
                dest.Cards.Update(existing.Card);
                return;
            }
            Card card = source.Card.IsShortcut ? new Card(true) : new Card();
            source.ApplyTo(card, categoryId, shortcutSourceId);
            dest.Cards.Add(card);
            destIds[source.Identity] = card.Id;
        }

        /// <summary>
        /// The id of the card's category in dest, adding the missing categories of its path.
        /// </summary>
        private static Int64 EnsureCategory(CardSnapshot source, Wallet dest, Dictionary<Int64, String> destCategories)
        {
            if (source.CategoryPath.Length == 0)
                return 0;
            foreach (KeyValuePair<Int64, String> pair in destCategories)
            {
                if (pair.Value == source.CategoryPath)
                    return pair.Key;
            }
            String[] names = source.CategoryPath.Split('\u001f');
            Int64 parentId = 0;
            String path = String.Empty;
            foreach (String name in names)
            {
                path = path.Length == 0 ? name : path + "\u001f" + name;
                Int64 id = destCategories.Where(p => p.Value == path).Select(p => p.Key).FirstOrDefault();
                if (id == 0)
                {
                    using (Category category = new Category())
                    {
                        category.Name = name;
                        category.ParentId = parentId;
                        using (Category sourceCategory = FindSourceCategory(source, path))
                        {
                            if (sourceCategory != null)
                            {
                                category.DefaultCardKind = sourceCategory.DefaultCardKind;
                                category.StandardIcon = sourceCategory.StandardIcon;
                                category.CustomIcon = sourceCategory.CustomIcon;
                            }
                        }
                        dest.Categories.Add(category);
                        id = category.Id;
                    }
                    destCategories[id] = path;
                }
                parentId = id;
            }
            return parentId;
        }

        private static Category FindSourceCategory(CardSnapshot source, String path)
        {
            Wallet wallet = source.Wallet;
            foreach (KeyValuePair<Int64, String> pair in CardSnapshot.GetCategoryPaths(wallet))
            {
                if (pair.Value == path)
                    return new Category(wallet, pair.Key);
            }
            return null;
        }

        private String FindPassword(String walletPath)
        {
            if (this.passwords == null)
                return null;
            foreach (KeyValuePair<String, String> pair in this.passwords)
            {
                if (String.Equals(pair.Key, walletPath, StringComparison.OrdinalIgnoreCase))
                    return pair.Value;
            }
            return null;
        }

        /// <summary>
        /// Opens a wallet and unlocks it with password (or without one when it has none); null when that fails.
        /// </summary>
        private static Wallet OpenUnlocked(String path, String password, Boolean readOnly)
        {
            Wallet wallet = new Wallet();
            try
            {
                wallet.Open(path, readOnly);
                if (wallet.IsNoPassword ? wallet.ProvidePassword(String.Empty) : (password != null && wallet.ProvidePassword(password)))
                    return wallet;
            }
            catch (WalletLockedException)
            {
            }
            catch (Exception)
            {
                wallet.Dispose();
                throw;
            }
            wallet.Dispose();
            return null;
        }

        /// <summary>
        /// Where the copy of the wallet as it was after the link's last sync is kept.
        /// </summary>
        private String GetBasePath()
        {
            String key = (this.link.Target.RegistryKeyName ?? this.link.Target.GetType().Name + ":" + this.link.Target.Location) + "\n" + this.link.WalletPath.ToUpperInvariant();
            using (SHA256 sha = SHA256.Create())
            {
                String name = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(key)), 0, 16).Replace("-", String.Empty);
                return Path.Combine(Main.SyncDataFolder, "Base", name + ".wlt");
            }
        }

        private void SaveBase(String localPath)
        {
            String basePath = this.GetBasePath();
            Directory.CreateDirectory(Path.GetDirectoryName(basePath));
            File.Copy(localPath, basePath, true);
        }
    }
}
