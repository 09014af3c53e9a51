/*
 * The cards of a wallet: listing (all, by category, shortcuts of a card, search), lookup by name,
 * adding (with a new id, or with a given id and a raw payload for the converter), updating and
 * removing, pasting from the clipboard, integrity checks, the emergency reset card, and the
 * wallet-wide card display settings that override each card's own when set. Adds and updates
 * check the space limits: one card, all cards together, and the whole wallet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>The cards of a wallet and the wallet-wide card display settings.</summary>
    public class Cards
    {
        private readonly Wallet wallet;

        internal Cards(Wallet wallet)
        {
            this.wallet = wallet;
        }

        private WalletModel Model
        {
            get { return wallet.Model; }
        }

        /// <summary>Every card id, shortcuts included.</summary>
        public IdList AllCards
        {
            get { return new IdList(Model.Cards.Keys.OrderBy(id => id).ToList()); }
        }

        /// <summary>The cards directly in a category, by name.</summary>
        public IdList GetAllCardsInCategory(long categoryId)
        {
            return ByName(Model.Cards.Values.Where(c => c.CategoryId == categoryId));
        }

        /// <summary>The shortcuts that point to a card.</summary>
        public IdList GetAllShortcutsWithSourceCardId(long cardId)
        {
            return ByName(Model.Cards.Values.Where(c => c.Type == (int)CardKind.Shortcut && c.ShortcutSource == cardId));
        }

        private static IdList ByName(IEnumerable<CardRecord> cards)
        {
            return new IdList(cards.OrderBy(c => c.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase)
                    .ThenBy(c => c.Id).Select(c => c.Id).ToList());
        }

        /// <summary>Cards whose name, or (when unlocked) field value, label or notes hold the text, ignoring case.</summary>
        public IdList Search(string text)
        {
            var found = new List<long>();
            if (string.IsNullOrEmpty(text))
                return new IdList(found);
            foreach (var c in Model.Cards.Values.OrderBy(c => c.Id))
            {
                if (Holds(c.Name, text))
                {
                    found.Add(c.Id);
                    continue;
                }
                if (!wallet.IsUnlocked || c.Payload == null)
                    continue;
                try
                {
                    var p = wallet.OpenPayload(c);
                    if (p.Fields.Any(f => Holds(f.Value, text) || Holds(f.Label, text)))
                        found.Add(c.Id);
                }
                catch (DBWalletException)
                {
                }
            }
            return new IdList(found);
        }

        private static bool Holds(string s, string text)
        {
            return s != null && s.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>True when the card exists.</summary>
        public bool Contains(long cardId)
        {
            return Model.Cards.ContainsKey(cardId);
        }

        /// <summary>The card with that name (ignoring case) in that category; 0 when there is none.</summary>
        public long IdFromName(long categoryId, string name)
        {
            var c = Model.Cards.Values.Where(r => r.CategoryId == categoryId && string.Equals(r.Name, name, StringComparison.CurrentCultureIgnoreCase))
                    .OrderBy(r => r.Id).FirstOrDefault();
            return c?.Id ?? 0;
        }

        /// <summary>The card's name, or the name with " (n)" added so that it is unique in its category.</summary>
        public string EnsureUniqueName(Card card)
        {
            string name = card.Name ?? string.Empty;
            string candidate = name;
            for (int n = 2; ; n++)
            {
                long id = IdFromName(card.CategoryId, candidate);
                if (id == 0 || id == card.Id)
                    return candidate;
                candidate = name + " (" + n + ")";
            }
        }

        /// <summary>Adds a new card with a new id and binds it to the wallet; the wallet must be unlocked.</summary>
        public void Add(Card card)
        {
            if (card == null)
                throw new ArgumentNullException(nameof(card));
            var m = Model;
            _ = wallet.Key;
            if (!wallet.Categories.Contains(card.CategoryId))
                throw new DBWalletException("The category of the card does not exist.");
            if (card.IsShortcut && !m.Cards.ContainsKey(card.ShortcutSourceCardId))
                throw new DBWalletException("The card the shortcut points to does not exist.");
            if (!card.IsShortcut && !card.HasPayload && card.record.Payload == null)
                card.payloadChanged = true;
            card.Seal(wallet);
            long id = m.NextId;
            var stored = card.record.Clone();
            stored.Id = id;
            Store(stored, true);
            m.TakeId();
            card.record.Id = id;
            card.owner = wallet;
        }

        /// <summary>Adds a card under a given id with its payload as it is; no password needed, nothing checked.</summary>
        public void RawAdd(Card card, long id)
        {
            var m = Model;
            card.record.Id = id;
            m.Cards[id] = card.record.Clone();
            m.ReserveId(id);
            card.owner = wallet;
        }

        /// <summary>Writes a changed card back: metadata, payload (encrypted again if changed) and attachments.</summary>
        public void Update(Card card)
        {
            if (card == null)
                throw new ArgumentNullException(nameof(card));
            if (!Model.Cards.ContainsKey(card.Id))
                throw new KeyNotFoundException("There is no card with id " + card.Id + ".");
            card.Seal(wallet);
            card.owner = wallet;
            Store(card.record.Clone(), false);
        }

        /// <summary>Puts a record in the model after the space checks.</summary>
        private void Store(CardRecord stored, bool isNew)
        {
            var m = Model;
            if ((stored.Payload?.Length ?? 0) > Wallet.MaxCardBytes)
                throw new CardOutOfSpaceException();
            m.Cards.TryGetValue(stored.Id, out var old);
            long payloads = m.PayloadBytes() - (old?.Payload?.Length ?? 0) + (stored.Payload?.Length ?? 0);
            if (payloads > Wallet.MaxCardsSection)
                throw new CardsSectionOutOfSpaceException();
            m.Cards[stored.Id] = stored;
            if (m.EstimateSize() > Wallet.MaxBytes || m.EmbeddedCount() > Wallet.MaxEmbedded)
            {
                if (old == null)
                    m.Cards.Remove(stored.Id);
                else
                    m.Cards[stored.Id] = old;
                throw new WalletOutOfSpaceException();
            }
        }

        /// <summary>Removes a card and its attachments; with removeShortcuts also the shortcuts to it.</summary>
        public void Remove(long id, bool removeShortcuts)
        {
            var m = Model;
            if (removeShortcuts)
                foreach (long s in GetAllShortcutsWithSourceCardId(id))
                    m.Cards.Remove(s);
            m.Cards.Remove(id);
        }

        /// <summary>Adds the card on the clipboard to a category; its new id, or 0 when the clipboard holds no card.</summary>
        public long AddFromClipboard(long categoryId)
        {
            var card = Clipboard.Take();
            if (card == null)
                return 0;
            using (card)
            {
                card.CategoryId = categoryId;
                if (card.IsShortcut && !Contains(card.ShortcutSourceCardId))
                    return 0;
                Add(card);
                return card.Id;
            }
        }

        /// <summary>Checks a card: payload and embedded files intact, category and shortcut target present.</summary>
        public void ValidateCard(Card card)
        {
            var m = Model;
            if (!m.Cards.TryGetValue(card.Id, out var stored))
                throw new DBWalletException("The card is not in the wallet.");
            if (!Wallet.IsCardIntact(stored, wallet.Key))
                throw new DBWalletException("The card contents are damaged.");
            if (!m.Categories.ContainsKey(stored.CategoryId))
                throw new DBWalletException("The category of the card does not exist.");
            if (stored.Type == (int)CardKind.Shortcut && !m.Cards.ContainsKey(stored.ShortcutSource))
                throw new DBWalletException("The card the shortcut points to does not exist.");
            if (!Enum.IsDefined(typeof(CardKind), stored.Type))
                throw new DBWalletException("The card is of an unknown kind.");
        }

        /// <summary>The emergency reset card; 0 when there is none. Works while locked.</summary>
        public long FindEmergencyResetCard()
        {
            var c = Model.Cards.Values.Where(r => r.Type == (int)CardKind.EmergencyResetCard).OrderBy(r => r.Id).FirstOrDefault();
            return c?.Id ?? 0;
        }

        /// <summary>
        /// Creates the emergency reset card with four new random reset keys, and lets those keys
        /// unlock the wallet's data key. Returns the new card's id; the wallet must be unlocked.
        /// </summary>
        public long CreateEmergencyResetCard(long categoryId, string safeLocation, string date, string note)
        {
            _ = wallet.Key;
            var keys = new string[4];
            for (int i = 0; i < 4; i++)
                keys[i] = NewResetKey();
            using (var card = new Card())
            {
                card.Kind = CardKind.EmergencyResetCard;
                card.Name = Card.GetDescriptionForCardKind(CardKind.EmergencyResetCard);
                card.CategoryId = categoryId;
                card.ViewKind = DBWalletDotNet.ViewKind.Cloud;
                card.Payload.ResetKeys = keys;
                card.PaperCopySafeLocation = safeLocation;
                card.SetFieldValue(32790, safeLocation);
                card.SetFieldValue(32791, date);
                card.SetFieldValue(KindSchema.NotesField, note);
                card.SetFieldValue(KindSchema.ResetKeysField, string.Join(" ", keys));
                Add(card);
                wallet.SetRecovery(string.Join(string.Empty, keys));
                return card.Id;
            }
        }

        private static string NewResetKey()
        {
            const string alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var bytes = WalletCrypto.Random(8);
            return new string(bytes.Select(b => alphabet[b % alphabet.Length]).ToArray());
        }

        public ShowHide? HiddenFields { get { return (ShowHide?)Model.CardsHiddenFields; } set { Model.CardsHiddenFields = (int?)value; } }
        public ShowHide? Border { get { return (ShowHide?)Model.CardsBorder; } set { Model.CardsBorder = (int?)value; } }
        public ShowHide? Icon { get { return (ShowHide?)Model.CardsIcon; } set { Model.CardsIcon = (int?)value; } }
        public ShowHide? Gradient { get { return (ShowHide?)Model.CardsGradient; } set { Model.CardsGradient = (int?)value; } }

        /// <summary>Wallet-wide view; null = each card's own.</summary>
        public ViewKind? ViewKind { get { return (ViewKind?)Model.CardsViewKind; } set { Model.CardsViewKind = (int?)value; } }

        /// <summary>Wallet-wide corner shape; null = each card's own.</summary>
        public CornerShape? CornerShape { get { return (CornerShape?)Model.CardsCorner; } set { Model.CardsCorner = (int?)value; } }

        /// <summary>Wallet-wide "remember the hidden field state"; null = each card's own.</summary>
        public bool? IsHiddenFieldsStateRemembered { get { return Model.CardsRememberHidden; } set { Model.CardsRememberHidden = value; } }
    }
}
