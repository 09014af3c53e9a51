/*
 * The category tree of a wallet: children of a category (0 = the top level), lookup by name over
 * the whole wallet, adding (with a new id, or with a given id for the converter), updating, and
 * removing a category with everything under it and every shortcut to a removed card. Cards and
 * categories share one id counter, so an id names one thing only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>The categories of a wallet.</summary>
    public class Categories
    {
        private readonly Wallet wallet;

        internal Categories(Wallet wallet)
        {
            this.wallet = wallet;
        }

        /// <summary>The wallet the categories belong to.</summary>
        public WalletBase Owner
        {
            get { return wallet; }
        }

        private WalletModel Model
        {
            get { return wallet.Model; }
        }

        /// <summary>The categories directly under a category (0 = top level), by name.</summary>
        public IdList GetChildCategoryIds(long parentId)
        {
            return new IdList(Model.Categories.Values.Where(c => c.ParentId == parentId)
                    .OrderBy(c => c.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).ThenBy(c => c.Id)
                    .Select(c => c.Id).ToList());
        }

        /// <summary>True when the category exists.</summary>
        public bool Contains(long id)
        {
            return Model.Categories.ContainsKey(id);
        }

        /// <summary>The category with that name (ignoring case) anywhere in the wallet; 0 when there is none.</summary>
        public long IdFromName(string name)
        {
            var c = Model.Categories.Values.Where(r => string.Equals(r.Name, name, StringComparison.CurrentCultureIgnoreCase))
                    .OrderBy(r => r.Id).FirstOrDefault();
            return c?.Id ?? 0;
        }

        /// <summary>Adds a category under a new id, written into the object.</summary>
        public void Add(Category category)
        {
            if (category == null)
                throw new ArgumentNullException(nameof(category));
            Check(category.record, 0);
            var m = Model;
            category.record.Id = m.TakeId();
            m.Categories[category.record.Id] = category.record.Clone();
            category.owner = this;
        }

        /// <summary>Adds a category under a given id; nothing checked.</summary>
        public void RawAdd(Category category, long id)
        {
            var m = Model;
            category.record.Id = id;
            m.Categories[id] = category.record.Clone();
            m.ReserveId(id);
            category.owner = this;
        }

        /// <summary>Writes a changed category back.</summary>
        public void Update(Category category)
        {
            if (category == null)
                throw new ArgumentNullException(nameof(category));
            if (!Contains(category.Id))
                throw new KeyNotFoundException("There is no category with id " + category.Id + ".");
            Check(category.record, category.Id);
            Model.Categories[category.Id] = category.record.Clone();
            category.owner = this;
        }

        /// <summary>Name length and parent: the parent must exist and not lie under the category itself.</summary>
        private void Check(CategoryRecord c, long selfId)
        {
            if (c.Name != null && c.Name.Length > Category.MaxNameLength)
                throw new CategoryNameTooLongArgumentException();
            if (string.IsNullOrEmpty(c.Name))
                throw new DBWalletException("A category needs a name.");
            var all = Model.Categories;
            int steps = 0;
            for (long p = c.ParentId; p != 0; p = all[p].ParentId)
                if (!all.ContainsKey(p) || p == selfId || ++steps > all.Count)
                    throw new DBWalletException("The parent category is not valid.");
        }

        /// <summary>Removes a category, its subcategories and their cards, and the shortcuts to those cards; returns every removed id.</summary>
        public IdList Remove(long id)
        {
            var m = Model;
            var removed = new List<long>();
            if (!m.Categories.ContainsKey(id))
                return new IdList(removed);
            var cats = new List<long> { id };
            for (int i = 0; i < cats.Count; i++)
                cats.AddRange(m.Categories.Values.Where(c => c.ParentId == cats[i]).Select(c => c.Id));
            var cardIds = m.Cards.Values.Where(c => cats.Contains(c.CategoryId)).Select(c => c.Id).ToList();
            var shortcuts = m.Cards.Values.Where(c => c.Type == (int)CardKind.Shortcut && cardIds.Contains(c.ShortcutSource)
                    && !cardIds.Contains(c.Id)).Select(c => c.Id).ToList();
            foreach (long c in cardIds.Concat(shortcuts))
                m.Cards.Remove(c);
            foreach (long c in cats)
                m.Categories.Remove(c);
            removed.AddRange(cats);
            removed.AddRange(cardIds);
            removed.AddRange(shortcuts);
            return new IdList(removed);
        }
    }
}
