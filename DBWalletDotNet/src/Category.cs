/*
 * A category as a snapshot: new Category(wallet, id) copies the stored category, the setters change
 * the copy, and wallet.Categories.Update writes it back; new Category() makes one to add. A
 * category has a name, a parent (0 = top level), an icon, and the card kind and template that new
 * cards in it start from.
 */
using System;
using System.Collections.Generic;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>A category of a wallet, or a new category not yet added.</summary>
    public class Category : IDisposable
    {
        /// <summary>Longest category name, in characters.</summary>
        internal const int MaxNameLength = 255;

        internal CategoryRecord record;
        internal Categories owner;

        /// <summary>A new category at the top level.</summary>
        public Category()
        {
            record = new CategoryRecord();
        }

        /// <summary>A copy of a stored category; KeyNotFoundException when the id is not in the wallet.</summary>
        public Category(Wallet wallet, long id)
        {
            if (wallet == null)
                throw new ArgumentNullException(nameof(wallet));
            if (!wallet.Model.Categories.TryGetValue(id, out var stored))
                throw new KeyNotFoundException("There is no category with id " + id + ".");
            record = stored.Clone();
            owner = wallet.Categories;
        }

        /// <summary>Nothing to release; here for the callers' using blocks.</summary>
        public void Dispose()
        {
        }

        /// <summary>Id of the category; 0 until it is added.</summary>
        public long Id
        {
            get { return record.Id; }
        }

        /// <summary>Name; CategoryNameTooLongArgumentException when longer than allowed.</summary>
        public string Name
        {
            get
            {
                if (record.Name != null && record.Name.Length > MaxNameLength)
                    throw new CategoryNameTooLongArgumentException();
                return record.Name;
            }
            set
            {
                if (value != null && value.Length > MaxNameLength)
                    throw new CategoryNameTooLongArgumentException();
                record.Name = value;
            }
        }

        /// <summary>Parent category; 0 = top level.</summary>
        public long ParentId
        {
            get { return record.ParentId; }
            set { record.ParentId = value; }
        }

        /// <summary>Kind of new cards in the category; -1 = none.</summary>
        public CardKind DefaultCardKind
        {
            get { return (CardKind)record.DefaultCardType; }
            set { record.DefaultCardType = (int)value; }
        }

        /// <summary>Template of new cards in the category; when unset, the name of the default kind's template.</summary>
        public string DefaultCardTemplate
        {
            get
            {
                if (record.DefaultTemplate != null)
                    return record.DefaultTemplate;
                return record.DefaultCardType < 0 ? null : Card.GetDescriptionForCardKind(DefaultCardKind);
            }
            set { record.DefaultTemplate = value; }
        }

        /// <summary>The stored template name as it is.</summary>
        public string RawDefaultCardTemplate
        {
            get { return record.DefaultTemplate; }
            set { record.DefaultTemplate = value; }
        }

        /// <summary>The standard icon; setting it clears the custom icon.</summary>
        public StandardIcon StandardIcon
        {
            get { return (StandardIcon)record.Icon; }
            set
            {
                record.Icon = (int)value;
                record.CustomIcon = null;
            }
        }

        /// <summary>Custom icon file name or emoji.</summary>
        public string CustomIcon
        {
            get { return record.CustomIcon; }
            set { record.CustomIcon = value; }
        }

        /// <summary>Standard or custom icon.</summary>
        public IconKind IconKind
        {
            get { return string.IsNullOrEmpty(record.CustomIcon) ? IconKind.StandardIcon : IconKind.CustomIcon; }
        }

        /// <summary>The categories of the wallet the category belongs to; null before it is added.</summary>
        public Categories Owner
        {
            get { return owner; }
        }

        /// <summary>Kind of new cards in a new category of the given kind.</summary>
        public static CardKind GetDefaultCardKindForCategoryKind(CategoryKind kind)
        {
            return CardKind.Notes;
        }

        /// <summary>Icon of a new category of the given kind.</summary>
        public static StandardIcon GetStandardIconCardKindForCategoryKind(CategoryKind kind)
        {
            return StandardIcon.Folder;
        }
    }
}
