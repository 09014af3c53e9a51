/*
 * The in-memory image of a wallet file and its on-disk form. A wallet holds a header (hint,
 * password envelope, settings, counters, the wallet-wide card display settings and the lockout
 * state), the category records, and the card records with their attachments. Everything here is
 * readable without the password; only the card payloads and the embedded file contents are
 * encrypted. The file is: magic, format version, the body, then a SHA-256 of all that comes
 * before it, so a damaged or foreign file is refused as corrupt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DBWalletDotNet.Internal
{
    /// <summary>One category as stored.</summary>
    internal sealed class CategoryRecord
    {
        internal long Id;
        internal long ParentId;
        internal string Name;
        /// <summary>
        /// Stored as the int value of the enum so that the file format does not depend on the enum
        /// type.
        /// </summary>
        internal int Icon = (int)StandardIcon.Folder;
        internal int DefaultCardType = -1;
        internal string DefaultTemplate;
        internal string CustomIcon;

        /// <summary>
        /// A shallow copy is enough because every field is a value or an immutable string, so
        /// changing the copy never touches the original.
        /// </summary>
        internal CategoryRecord Clone()
        {
            return (CategoryRecord)MemberwiseClone();
        }
    }

    /// <summary>One attachment slot of a card as stored.</summary>
    internal sealed class AttachmentRecord
    {
        /// <summary>
        /// Compared with FileAttachmentKind.EmbeddedFile by EmbeddedCount to tell embedded slots
        /// from others.
        /// </summary>
        internal int Kind;
        internal string Name;
        internal int Size;
        internal byte[] Hash;
        internal byte[] Data;

        internal AttachmentRecord Clone()
        {
            // The copy and the original share the same Hash and Data arrays, so writing into those
            // arrays changes both; replacing an array on one leaves the other alone.
            return (AttachmentRecord)MemberwiseClone();
        }
    }

    /// <summary>One card as stored: plain metadata plus the encrypted payload.</summary>
    internal sealed class CardRecord
    {
        /// <summary>
        /// The Attachments array always has this length, and ToBytes and FromBytes each handle
        /// exactly this many presence flags per card, so changing it changes the file layout.
        /// </summary>
        internal const int SlotCount = 2;

        internal long Id;
        internal long CategoryId;
        internal string Name;
        internal int Icon;
        internal string CustomIcon;
        internal int Type = -1;
        /// <summary>
        /// The nullable display settings mean "not set on this card"; WriteInt stores a null as a
        /// single false flag, so the difference between null and 0 survives a round trip.
        /// </summary>
        internal int? Background;
        internal int? Text;
        internal int? Border;
        internal int? ShowIcon;
        internal int? ScrollBars;
        internal int? Gradient;
        internal int? ViewKind;
        internal int? ImagePosition;
        internal int? Corner;
        internal int? HiddenFields;
        /// <summary>
        /// Written as an int? of 1 or 0, or as absent when null, and read back by testing the value
        /// against 0.
        /// </summary>
        internal bool? RememberHidden;
        internal long ShortcutSource;
        internal string TemplateName;
        internal byte[] Payload;
        internal byte[] PayloadHash;
        /// <summary>
        /// A null slot is empty and is written as a single false flag.
        /// </summary>
        internal AttachmentRecord[] Attachments = new AttachmentRecord[SlotCount];

        internal CardRecord Clone()
        {
            // Clones the Attachments array and each record in it, but Payload and PayloadHash are
            // arrays shared with the original.
            var copy = (CardRecord)MemberwiseClone();
            copy.Attachments = Attachments.Select(a => a?.Clone()).ToArray();
            return copy;
        }
    }

    /// <summary>The whole wallet as held in memory between commits.</summary>
    internal sealed class WalletModel
    {
        /// <summary>
        /// Six bytes ending in a NUL; PeekVersion compares exactly these bytes before reading
        /// anything else.
        /// </summary>
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("DBWLT\0");

        /// <summary>
        /// Written right after the magic so that PeekVersion can read it at offset Magic.Length
        /// without parsing the rest.
        /// </summary>
        internal int Version;
        internal string Hint;
        internal bool IsNoPassword;
        /// <summary>
        /// The defaults here and below apply only to a new model; FromBytes overwrites every header
        /// field from the file.
        /// </summary>
        internal bool NagOn = true;
        internal short MaxAttempts;
        internal int LockoutMinutes = 10;
        internal bool CloseAfterInactivity;
        internal int MinutesInactivity;
        internal bool ResetNotify = true;
        internal int CommitCount;
        internal long PasswordSetTime;
        /// <summary>
        /// The bytes built by WalletCrypto.MakeEnvelope; stored as it is, so the password is not
        /// needed to load the file.
        /// </summary>
        internal byte[] Envelope;
        internal int? CardsViewKind;
        internal int? CardsBorder;
        internal int? CardsIcon;
        internal int? CardsGradient;
        internal int? CardsHiddenFields;
        internal bool? CardsRememberHidden;
        internal int? CardsCorner;
        /// <summary>
        /// Starts at 1, so TakeId on a new model returns 1 first.
        /// </summary>
        internal long NextId = 1;
        internal int FailedCount;
        internal long LockoutStartTicks;
        /// <summary>
        /// Keyed by record Id; FromBytes adds with Dictionary.Add, so a file holding the same id
        /// twice is refused as corrupt.
        /// </summary>
        internal Dictionary<long, CategoryRecord> Categories = new Dictionary<long, CategoryRecord>();
        internal Dictionary<long, CardRecord> Cards = new Dictionary<long, CardRecord>();

        /// <summary>Takes a new id from the wallet-wide counter.</summary>
        internal long TakeId()
        {
            // Returns the current value and then raises it: with NextId 1 this returns 1 and
            // leaves 2.
            return NextId++;
        }

        /// <summary>Keeps the id counter above an id given from outside.</summary>
        internal void ReserveId(long id)
        {
            // With NextId 5, ReserveId(9) sets 10 while ReserveId(3) changes nothing, so TakeId
            // never hands out an id already in use.
            if (id >= NextId)
                NextId = id + 1;
        }

        /// <summary>Roughly how many bytes the file takes: the blobs plus a fixed cost per record.</summary>
        internal long EstimateSize()
        {
            // A base of 512 bytes plus the envelope plus 96 per category: a 150-byte envelope and
            // 2 categories give 512 + 150 + 192 = 854.
            long size = 512 + (Envelope?.Length ?? 0) + Categories.Count * 96L;
            foreach (var card in Cards.Values)
            {
                // Names count 2 bytes per character as a rough figure; the file itself stores them
                // as length-prefixed UTF-8.
                size += 160 + (card.Payload?.Length ?? 0) + (card.PayloadHash?.Length ?? 0) + (card.Name?.Length ?? 0) * 2;
                foreach (var a in card.Attachments)
                    if (a != null)
                        size += 64 + (a.Data?.Length ?? 0) + (a.Name?.Length ?? 0) * 2;
            }
            return size;
        }

        /// <summary>Total bytes of card payloads.</summary>
        internal long PayloadBytes()
        {
            // Each length is cast to long before summing, so the total cannot overflow an int.
            return Cards.Values.Sum(c => (long)(c.Payload?.Length ?? 0));
        }

        /// <summary>Number of attachment slots that hold embedded data.</summary>
        internal int EmbeddedCount()
        {
            // Counts slots, not cards: a card with both slots embedded adds 2.
            return Cards.Values.Sum(c => c.Attachments.Count(a => a != null && a.Kind == (int)FileAttachmentKind.EmbeddedFile));
        }

        #region Serialisation

        /// <summary>Writes the model in the file format.</summary>
        internal byte[] ToBytes()
        {
            // The writer is created with leaveOpen true, so disposing it flushes into this stream
            // without closing it, and the hash can then be appended.
            using (var ms = new MemoryStream())
            {
                using (var w = new BinaryWriter(ms, Encoding.UTF8, true))
                {
                    // Every field must be written in exactly the order FromBytes reads it, as the
                    // file carries no field tags.
                    w.Write(Magic);
                    w.Write(Version);
                    WriteString(w, Hint);
                    w.Write(IsNoPassword);
                    w.Write(NagOn);
                    w.Write(MaxAttempts);
                    w.Write(LockoutMinutes);
                    w.Write(CloseAfterInactivity);
                    w.Write(MinutesInactivity);
                    w.Write(ResetNotify);
                    w.Write(CommitCount);
                    w.Write(PasswordSetTime);
                    WriteBytes(w, Envelope);
                    WriteInt(w, CardsViewKind);
                    WriteInt(w, CardsBorder);
                    WriteInt(w, CardsIcon);
                    WriteInt(w, CardsGradient);
                    WriteInt(w, CardsHiddenFields);
                    // bool? has no WriteInt overload, so it is mapped to 1, 0 or null first.
                    WriteInt(w, CardsRememberHidden.HasValue ? (CardsRememberHidden.Value ? 1 : 0) : (int?)null);
                    WriteInt(w, CardsCorner);
                    w.Write(NextId);
                    w.Write(FailedCount);
                    w.Write(LockoutStartTicks);

                    w.Write(Categories.Count);
                    // Sorted by Id so that the dictionary's internal order never changes the bytes
                    // written.
                    foreach (var c in Categories.Values.OrderBy(c => c.Id))
                    {
                        w.Write(c.Id);
                        w.Write(c.ParentId);
                        WriteString(w, c.Name);
                        w.Write(c.Icon);
                        w.Write(c.DefaultCardType);
                        WriteString(w, c.DefaultTemplate);
                        WriteString(w, c.CustomIcon);
                    }

                    // The count comes first because FromBytes reads exactly that many records.
                    w.Write(Cards.Count);
                    foreach (var c in Cards.Values.OrderBy(c => c.Id))
                    {
                        w.Write(c.Id);
                        w.Write(c.CategoryId);
                        WriteString(w, c.Name);
                        w.Write(c.Icon);
                        WriteString(w, c.CustomIcon);
                        w.Write(c.Type);
                        WriteInt(w, c.Background);
                        WriteInt(w, c.Text);
                        WriteInt(w, c.Border);
                        WriteInt(w, c.ShowIcon);
                        WriteInt(w, c.ScrollBars);
                        WriteInt(w, c.Gradient);
                        WriteInt(w, c.ViewKind);
                        WriteInt(w, c.ImagePosition);
                        WriteInt(w, c.Corner);
                        WriteInt(w, c.HiddenFields);
                        WriteInt(w, c.RememberHidden.HasValue ? (c.RememberHidden.Value ? 1 : 0) : (int?)null);
                        w.Write(c.ShortcutSource);
                        WriteString(w, c.TemplateName);
                        WriteBytes(w, c.Payload);
                        WriteBytes(w, c.PayloadHash);
                        // Always writes SlotCount flags, even when every slot is empty.
                        for (int slot = 0; slot < CardRecord.SlotCount; slot++)
                        {
                            var a = c.Attachments[slot];
                            w.Write(a != null);
                            if (a == null)
                                continue;
                            w.Write(a.Kind);
                            WriteString(w, a.Name);
                            w.Write(a.Size);
                            WriteBytes(w, a.Hash);
                            WriteBytes(w, a.Data);
                        }
                    }
                }
                using (var sha = SHA256.Create())
                {
                    // GetBuffer avoids a copy, but its array can be longer than the data written,
                    // so only ms.Length bytes are hashed.
                    var hash = sha.ComputeHash(ms.GetBuffer(), 0, (int)ms.Length);
                    // The hash becomes the last 32 bytes of the file, covering magic, version and
                    // body.
                    ms.Write(hash, 0, hash.Length);
                }
                return ms.ToArray();
            }
        }

        /// <summary>Reads only the format version; -1 when the bytes are not a wallet.</summary>
        internal static int PeekVersion(byte[] data)
        {
            // The shortest possible wallet is 6 magic bytes, a 4-byte version and the 32-byte
            // hash, 42 bytes in all.
            if (data == null || data.Length < Magic.Length + 4 + 32)
                return -1;
            for (int i = 0; i < Magic.Length; i++)
                if (data[i] != Magic[i])
                    return -1;
            // A negative version stored in a file also makes FromBytes refuse that file, since it
            // treats any result below 0 as not a wallet.
            return BitConverter.ToInt32(data, Magic.Length);
        }

        /// <summary>Reads a model; throws WalletCorruptException when the bytes are damaged.</summary>
        internal static WalletModel FromBytes(byte[] data)
        {
            if (PeekVersion(data) < 0)
                throw new WalletCorruptException();
            using (var sha = SHA256.Create())
            {
                // Hashes all bytes except the trailing 32 and compares them with those 32, so any
                // changed byte anywhere gives WalletCorruptException before parsing starts.
                var hash = sha.ComputeHash(data, 0, data.Length - 32);
                for (int i = 0; i < 32; i++)
                    if (hash[i] != data[data.Length - 32 + i])
                        throw new WalletCorruptException();
            }
            try
            {
                // The reader stops before the stored hash, so those bytes are never parsed as body
                // and the end check below compares against the body's end.
                using (var r = new BinaryReader(new MemoryStream(data, 0, data.Length - 32), Encoding.UTF8))
                {
                    // Skips the magic, already checked by PeekVersion.
                    r.ReadBytes(Magic.Length);
                    var m = new WalletModel();
                    m.Version = r.ReadInt32();
                    m.Hint = ReadString(r);
                    m.IsNoPassword = r.ReadBoolean();
                    m.NagOn = r.ReadBoolean();
                    m.MaxAttempts = r.ReadInt16();
                    m.LockoutMinutes = r.ReadInt32();
                    m.CloseAfterInactivity = r.ReadBoolean();
                    m.MinutesInactivity = r.ReadInt32();
                    m.ResetNotify = r.ReadBoolean();
                    m.CommitCount = r.ReadInt32();
                    m.PasswordSetTime = r.ReadInt64();
                    m.Envelope = ReadBytes(r);
                    m.CardsViewKind = ReadInt(r);
                    m.CardsBorder = ReadInt(r);
                    m.CardsIcon = ReadInt(r);
                    m.CardsGradient = ReadInt(r);
                    m.CardsHiddenFields = ReadInt(r);
                    var remember = ReadInt(r);
                    m.CardsRememberHidden = remember.HasValue ? remember.Value != 0 : (bool?)null;
                    m.CardsCorner = ReadInt(r);
                    m.NextId = r.ReadInt64();
                    m.FailedCount = r.ReadInt32();
                    m.LockoutStartTicks = r.ReadInt64();

                    int count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        var c = new CategoryRecord();
                        c.Id = r.ReadInt64();
                        c.ParentId = r.ReadInt64();
                        c.Name = ReadString(r);
                        c.Icon = r.ReadInt32();
                        c.DefaultCardType = r.ReadInt32();
                        c.DefaultTemplate = ReadString(r);
                        c.CustomIcon = ReadString(r);
                        m.Categories.Add(c.Id, c);
                    }

                    count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        var c = new CardRecord();
                        c.Id = r.ReadInt64();
                        c.CategoryId = r.ReadInt64();
                        c.Name = ReadString(r);
                        c.Icon = r.ReadInt32();
                        c.CustomIcon = ReadString(r);
                        c.Type = r.ReadInt32();
                        c.Background = ReadInt(r);
                        c.Text = ReadInt(r);
                        c.Border = ReadInt(r);
                        c.ShowIcon = ReadInt(r);
                        c.ScrollBars = ReadInt(r);
                        c.Gradient = ReadInt(r);
                        c.ViewKind = ReadInt(r);
                        c.ImagePosition = ReadInt(r);
                        c.Corner = ReadInt(r);
                        c.HiddenFields = ReadInt(r);
                        remember = ReadInt(r);
                        c.RememberHidden = remember.HasValue ? remember.Value != 0 : (bool?)null;
                        c.ShortcutSource = r.ReadInt64();
                        c.TemplateName = ReadString(r);
                        c.Payload = ReadBytes(r);
                        c.PayloadHash = ReadBytes(r);
                        for (int slot = 0; slot < CardRecord.SlotCount; slot++)
                        {
                            if (!r.ReadBoolean())
                                continue;
                            var a = new AttachmentRecord();
                            a.Kind = r.ReadInt32();
                            a.Name = ReadString(r);
                            a.Size = r.ReadInt32();
                            a.Hash = ReadBytes(r);
                            a.Data = ReadBytes(r);
                            c.Attachments[slot] = a;
                        }
                        m.Cards.Add(c.Id, c);
                    }
                    // Bytes left over after the last card mean the layout does not match, so the
                    // file is refused.
                    if (r.BaseStream.Position != r.BaseStream.Length)
                        throw new WalletCorruptException();
                    return m;
                }
            }
            catch (EndOfStreamException)
            {
                throw new WalletCorruptException();
            }
            catch (ArgumentException)
            {
                throw new WalletCorruptException();
            }
        }

        /// <summary>
        /// The leading flag tells null from an empty string; a present string then gets
        /// BinaryWriter's own length prefix and UTF-8 bytes.
        /// </summary>
        internal static void WriteString(BinaryWriter w, string s)
        {
            w.Write(s != null);
            if (s != null)
                w.Write(s);
        }

        internal static string ReadString(BinaryReader r)
        {
            return r.ReadBoolean() ? r.ReadString() : null;
        }

        /// <summary>
        /// A null array is stored as length -1 and an empty array as length 0, so the two stay
        /// apart.
        /// </summary>
        internal static void WriteBytes(BinaryWriter w, byte[] b)
        {
            w.Write(b == null ? -1 : b.Length);
            if (b != null)
                w.Write(b);
        }

        internal static byte[] ReadBytes(BinaryReader r)
        {
            int length = r.ReadInt32();
            // Checks the length before allocating: with 10 bytes left, a stored 1000 gives
            // EndOfStreamException, which FromBytes and the envelope reader turn into
            // WalletCorruptException.
            if (length < -1 || length > r.BaseStream.Length - r.BaseStream.Position)
                throw new EndOfStreamException();
            return length < 0 ? null : r.ReadBytes(length);
        }

        /// <summary>
        /// A null takes one byte, a set value five: the flag and then the four-byte int.
        /// </summary>
        internal static void WriteInt(BinaryWriter w, int? v)
        {
            w.Write(v.HasValue);
            if (v.HasValue)
                w.Write(v.Value);
        }

        internal static int? ReadInt(BinaryReader r)
        {
            return r.ReadBoolean() ? r.ReadInt32() : (int?)null;
        }

        #endregion
    }
}
