/*
 * A card as a snapshot: new Card(wallet, id) copies the stored card, the setters change only the
 * copy, and wallet.Cards.Add or Update writes it back. The plain metadata (name, kind, category,
 * icon, colours, view settings, shortcut target, attachment names) is there at once, also while the
 * wallet is locked; the fields, notes, font size, picture settings and reset keys sit in the
 * encrypted payload, which is decrypted on first use and throws PasswordException while the
 * wallet is locked. Files to embed are held in plain text until Add or Update encrypts them. The
 * Raw members give the converter the stored values and the encrypted payload as they are.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>A card of a wallet, or a new card not yet added.</summary>
    public class Card : IDisposable
    {
        /// <summary>Longest field value, in characters.</summary>
        internal const int MaxFieldLength = 32000;
        /// <summary>Largest file to embed, in bytes.</summary>
        internal const long MaxEmbeddedFile = 16L * 1024 * 1024;
        private const string DateFormat = "yyyy-MM-dd";

        internal CardRecord record;
        internal Wallet owner;
        internal CardPayload payload;
        internal bool payloadChanged;
        internal readonly byte[][] pendingFiles = new byte[CardRecord.SlotCount][];

        /// <summary>A new card, not in any wallet; its kind is unset.</summary>
        public Card()
        {
            record = new CardRecord();
        }

        /// <summary>A new shortcut card (or a new plain card for false).</summary>
        public Card(bool isShortcut) : this()
        {
            if (isShortcut)
                record.Type = (int)CardKind.Shortcut;
        }

        /// <summary>A copy of a stored card; KeyNotFoundException when the id is not in the wallet.</summary>
        public Card(Wallet wallet, long id)
        {
            if (wallet == null)
                throw new ArgumentNullException(nameof(wallet));
            if (!wallet.Model.Cards.TryGetValue(id, out var stored))
                throw new KeyNotFoundException("There is no card with id " + id + ".");
            record = stored.Clone();
            owner = wallet;
        }

        /// <summary>Wipes the decrypted contents.</summary>
        public void Dispose()
        {
            payload = null;
            for (int i = 0; i < pendingFiles.Length; i++)
                if (pendingFiles[i] != null)
                    Array.Clear(pendingFiles[i], 0, pendingFiles[i].Length);
        }

        /// <summary>The decrypted payload; PasswordException while the wallet is locked.</summary>
        internal CardPayload Payload
        {
            get
            {
                if (payload == null)
                {
                    if (record.Payload == null || record.Payload.Length == 0)
                        payload = new CardPayload();
                    else if (owner == null)
                        throw new PasswordException();
                    else
                        payload = owner.OpenPayload(record);
                }
                return payload;
            }
        }

        /// <summary>True when the payload was decrypted or made in this snapshot.</summary>
        internal bool HasPayload
        {
            get { return payload != null; }
        }

        private CardPayload Changing()
        {
            var p = Payload;
            payloadChanged = true;
            return p;
        }

        /// <summary>Id of the card; 0 until it is added.</summary>
        public long Id
        {
            get { return record.Id; }
        }

        /// <summary>Name of the card.</summary>
        public string Name
        {
            get { return record.Name; }
            set { record.Name = value; }
        }

        /// <summary>Kind of the card; null when unset or not a known kind.</summary>
        public CardKind? Kind
        {
            get { return Enum.IsDefined(typeof(CardKind), record.Type) ? (CardKind?)record.Type : null; }
            set { record.Type = value.HasValue ? (int)value.Value : -1; }
        }

        /// <summary>The stored kind value as it is.</summary>
        public int RawKind
        {
            get { return record.Type; }
            set { record.Type = value; }
        }

        /// <summary>Category the card is in; set it and Update to move the card.</summary>
        public long CategoryId
        {
            get { return record.CategoryId; }
            set { record.CategoryId = value; }
        }

        /// <summary>Background colour; null = the kind's colour.</summary>
        public Color? BackgroundColor
        {
            get { return ToColor(record.Background); }
            set { record.Background = FromColor(value); }
        }

        /// <summary>Text colour; null = the kind's colour.</summary>
        public Color? TextColor
        {
            get { return ToColor(record.Text); }
            set { record.Text = FromColor(value); }
        }

        private static Color? ToColor(int? rgb)
        {
            if (!rgb.HasValue)
                return null;
            return Color.FromArgb(rgb.Value & 0xFF, (rgb.Value >> 8) & 0xFF, (rgb.Value >> 16) & 0xFF);
        }

        private static int? FromColor(Color? color)
        {
            if (!color.HasValue)
                return null;
            return color.Value.R + (color.Value.G << 8) + (color.Value.B << 16);
        }

        public ShowHide? Border { get { return (ShowHide?)record.Border; } set { record.Border = (int?)value; } }
        public ShowHide? Gradient { get { return (ShowHide?)record.Gradient; } set { record.Gradient = (int?)value; } }
        public ShowHide? Icon { get { return (ShowHide?)record.ShowIcon; } set { record.ShowIcon = (int?)value; } }
        public ShowHide? ScrollBars { get { return (ShowHide?)record.ScrollBars; } set { record.ScrollBars = (int?)value; } }
        public ShowHide? HiddenFields { get { return (ShowHide?)record.HiddenFields; } set { record.HiddenFields = (int?)value; } }

        /// <summary>Whether the show/hide state of hidden fields is remembered.</summary>
        public bool IsHiddenFieldsStateRemembered
        {
            get { return record.RememberHidden ?? false; }
            set { record.RememberHidden = value; }
        }

        public CornerShape? CornerShape { get { return (CornerShape?)(record.Corner ?? (int)DBWalletDotNet.CornerShape.Square); } set { record.Corner = (int?)value; } }
        public ViewKind? ViewKind { get { return (ViewKind?)record.ViewKind; } set { record.ViewKind = (int?)value; } }

        /// <summary>Where the card picture is drawn; None when unset.</summary>
        public ImagePosition ImagePosition
        {
            get { return (ImagePosition)(record.ImagePosition ?? 0); }
            set { record.ImagePosition = (int)value; }
        }

        /// <summary>The icon: the one set, else the kind's icon. Setting one clears the custom icon.</summary>
        public StandardIcon? StandardIcon
        {
            get
            {
                if (record.Icon != 0)
                    return (StandardIcon)record.Icon;
                return Kind.HasValue ? GetStandardIconForCardKind(Kind.Value) : DBWalletDotNet.StandardIcon.Card;
            }
            set
            {
                record.Icon = value.HasValue ? (int)value.Value : 0;
                if (value.HasValue)
                    record.CustomIcon = null;
            }
        }

        /// <summary>Custom icon file name or emoji; setting one clears the standard icon.</summary>
        public string CustomIcon
        {
            get { return record.CustomIcon; }
            set
            {
                record.CustomIcon = value;
                if (!string.IsNullOrEmpty(value))
                    record.Icon = 0;
            }
        }

        /// <summary>Standard or custom icon.</summary>
        public IconKind IconKind
        {
            get { return string.IsNullOrEmpty(record.CustomIcon) ? IconKind.StandardIcon : IconKind.CustomIcon; }
        }

        /// <summary>How the card picture is used.</summary>
        public CardAppearanceType CardAppearance
        {
            get { return (CardAppearanceType)Payload.Appearance; }
            set { Changing().Appearance = (int)value; }
        }

        /// <summary>How the card picture is scaled down.</summary>
        public CardDownScalingType CardDownScaling
        {
            get { return (CardDownScalingType)Payload.DownScaling; }
            set { Changing().DownScaling = (int)value; }
        }

        /// <summary>Font size of a note card; null = default.</summary>
        public short? FontSize
        {
            get { return Payload.FontSize; }
            set { Changing().FontSize = value; }
        }

        /// <summary>The notes of the card.</summary>
        public string Notes
        {
            get { return GetFieldValue(KindSchema.NotesField); }
        }

        /// <summary>True for a shortcut to another card.</summary>
        public bool IsShortcut
        {
            get { return record.Type == (int)CardKind.Shortcut; }
        }

        /// <summary>The card a shortcut points to; 0 for other cards.</summary>
        public long ShortcutSourceCardId
        {
            get { return record.ShortcutSource; }
            set { record.ShortcutSource = value; }
        }

        /// <summary>True for the emergency reset card.</summary>
        public bool IsEmergencyResetCard
        {
            get { return record.Type == (int)CardKind.EmergencyResetCard; }
        }

        /// <summary>Name of the template the card was made from.</summary>
        public string TemplateName
        {
            get { return record.TemplateName; }
            set { record.TemplateName = value; }
        }

        /// <summary>Where the paper copy of a reset card is kept; null for other cards.</summary>
        public string PaperCopySafeLocation
        {
            get { return IsEmergencyResetCard ? Payload.SafeLocation : null; }
            set { Changing().SafeLocation = value; }
        }

        public string Key1 { get { return ResetKey(0); } }
        public string Key2 { get { return ResetKey(1); } }
        public string Key3 { get { return ResetKey(2); } }
        public string Key4 { get { return ResetKey(3); } }

        private string ResetKey(int i)
        {
            return IsEmergencyResetCard ? Payload.ResetKeys?[i] : null;
        }

        /// <summary>The categories from the top down to the card's own; KeyNotFoundException when the chain is broken.</summary>
        public ReadOnlyCollection<long> AncestorCategories
        {
            get
            {
                var chain = new List<long>();
                if (owner == null)
                    return chain.AsReadOnly();
                var all = owner.Model.Categories;
                long id = record.CategoryId;
                while (id != 0)
                {
                    if (!all.TryGetValue(id, out var c) || chain.Contains(id))
                        throw new KeyNotFoundException("The category " + id + " of card " + record.Id + " does not exist.");
                    chain.Insert(0, id);
                    id = c.ParentId;
                }
                if (chain.Count == 0)
                    throw new KeyNotFoundException("The card " + record.Id + " is in no category.");
                return chain.AsReadOnly();
            }
        }

        /// <summary>The face fields of the card's kind, in display order.</summary>
        public FieldIdList AllFaceFields
        {
            get { return new FieldIdList(KindSchema.Get(record.Type).FaceFields.ToList()); }
        }

        /// <summary>The other fields of the card: those added by the user and stored fields outside the face.</summary>
        public FieldIdList AllDetailsFields
        {
            get { return new FieldIdList(DetailIds().ToList()); }
        }

        /// <summary>The details fields that hold a value.</summary>
        public FieldIdList ValuedDetailsFields
        {
            get { return new FieldIdList(DetailIds().Where(HasValue).ToList()); }
        }

        /// <summary>Every field with a value: face, details, notes and reset keys.</summary>
        public FieldIdList ValuedFields
        {
            get
            {
                var ids = KindSchema.Get(record.Type).FaceFields.Concat(DetailIds())
                        .Concat(new[] { KindSchema.NotesField, KindSchema.ResetKeysField });
                return new FieldIdList(ids.Where(HasValue).ToList());
            }
        }

        private IEnumerable<int> DetailIds()
        {
            var face = KindSchema.Get(record.Type).FaceFields;
            return Payload.Fields.Select(f => f.Id)
                    .Where(id => !face.Contains(id) && id != KindSchema.NotesField && id != KindSchema.ResetKeysField);
        }

        private bool HasValue(int id)
        {
            return !string.IsNullOrEmpty(Payload.Find(id)?.Value);
        }

        private static void CheckFieldId(int fieldId)
        {
            if (fieldId <= 0 || fieldId > KindSchema.NotesField)
                throw new ArgumentOutOfRangeException(nameof(fieldId));
        }

        /// <summary>Value of a field; empty when it has none.</summary>
        public string GetFieldValue(int fieldId)
        {
            return Payload.Find(fieldId)?.Value ?? string.Empty;
        }

        /// <summary>Sets a field value, adding the field; FieldTooLongArgumentException above the limit.</summary>
        public void SetFieldValue(int fieldId, string value)
        {
            CheckFieldId(fieldId);
            if (value != null && value.Length > MaxFieldLength)
                throw new FieldTooLongArgumentException();
            Changing().Get(fieldId).Value = value;
        }

        /// <summary>Label of a field: the one set, else the kind's default.</summary>
        public string GetFieldLabel(int fieldId)
        {
            return Payload.Find(fieldId)?.Label ?? KindSchema.DefaultLabel(record.Type, fieldId);
        }

        /// <summary>Sets a field label; null goes back to the default label.</summary>
        public void SetFieldLabel(int fieldId, string label)
        {
            CheckFieldId(fieldId);
            if (label == null && Payload.Find(fieldId) == null)
                return;
            Changing().Get(fieldId).Label = label;
        }

        /// <summary>True when the field shows its default label.</summary>
        public bool IsDefaultFieldLabel(int fieldId)
        {
            return Payload.Find(fieldId)?.Label == null;
        }

        /// <summary>Kind of a field: the one set, else the default.</summary>
        public FieldKind GetFieldKind(int fieldId)
        {
            var f = Payload.Find(fieldId);
            return f != null && f.Kind >= 0 ? (FieldKind)f.Kind : GetDefaultFieldKind(fieldId);
        }

        /// <summary>Sets the kind of a field.</summary>
        public void SetFieldKind(int fieldId, FieldKind kind)
        {
            CheckFieldId(fieldId);
            Changing().Get(fieldId).Kind = (int)kind;
        }

        /// <summary>The kind a field has by default.</summary>
        public FieldKind GetDefaultFieldKind(int fieldId)
        {
            return KindSchema.DefaultKind(record.Type, fieldId);
        }

        /// <summary>True for a field that the user added to the card.</summary>
        public bool IsCustomDetailField(int fieldId)
        {
            return fieldId > 0 && fieldId < KindSchema.FirstStandardField;
        }

        /// <summary>The first face or details field of a kind; 0 when there is none.</summary>
        public int FindFirstFieldWithKind(FieldKind kind)
        {
            foreach (int id in KindSchema.Get(record.Type).FaceFields.Concat(DetailIds()))
                if (GetFieldKind(id) == kind)
                    return id;
            return 0;
        }

        /// <summary>What an attachment slot holds; readable while locked.</summary>
        public FileAttachmentKind GetAttachedFileType(FileAttachmentSlot slot)
        {
            return (FileAttachmentKind)(record.Attachments[(int)slot]?.Kind ?? 0);
        }

        /// <summary>The linked path, or the original name of an embedded file.</summary>
        public string GetAttachedPath(FileAttachmentSlot slot)
        {
            return record.Attachments[(int)slot]?.Name;
        }

        /// <summary>
        /// Attaches a file: embedded kinds read the file now (FileTooBigToEmbedException above the limit)
        /// and are encrypted by Add or Update; a linked file keeps only its path.
        /// </summary>
        public void SetAttachedFile(string path, FileAttachmentSlot slot, FileAttachmentKind kind)
        {
            int s = (int)slot;
            if (kind == FileAttachmentKind.None)
            {
                DeleteAttachedFile(slot);
                return;
            }
            if (kind == FileAttachmentKind.File)
            {
                record.Attachments[s] = new AttachmentRecord { Kind = (int)kind, Name = path };
                pendingFiles[s] = null;
                return;
            }
            var info = new FileInfo(path);
            if (info.Length > MaxEmbeddedFile)
                throw new FileTooBigToEmbedException();
            var data = File.ReadAllBytes(path);
            record.Attachments[s] = new AttachmentRecord { Kind = (int)FileAttachmentKind.EmbeddedFile, Name = path, Size = data.Length };
            pendingFiles[s] = data;
        }

        /// <summary>Empties an attachment slot.</summary>
        public void DeleteAttachedFile(FileAttachmentSlot slot)
        {
            record.Attachments[(int)slot] = null;
            pendingFiles[(int)slot] = null;
        }

        /// <summary>The decrypted bytes of an embedded file; null when the slot is empty.</summary>
        public byte[] GetEmbeddedFileData(FileAttachmentSlot slot)
        {
            var a = record.Attachments[(int)slot];
            if (a == null || a.Kind == 0)
                return null;
            if (a.Kind != (int)FileAttachmentKind.EmbeddedFile)
                throw new DBWalletException("The slot holds no embedded file.");
            if (pendingFiles[(int)slot] != null)
                return (byte[])pendingFiles[(int)slot].Clone();
            if (owner == null)
                throw new PasswordException();
            return owner.OpenFile(a);
        }

        /// <summary>The stored form of an embedded file: name, plain size, content hash and still-encrypted data.</summary>
        public void RawGetEmbeddedFile(FileAttachmentSlot slot, out string name, out int size, out byte[] hash, out byte[] data)
        {
            var a = record.Attachments[(int)slot];
            name = a?.Name;
            size = a?.Size ?? 0;
            hash = a?.Hash ?? new byte[0];
            data = a?.Data ?? new byte[0];
        }

        /// <summary>Stores an embedded file in its stored (encrypted) form.</summary>
        public void RawSetEmbeddedFile(FileAttachmentSlot slot, string name, int size, byte[] hash, byte[] data)
        {
            record.Attachments[(int)slot] = new AttachmentRecord
            {
                Kind = (int)FileAttachmentKind.EmbeddedFile,
                Name = name,
                Size = size,
                Hash = hash,
                Data = data
            };
            pendingFiles[(int)slot] = null;
        }

        /// <summary>Puts the card on the clipboard; OpenClipboardFailedException when the clipboard is busy.</summary>
        public void CopyToClipboard()
        {
            Clipboard.Put(this);
        }

        /// <summary>The date in a date field's stored text; DateTime.MinValue when it is no date.</summary>
        public static DateTime DateFromFieldValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return DateTime.MinValue;
            if (DateTime.TryParseExact(value.Trim(), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                return d;
            if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                return d.Date;
            return DateTime.MinValue;
        }

        /// <summary>The stored text of a date.</summary>
        public static string FieldValueFromDate(DateTime date)
        {
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>Display name of a card kind; also the name of its built-in template.</summary>
        public static string GetDescriptionForCardKind(CardKind kind)
        {
            return KindSchema.Get((int)kind).Description;
        }

        /// <summary>Default icon of a card kind.</summary>
        public static StandardIcon GetStandardIconForCardKind(CardKind kind)
        {
            return KindSchema.Get((int)kind).Icon;
        }

        public ShowHide? RawBorder { get { return (ShowHide?)record.Border; } }
        public ShowHide? RawIcon { get { return (ShowHide?)record.ShowIcon; } }
        public ShowHide? RawScrollBars { get { return (ShowHide?)record.ScrollBars; } }
        public CornerShape? RawCornerShape { get { return (CornerShape?)record.Corner; } }
        public ShowHide? RawHiddenFields { get { return (ShowHide?)record.HiddenFields; } }
        public bool? RawIsHiddenFieldsStateRemembered { get { return record.RememberHidden; } }
        public ShowHide? RawGradient { get { return (ShowHide?)record.Gradient; } }

        /// <summary>The stored icon number; 0 when unset.</summary>
        public object RawStandardIcon
        {
            get { return record.Icon; }
        }

        /// <summary>The stored view kind, or null.</summary>
        public object RawViewKind
        {
            get { return record.ViewKind; }
        }

        /// <summary>The stored picture position, or null.</summary>
        public object RawImagePosition
        {
            get { return record.ImagePosition; }
        }

        /// <summary>The shortcut target, set without checks.</summary>
        public long RawShortcutSourceCardId
        {
            get { return record.ShortcutSource; }
            set { record.ShortcutSource = value; }
        }

        /// <summary>The encrypted payload, packed two bytes to a short.</summary>
        public short[] EncryptedData
        {
            get { return WalletCrypto.ToShorts(record.Payload); }
            set
            {
                record.Payload = WalletCrypto.FromShorts(value);
                payload = null;
                payloadChanged = false;
            }
        }

        /// <summary>The keyed hash of the plain payload, packed two bytes to a short; equal contents give equal hashes.</summary>
        public short[] EncryptedDataHash
        {
            get { return WalletCrypto.ToShorts(record.PayloadHash); }
            set { record.PayloadHash = WalletCrypto.FromShorts(value); }
        }

        /// <summary>Encrypts what changed in this snapshot (payload, files to embed) with the wallet's key.</summary>
        internal void Seal(Wallet wallet)
        {
            if (payloadChanged || (payload != null && record.Payload == null))
            {
                wallet.SealPayload(record, Payload);
                payloadChanged = false;
            }
            for (int s = 0; s < pendingFiles.Length; s++)
                if (pendingFiles[s] != null)
                {
                    record.Attachments[s] = wallet.SealFile(record.Attachments[s].Name, pendingFiles[s]);
                    pendingFiles[s] = null;
                }
        }

        /// <summary>A detached copy with the same contents (used by templates and the clipboard).</summary>
        internal Card DetachedCopy()
        {
            var copy = new Card();
            copy.record = record.Clone();
            copy.record.Id = 0;
            copy.record.Payload = null;
            copy.record.PayloadHash = null;
            copy.payload = Payload.Clone();
            copy.payloadChanged = true;
            for (int s = 0; s < CardRecord.SlotCount; s++)
            {
                var a = record.Attachments[s];
                if (a != null && a.Kind == (int)FileAttachmentKind.EmbeddedFile)
                    copy.pendingFiles[s] = GetEmbeddedFileData((FileAttachmentSlot)s);
            }
            return copy;
        }
    }
}
