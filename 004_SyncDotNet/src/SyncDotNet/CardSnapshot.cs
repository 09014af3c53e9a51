/*
 * One card of an open, unlocked wallet as the sync sees it: where it sits (its category path and
 * name, which identify it across copies of the wallet), a signature of everything the user can
 * change on it, and copying all of that onto a card of another wallet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DBWalletDotNet;

namespace SyncDotNet
{
    internal sealed class CardSnapshot
    {
        /// <summary>
        /// The two attachment slots, in the fixed order that both the signature and ApplyTo go
        /// through them.
        /// </summary>
        private static readonly FileAttachmentSlot[] slots = { FileAttachmentSlot.Primary, FileAttachmentSlot.Secondary };

        private CardSnapshot(Wallet wallet, Card card, String categoryPath, String shortcutSourceIdentity)
        {
            this.Wallet = wallet;
            this.Card = card;
            this.CategoryPath = categoryPath;
            this.Identity = categoryPath + "\u001e" + card.Name;
            this.ShortcutSourceIdentity = shortcutSourceIdentity;
            // The signature is computed once here, so later edits to the card do not change it.
            this.Signature = ComputeSignature(card, shortcutSourceIdentity);
        }

        /// <summary>
        /// The still open wallet the card was read from.
        /// </summary>
        internal Wallet Wallet { get; private set; }

        /// <summary>
        /// The card, read from its still open wallet.
        /// </summary>
        internal Card Card { get; private set; }

        /// <summary>
        /// Names of the categories from the top down to the card's own, joined by U+001F.
        /// </summary>
        internal String CategoryPath { get; private set; }

        /// <summary>
        /// The key of the card in TakeAll's result. Two cards with the same category path and name
        /// share it, and TakeAll keeps only the last one it reaches.
        /// </summary>
        internal String Identity { get; private set; }

        /// <summary>
        /// For a shortcut, the identity of the card it points to.
        /// </summary>
        internal String ShortcutSourceIdentity { get; private set; }

        /// <summary>
        /// Base64 SHA-256 of every user-editable value of the card, so equal signatures mean the
        /// cards match in all the values ComputeSignature takes in.
        /// </summary>
        internal String Signature { get; private set; }

        /// <summary>
        /// Takes every card of the wallet except emergency reset cards, which belong to their own wallet.
        /// </summary>
        internal static Dictionary<String, CardSnapshot> TakeAll(Wallet wallet, Dictionary<Int64, String> categoryPaths)
        {
            // All cards are loaded before any is snapshotted, so a shortcut can find its source by
            // id even when the source is skipped below.
            Dictionary<Int64, Card> cards = new Dictionary<Int64, Card>();
            foreach (Int64 id in wallet.Cards.AllCards)
                cards[id] = new Card(wallet, id);
            // Ordinal comparison, so identities match only when they are exactly equal, case
            // included.
            Dictionary<String, CardSnapshot> snapshots = new Dictionary<String, CardSnapshot>(StringComparer.Ordinal);
            foreach (Card card in cards.Values)
            {
                if (card.IsEmergencyResetCard)
                    continue;
                String shortcutSource = null;
                Card source;
                // A shortcut whose source card is not in this wallet keeps a null source identity.
                if (card.IsShortcut && cards.TryGetValue(card.ShortcutSourceCardId, out source))
                    shortcutSource = PathOf(categoryPaths, source.CategoryId) + "\u001e" + source.Name;
                CardSnapshot snapshot = new CardSnapshot(wallet, card, PathOf(categoryPaths, card.CategoryId), shortcutSource);
                snapshots[snapshot.Identity] = snapshot;
            }
            return snapshots;
        }

        /// <summary>
        /// The path of every category of the wallet, by id.
        /// </summary>
        internal static Dictionary<Int64, String> GetCategoryPaths(Wallet wallet)
        {
            Dictionary<Int64, String> paths = new Dictionary<Int64, String>();
            AddCategoryPaths(wallet, 0, String.Empty, paths);
            return paths;
        }

        /// <summary>
        /// Walks the category tree depth first from the given parent, giving each category its
        /// parent's path plus its own name; the first call passes 0 and an empty path, so top-level
        /// categories get just their name.
        /// </summary>
        private static void AddCategoryPaths(Wallet wallet, Int64 parentId, String parentPath, Dictionary<Int64, String> paths)
        {
            foreach (Int64 id in wallet.Categories.GetChildCategoryIds(parentId))
            {
                // A category reached a second time keeps its first path and is not walked again,
                // which also stops the recursion on a loop.
                if (paths.ContainsKey(id))
                    continue;
                using (Category category = new Category(wallet, id))
                {
                    String path = parentPath.Length == 0 ? category.Name : parentPath + "\u001f" + category.Name;
                    paths[id] = path;
                    AddCategoryPaths(wallet, id, path, paths);
                }
            }
        }

        private static String PathOf(Dictionary<Int64, String> categoryPaths, Int64 categoryId)
        {
            String path;
            // An id missing from the map yields an empty path, the same as a card outside every
            // category.
            return categoryPaths.TryGetValue(categoryId, out path) ? path : String.Empty;
        }

        /// <summary>
        /// Copies the card onto dest: its properties, fields (clearing those the card does not have
        /// a value for) and attached files.
        /// </summary>
        internal void ApplyTo(Card dest, Int64 destCategoryId, Int64 destShortcutSourceId)
        {
            Card src = this.Card;
            dest.Name = src.Name;
            if (dest.Kind != src.Kind)
                dest.Kind = src.Kind;
            // Category and shortcut source come from the caller as ids in dest's wallet, since ids
            // are not shared between wallets.
            dest.CategoryId = destCategoryId;
            if (src.IsShortcut)
                dest.ShortcutSourceCardId = destShortcutSourceId;
            dest.BackgroundColor = src.BackgroundColor;
            dest.TextColor = src.TextColor;
            dest.Border = src.Border;
            dest.Gradient = src.Gradient;
            dest.Icon = src.Icon;
            dest.ScrollBars = src.ScrollBars;
            dest.HiddenFields = src.HiddenFields;
            dest.IsHiddenFieldsStateRemembered = src.IsHiddenFieldsStateRemembered;
            dest.CornerShape = src.CornerShape;
            dest.ViewKind = src.ViewKind;
            dest.ImagePosition = src.ImagePosition;
            dest.StandardIcon = src.StandardIcon;
            dest.CustomIcon = src.CustomIcon;
            dest.CardAppearance = src.CardAppearance;
            dest.CardDownScaling = src.CardDownScaling;
            dest.FontSize = src.FontSize;
            dest.TemplateName = src.TemplateName;
            dest.PaperCopySafeLocation = src.PaperCopySafeLocation;
            // A shortcut carries no fields or attachments of its own; the signature leaves them
            // out for shortcuts as well.
            if (src.IsShortcut)
                return;
            SortedSet<Int32> fieldIds = GetFieldIds(src);
            foreach (Int32 fieldId in fieldIds)
            {
                // A field with no value is written as an empty string.
                dest.SetFieldValue(fieldId, src.GetFieldValue(fieldId) ?? String.Empty);
                // Only a custom label is copied; a default label leaves dest's label as it is.
                if (!src.IsDefaultFieldLabel(fieldId))
                    dest.SetFieldLabel(fieldId, src.GetFieldLabel(fieldId));
                if (src.GetFieldKind(fieldId) != dest.GetFieldKind(fieldId))
                    dest.SetFieldKind(fieldId, src.GetFieldKind(fieldId));
            }
            // Second pass: any field dest has a value in that src does not is emptied, so dest
            // ends with exactly src's valued fields.
            foreach (Int32 fieldId in dest.ValuedFields)
            {
                if (!fieldIds.Contains(fieldId))
                    dest.SetFieldValue(fieldId, String.Empty);
            }
            foreach (FileAttachmentSlot slot in slots)
                CopyAttachment(src, dest, slot);
        }

        private static void CopyAttachment(Card src, Card dest, FileAttachmentSlot slot)
        {
            // With no attachment in src, any attachment in dest's slot is deleted so the two
            // match.
            FileAttachmentKind kind = src.GetAttachedFileType(slot);
            if (kind == FileAttachmentKind.None)
            {
                if (dest.GetAttachedFileType(slot) != FileAttachmentKind.None)
                    dest.DeleteAttachedFile(slot);
                return;
            }
            String path = src.GetAttachedPath(slot);
            // Attachments other than embedded files are set again from the path alone.
            if (kind != FileAttachmentKind.EmbeddedFile)
            {
                dest.SetAttachedFile(path, slot, kind);
                return;
            }
            // An embedded file is attached again from a temporary copy under its own name.
            String folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A fresh random folder lets the copy keep the original file name without clashing;
            // the finally block removes it and the copy even when attaching fails.
            Directory.CreateDirectory(folder);
            try
            {
                // A missing path falls back to the name "attachment".
                String fileName = String.IsNullOrEmpty(path) ? "attachment" : Path.GetFileName(path);
                String tempPath = Path.Combine(folder, fileName);
                // Missing embedded data is written as an empty file.
                File.WriteAllBytes(tempPath, src.GetEmbeddedFileData(slot) ?? new Byte[0]);
                dest.SetAttachedFile(tempPath, slot, kind);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static SortedSet<Int32> GetFieldIds(Card card)
        {
            // A sorted set gives ascending field ids, so the signature does not depend on the
            // order ValuedFields returns them in.
            SortedSet<Int32> ids = new SortedSet<Int32>();
            foreach (Int32 id in card.ValuedFields)
                ids.Add(id);
            return ids;
        }

        private static String ComputeSignature(Card card, String shortcutSourceIdentity)
        {
            StringBuilder text = new StringBuilder();
            // The order of these values is part of the signature; reordering them changes every
            // card's signature.
            Object[] values =
            {
                card.Name, card.Kind, card.IsShortcut, shortcutSourceIdentity, card.BackgroundColor, card.TextColor, card.Border,
                card.Gradient, card.Icon, card.ScrollBars, card.HiddenFields, card.IsHiddenFieldsStateRemembered, card.CornerShape,
                card.ViewKind, card.ImagePosition, card.StandardIcon, card.CustomIcon, card.CardAppearance, card.CardDownScaling,
                card.FontSize, card.TemplateName, card.PaperCopySafeLocation
            };
            foreach (Object value in values)
                Append(text, value);
            if (!card.IsShortcut)
            {
                foreach (Int32 fieldId in GetFieldIds(card))
                {
                    Append(text, fieldId);
                    Append(text, card.GetFieldValue(fieldId));
                    Append(text, card.IsDefaultFieldLabel(fieldId) ? null : card.GetFieldLabel(fieldId));
                    Append(text, card.GetFieldKind(fieldId));
                }
                foreach (FileAttachmentSlot slot in slots)
                {
                    FileAttachmentKind kind = card.GetAttachedFileType(slot);
                    Append(text, kind);
                    if (kind == FileAttachmentKind.None)
                        continue;
                    Append(text, card.GetAttachedPath(slot));
                    // Embedded file contents enter only as their own hash, which keeps the text
                    // short while any change to the bytes still changes the signature.
                    if (kind == FileAttachmentKind.EmbeddedFile)
                        Append(text, Hash(card.GetEmbeddedFileData(slot) ?? new Byte[0]));
                }
            }
            return Hash(Encoding.UTF8.GetBytes(text.ToString()));
        }

        private static void Append(StringBuilder text, Object value)
        {
            String s = value == null ? "\u0000" : Convert.ToString(value, CultureInfo.InvariantCulture);
            text.Append(s.Length.ToString(CultureInfo.InvariantCulture)).Append(':').Append(s).Append(';');
        }

        private static String Hash(Byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // A 32-byte SHA-256 digest comes out as 44 Base64 characters.
                return Convert.ToBase64String(sha.ComputeHash(data));
            }
        }
    }
}
