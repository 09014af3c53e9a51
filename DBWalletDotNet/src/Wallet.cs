/*
 * An open wallet: opening (read-only or for writing), unlocking with the password and the lockout
 * after too many wrong passwords, commit and rollback, changing or removing the password, the
 * settings stored in the file, capacity figures, creation from a converter's password hash, and
 * the upgrade of a wallet written in an older format version. Card and category collections hang
 * off it. Everything but the card contents is readable before the password is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>A wallet file: open, unlock, edit, commit.</summary>
    public class Wallet : WalletBase
    {
        public const CardKind CardKindCreditCard = CardKind.CreditCard;
        public const FieldKind FieldKindDate = FieldKind.Date;
        public const FieldKind FieldKindEMail = FieldKind.EMail;
        public const FieldKind FieldKindFilename = FieldKind.Link;
        public const FieldKind FieldKindHideable = FieldKind.Hidden;
        public const FieldKind FieldKindPassword = FieldKind.Password;
        public const FieldKind FieldKindSkype = FieldKind.Phone;
        public const FieldKind FieldKindUrl = FieldKind.URL;
        public const FieldKind FieldKindUsername = FieldKind.UserName;
        public const FileAttachmentKind FileAttachmentKindAttachedPath = FileAttachmentKind.LinkedFile;
        public const FileAttachmentSlot FileAttachmentSlotBackgroundImage = FileAttachmentSlot.Secondary;
        public const IconKind IconKindIndex = IconKind.StandardIcon;
        public const ShowHide ShowFieldValue = ShowHide.Show;

        /// <summary>Largest wallet file, in bytes.</summary>
        internal const uint MaxBytes = 64u * 1024 * 1024;
        /// <summary>Most embedded files in one wallet.</summary>
        internal const uint MaxEmbedded = 2048;
        /// <summary>Largest total of card payloads, in bytes.</summary>
        internal const long MaxCardsSection = 32L * 1024 * 1024;
        /// <summary>Largest payload of one card, in bytes.</summary>
        internal const int MaxCardBytes = 256 * 1024;

        private static readonly Dictionary<string, string> cachedPasswords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private DataKey key;
        private string lastPassword;
        private readonly Cards cards;
        private readonly Categories categories;

        /// <summary>A closed wallet.</summary>
        public Wallet()
        {
            cards = new Cards(this);
            categories = new Categories(this);
        }

        /// <summary>The cards and the wallet-wide card display settings.</summary>
        public Cards Cards
        {
            get { return cards; }
        }

        /// <summary>The category tree.</summary>
        public Categories Categories
        {
            get { return categories; }
        }

        /// <summary>True between Open and Close, also while the password is still missing.</summary>
        public bool IsOpen
        {
            get { return model != null; }
        }

        /// <summary>True when the wallet has no password.</summary>
        public bool IsNoPassword
        {
            get { return model != null && model.IsNoPassword; }
        }

        /// <summary>Remind the user that no password is set.</summary>
        public bool IsNoPasswordNagTurnedOn
        {
            get { return Model.NagOn; }
            set { Model.NagOn = value; }
        }

        /// <summary>Show the hint that no emergency reset card exists.</summary>
        public bool IsResetNotifyTurnedOn
        {
            get { return Model.ResetNotify; }
            set { Model.ResetNotify = value; }
        }

        /// <summary>The password hint, readable before unlocking.</summary>
        public string Hint
        {
            get { return model?.Hint; }
        }

        /// <summary>When the password was last set, in local time; null when unknown.</summary>
        public DateTime? DateTimePasswordLastSet
        {
            get
            {
                if (model == null || model.PasswordSetTime == 0)
                    return null;
                return DateTimeOffset.FromUnixTimeSeconds(model.PasswordSetTime).LocalDateTime;
            }
        }

        /// <summary>Also quit the program when the inactivity time runs out.</summary>
        public bool CloseAfterInactivityTimeout
        {
            get { return Model.CloseAfterInactivity; }
            set { Model.CloseAfterInactivity = value; }
        }

        /// <summary>Minutes of inactivity before the wallet is closed; 0 = never.</summary>
        public int MinutesOfInactivityAllowed
        {
            get { return Model.MinutesInactivity; }
            set { Model.MinutesInactivity = Math.Max(0, value); }
        }

        /// <summary>Wrong passwords allowed before the lockout; 0 = no lockout.</summary>
        public short FailedPasswordMaximumAttempts
        {
            get { return Model.MaxAttempts; }
            set { Model.MaxAttempts = Math.Max((short)0, value); }
        }

        /// <summary>Minutes the wallet stays locked after too many wrong passwords.</summary>
        public int FailedPasswordLockoutDurationInMinutes
        {
            get { return Model.LockoutMinutes; }
            set { Model.LockoutMinutes = Math.Max(0, value); }
        }

        /// <summary>Number of commits made to the wallet.</summary>
        public int CommitCount
        {
            get { return Model.CommitCount; }
        }

        /// <summary>The format version of the open file.</summary>
        public int WalletFormatVersion
        {
            get { return model?.Version ?? 0; }
        }

        /// <summary>Bytes the wallet can still grow by.</summary>
        public int NumberOfBytesFree
        {
            get { return (int)Math.Max(0, MaxBytes - Model.EstimateSize()); }
        }

        /// <summary>Embedded files the wallet can still take.</summary>
        public int NumberOfEmbeddedFileSlotsFree
        {
            get { return (int)Math.Max(0, MaxEmbedded - Model.EmbeddedCount()); }
        }

        /// <summary>Largest wallet size, in bytes.</summary>
        public uint MaxDatabaseSize
        {
            get { return MaxBytes; }
        }

        /// <summary>Most embedded files in a wallet.</summary>
        public uint MaxSections
        {
            get { return MaxEmbedded; }
        }

        /// <summary>The password envelope, packed two bytes to a short, as the converter stores it.</summary>
        public short[] PasswordHash
        {
            get { return WalletCrypto.ToShorts(Model.Envelope); }
        }

        /// <summary>AES-256, or its FIPS 197 form when the system allows only FIPS algorithms.</summary>
        public static Encryption Encryption
        {
            get { return CryptoConfig.AllowOnlyFipsAlgorithms ? Encryption.Aes256Fips197 : Encryption.Aes256; }
        }

        /// <summary>Path to password of each wallet unlocked in this process.</summary>
        public static Dictionary<string, string> CachedPasswords
        {
            get { return cachedPasswords; }
        }

        /// <summary>The in-memory image; throws when the wallet is closed.</summary>
        internal WalletModel Model
        {
            get
            {
                if (model == null)
                    throw new InvalidOperationException("The wallet is not open.");
                return model;
            }
        }

        /// <summary>True once the data key is known.</summary>
        internal bool IsUnlocked
        {
            get { return key != null; }
        }

        /// <summary>The data key; throws PasswordException while locked.</summary>
        internal DataKey Key
        {
            get
            {
                _ = Model;
                if (key == null)
                    throw new PasswordException();
                return key;
            }
        }

        /// <summary>Opens a wallet file without its password. A missing bare "regasm.wlt" only warms up the engine.</summary>
        public void Open(string path, bool readOnly)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path));
            if (string.Equals(path, "regasm.wlt", StringComparison.OrdinalIgnoreCase) && !File.Exists(path))
            {
                using (var k = DataKey.NewRandom())
                    WalletCrypto.TryDecrypt(k, WalletCrypto.Encrypt(k, new byte[1]));
                return;
            }
            OpenFile(System.IO.Path.GetFullPath(path), readOnly, false);
        }

        private void OpenFile(string fullPath, bool openReadOnly, bool allowOlder)
        {
            Close();
            if (!string.Equals(path, fullPath, StringComparison.OrdinalIgnoreCase))
                lastPassword = null;
            var data = AcquireFile(fullPath, openReadOnly);
            try
            {
                int version = WalletModel.PeekVersion(data);
                if (version < 0)
                    throw new WalletCorruptException();
                if (version < OldestVersion && !allowOlder)
                    throw new WalletPreviousVersionException();
                if (version > DatabaseVersion)
                    throw new WalletFutureVersionException();
                var m = WalletModel.FromBytes(data);
                if (LockoutRunning(m))
                    throw new WalletLockedException();
                path = fullPath;
                readOnly = openReadOnly;
                committedImage = data;
                model = m;
            }
            catch
            {
                ReleaseFile();
                throw;
            }
            if (model.IsNoPassword)
                key = WalletCrypto.OpenEnvelope(model.Envelope, string.Empty);
        }

        /// <summary>Opens the last wallet again and unlocks it with the password given before; PasswordException when that no longer fits.</summary>
        public void Reopen()
        {
            if (path == null)
                throw new InvalidOperationException("No wallet was opened before.");
            OpenFile(path, readOnly, false);
            if (key != null)
                return;
            if (lastPassword == null)
                throw new PasswordException();
            key = WalletCrypto.OpenEnvelope(model.Envelope, lastPassword);
            if (key == null)
                throw new PasswordException("The password no longer opens the wallet.");
        }

        /// <summary>Closes the file and drops uncommitted changes; the path and the password given stay known for Reopen.</summary>
        public void Close()
        {
            ReleaseFile();
            key?.Dispose();
            key = null;
            model = null;
            committedImage = null;
        }

        /// <summary>Writes all pending changes and counts the commit.</summary>
        public void Commit()
        {
            Write(Model.CommitCount + 1);
        }

        /// <summary>Writes all pending changes and sets the commit count to the given value.</summary>
        public void RawCommit(int commitCount)
        {
            Write(commitCount);
        }

        private void Write(int commitCount)
        {
            var m = Model;
            if (readOnly)
                throw new DBWalletException("The wallet is open read-only.");
            int oldCount = m.CommitCount;
            m.CommitCount = commitCount;
            try
            {
                var bytes = m.ToBytes();
                if (bytes.LongLength > MaxBytes)
                    throw new WalletOutOfSpaceException();
                WriteImage(bytes);
            }
            catch (Exception ex)
            {
                m.CommitCount = oldCount;
                if (ex is UnauthorizedAccessException || (ex is IOException && !(ex is WalletFileNoLongerExistsIOException)))
                    throw new DBWalletException(ex.Message, ex);
                throw;
            }
        }

        /// <summary>Drops the pending changes: the wallet is as last committed.</summary>
        public void Rollback()
        {
            _ = Model;
            model = WalletModel.FromBytes(committedImage);
        }

        /// <summary>
        /// Unlocks the wallet. Returns false on a wrong password; throws WalletLockedException when the
        /// allowed attempts are used up or a lockout is running.
        /// </summary>
        public bool ProvidePassword(string password)
        {
            var m = Model;
            if (m.IsNoPassword)
            {
                if (key == null)
                    key = WalletCrypto.OpenEnvelope(m.Envelope, string.Empty);
                return key != null;
            }
            if (LockoutRunning(m))
                throw new WalletLockedException();
            if (m.LockoutStartTicks != 0)
            {
                m.LockoutStartTicks = 0;
                m.FailedCount = 0;
            }
            var found = WalletCrypto.OpenEnvelope(m.Envelope, password ?? string.Empty);
            if (found == null)
            {
                m.FailedCount++;
                bool locked = m.MaxAttempts > 0 && m.FailedCount >= m.MaxAttempts;
                if (locked)
                    m.LockoutStartTicks = DateTime.UtcNow.Ticks;
                SaveLockoutState();
                if (locked)
                    throw new WalletLockedException();
                return false;
            }
            key?.Dispose();
            key = found;
            lastPassword = password ?? string.Empty;
            cachedPasswords[path] = lastPassword;
            if (m.FailedCount != 0)
            {
                m.FailedCount = 0;
                SaveLockoutState();
            }
            return true;
        }

        private static bool LockoutRunning(WalletModel m)
        {
            return m.LockoutStartTicks != 0
                    && DateTime.UtcNow.Ticks < m.LockoutStartTicks + TimeSpan.FromMinutes(m.LockoutMinutes).Ticks;
        }

        /// <summary>Writes the failed-attempt counter into the committed file, leaving pending changes pending.</summary>
        private void SaveLockoutState()
        {
            if (readOnly)
                return;
            try
            {
                var stored = WalletModel.FromBytes(committedImage);
                stored.FailedCount = model.FailedCount;
                stored.LockoutStartTicks = model.LockoutStartTicks;
                WriteImage(stored.ToBytes());
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Sets a new password and hint, or removes the password when newPassword is null or empty.
        /// Throws BadCardsException, changing nothing, when some card fails its integrity check.
        /// </summary>
        public void ChangePassword(string newPassword, string newHint)
        {
            var m = Model;
            var k = Key;
            var bad = new List<string>();
            foreach (var card in m.Cards.Values)
                if (!IsCardIntact(card, k))
                    bad.Add(card.Name);
            if (bad.Count > 0)
                throw new BadCardsException("These cards are damaged and the password was not changed: " + string.Join(", ", bad));
            bool noPassword = string.IsNullOrEmpty(newPassword);
            m.Envelope = WalletCrypto.MakeEnvelope(k, noPassword ? string.Empty : newPassword, WalletCrypto.RecoveryPart(m.Envelope));
            m.IsNoPassword = noPassword;
            m.Hint = noPassword ? null : newHint;
            m.PasswordSetTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            lastPassword = noPassword ? string.Empty : newPassword;
            cachedPasswords[path] = lastPassword;
        }

        /// <summary>
        /// Sets a new password and hint with the four keys of the emergency reset card, also while the
        /// wallet is locked. Returns false, changing nothing, when the keys are wrong or no reset card exists.
        /// </summary>
        public bool ResetPassword(string key1, string key2, string key3, string key4, string newPassword, string newHint)
        {
            var m = Model;
            var found = WalletCrypto.OpenRecoveryPart(m.Envelope, string.Concat(key1, key2, key3, key4));
            if (found == null)
                return false;
            var old = key;
            key = found;
            try
            {
                ChangePassword(newPassword, newHint);
            }
            catch
            {
                key = old;
                found.Dispose();
                throw;
            }
            old?.Dispose();
            m.FailedCount = 0;
            m.LockoutStartTicks = 0;
            return true;
        }

        /// <summary>True when a card's payload and embedded files decrypt and match their hashes.</summary>
        internal static bool IsCardIntact(CardRecord card, DataKey k)
        {
            if (card.Payload != null && card.Payload.Length > 0)
            {
                var plain = WalletCrypto.TryDecrypt(k, card.Payload);
                if (plain == null || card.PayloadHash == null || !WalletCrypto.ContentHash(k, plain).SequenceEqual(card.PayloadHash))
                    return false;
            }
            foreach (var a in card.Attachments)
                if (a != null && a.Kind == (int)FileAttachmentKind.EmbeddedFile && WalletCrypto.TryDecrypt(k, a.Data) == null)
                    return false;
            return true;
        }

        /// <summary>Creates an empty wallet whose password envelope is the given hash, so cards copied raw stay readable.</summary>
        public static void CreateUsingHash(string path, short[] passwordHash, bool isNoPassword, string hint, int passwordSetTime)
        {
            var envelope = WalletCrypto.FromShorts(passwordHash);
            if (envelope == null || envelope.Length == 0)
            {
                if (!isNoPassword)
                    throw new DBWalletException("The wallet has no password hash.");
                using (var k = DataKey.NewRandom())
                    envelope = WalletCrypto.MakeEnvelope(k, string.Empty, null);
            }
            WriteNew(path, NewModel(envelope, isNoPassword, hint, (uint)passwordSetTime));
        }

        /// <summary>
        /// Rewrites a wallet of an older format version at DefaultDbVersion, keeping a copy in tempFolder.
        /// Returns false when the user gives no password; warnings name the cards that are damaged.
        /// </summary>
        public static bool UpgradeWalletToCurrentVersion(string path, string tempFolder, ProvidePassword askPassword, out ReadOnlyCollection<string> warnings)
        {
            var list = new List<string>();
            warnings = list.AsReadOnly();
            using (var w = new Wallet())
            {
                w.OpenFile(System.IO.Path.GetFullPath(path), false, true);
                int failed = 0;
                while (!w.IsUnlocked)
                {
                    string password = askPassword?.Invoke(w.Path, w.Hint, failed);
                    if (password == null)
                        return false;
                    if (!w.ProvidePassword(password))
                        failed++;
                }
                if (!string.IsNullOrEmpty(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                    File.Copy(w.Path, System.IO.Path.Combine(tempFolder, System.IO.Path.GetFileName(w.Path) + ".v" + w.WalletFormatVersion + ".bak"), true);
                }
                foreach (var card in w.model.Cards.Values.OrderBy(c => c.Id))
                    if (!IsCardIntact(card, w.key))
                        list.Add(card.Name);
                w.model.Version = DefaultDbVersion;
                w.WriteImage(w.model.ToBytes());
            }
            return true;
        }

        /// <summary>Decrypts a card payload; an empty payload for a card that has none.</summary>
        internal CardPayload OpenPayload(CardRecord record)
        {
            if (record.Payload == null || record.Payload.Length == 0)
                return new CardPayload();
            var plain = WalletCrypto.TryDecrypt(Key, record.Payload);
            if (plain == null)
                throw new DBWalletException("The card \"" + record.Name + "\" is damaged.");
            try
            {
                return CardPayload.FromBytes(plain);
            }
            catch (Exception ex) when (ex is EndOfStreamException || ex is InvalidDataException || ex is ArgumentException)
            {
                throw new DBWalletException("The card \"" + record.Name + "\" is damaged.");
            }
        }

        /// <summary>Encrypts a card payload into its record, with its content hash.</summary>
        internal void SealPayload(CardRecord record, CardPayload payload)
        {
            var plain = payload.ToBytes();
            record.Payload = WalletCrypto.Encrypt(Key, plain);
            record.PayloadHash = WalletCrypto.ContentHash(Key, plain);
        }

        /// <summary>Encrypts an embedded file into an attachment record.</summary>
        internal AttachmentRecord SealFile(string name, byte[] plain)
        {
            return new AttachmentRecord
            {
                Kind = (int)FileAttachmentKind.EmbeddedFile,
                Name = name,
                Size = plain.Length,
                Hash = WalletCrypto.ContentHash(Key, plain),
                Data = WalletCrypto.Encrypt(Key, plain)
            };
        }

        /// <summary>Decrypts an embedded file; DBWalletException when it cannot be read.</summary>
        internal byte[] OpenFile(AttachmentRecord a)
        {
            var plain = WalletCrypto.TryDecrypt(Key, a.Data);
            if (plain == null)
                throw new DBWalletException("The embedded file cannot be read.");
            return plain;
        }

        /// <summary>Replaces the emergency recovery part of the envelope.</summary>
        internal void SetRecovery(string resetKeys)
        {
            var m = Model;
            m.Envelope = WalletCrypto.ReplaceRecovery(m.Envelope, WalletCrypto.MakeRecoveryPart(Key, resetKeys));
        }

        /// <summary>Closes the wallet and wipes its key.</summary>
        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }
    }
}
