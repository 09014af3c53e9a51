/*
 * The plain text of a card's encrypted payload: its fields (id, value, label and kind overrides,
 * whether the user added it), the note font size, the picture settings and, for an emergency
 * reset card, the four reset keys and where the paper copy is kept. Fields are written in id
 * order so that equal cards give equal bytes and so equal content hashes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DBWalletDotNet.Internal
{
    /// <summary>One field of a card.</summary>
    internal sealed class FieldEntry
    {
        internal int Id;
        internal string Value;
        internal string Label;
        internal int Kind = -1;

        internal FieldEntry Clone()
        {
            return (FieldEntry)MemberwiseClone();
        }
    }

    /// <summary>The decrypted contents of a card.</summary>
    internal sealed class CardPayload
    {
        private const int FormatVersion = 1;

        internal List<FieldEntry> Fields = new List<FieldEntry>();
        internal short? FontSize;
        internal int Appearance;
        internal int DownScaling;
        internal string[] ResetKeys;
        internal string SafeLocation;

        /// <summary>The entry of a field, or null.</summary>
        internal FieldEntry Find(int id)
        {
            return Fields.FirstOrDefault(f => f.Id == id);
        }

        /// <summary>The entry of a field, added when missing.</summary>
        internal FieldEntry Get(int id)
        {
            var f = Find(id);
            if (f == null)
            {
                f = new FieldEntry { Id = id };
                Fields.Add(f);
            }
            return f;
        }

        internal CardPayload Clone()
        {
            var copy = (CardPayload)MemberwiseClone();
            copy.Fields = Fields.Select(f => f.Clone()).ToList();
            copy.ResetKeys = (string[])ResetKeys?.Clone();
            return copy;
        }

        internal byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new BinaryWriter(ms, Encoding.UTF8, true))
                {
                    w.Write(FormatVersion);
                    var fields = Fields.Where(f => f.Value != null || f.Label != null || f.Kind >= 0).OrderBy(f => f.Id).ToList();
                    w.Write(fields.Count);
                    foreach (var f in fields)
                    {
                        w.Write(f.Id);
                        WalletModel.WriteString(w, f.Value);
                        WalletModel.WriteString(w, f.Label);
                        w.Write(f.Kind);
                    }
                    WalletModel.WriteInt(w, FontSize);
                    w.Write(Appearance);
                    w.Write(DownScaling);
                    w.Write(ResetKeys != null);
                    if (ResetKeys != null)
                        foreach (var k in ResetKeys)
                            WalletModel.WriteString(w, k);
                    WalletModel.WriteString(w, SafeLocation);
                }
                return ms.ToArray();
            }
        }

        /// <summary>Reads a payload; throws EndOfStreamException or InvalidDataException when damaged.</summary>
        internal static CardPayload FromBytes(byte[] data)
        {
            using (var r = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                if (r.ReadInt32() != FormatVersion)
                    throw new InvalidDataException();
                var p = new CardPayload();
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    var f = new FieldEntry();
                    f.Id = r.ReadInt32();
                    f.Value = WalletModel.ReadString(r);
                    f.Label = WalletModel.ReadString(r);
                    f.Kind = r.ReadInt32();
                    p.Fields.Add(f);
                }
                var size = WalletModel.ReadInt(r);
                p.FontSize = size.HasValue ? (short)size.Value : (short?)null;
                p.Appearance = r.ReadInt32();
                p.DownScaling = r.ReadInt32();
                if (r.ReadBoolean())
                {
                    p.ResetKeys = new string[4];
                    for (int i = 0; i < 4; i++)
                        p.ResetKeys[i] = WalletModel.ReadString(r);
                }
                p.SafeLocation = WalletModel.ReadString(r);
                return p;
            }
        }
    }
}
