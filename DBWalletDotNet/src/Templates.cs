/*
 * The card templates. They live as cards in the template wallet, a wallet without password kept in
 * the user's application data folder, under one top-level category. Create makes it anew with
 * one template per standard card kind; NewCard copies a template into a new card for the user's
 * wallet; Add saves a card's layout (labels, field kinds, display settings, no values) as a new
 * template. When the template wallet is damaged, newer or empty, the DeleteTemplate callback
 * decides whether it is made anew; when it has a password, the ProvidePassword callback asks.
 * The folder given to the constructor is where the caller keeps its working files; the template
 * wallet is only read there, so it may be open in the main window at the same time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>The card templates kept in the template wallet.</summary>
    public class Templates : IDisposable
    {
        private const string CategoryName = "Templates";

        private readonly string folder;
        private readonly ProvidePassword askPassword;
        private readonly DeleteTemplate confirmRecreate;

        /// <summary>Templates for a caller with a working folder and the two callbacks.</summary>
        public Templates(string path, ProvidePassword askPassword, DeleteTemplate confirmRecreate)
        {
            folder = path;
            this.askPassword = askPassword;
            this.confirmRecreate = confirmRecreate;
        }

        /// <summary>Nothing is held open between calls.</summary>
        public void Dispose()
        {
        }

        /// <summary>Full path of the template wallet of this user.</summary>
        public static string Path
        {
            get
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                return System.IO.Path.Combine(appData, "DBWalletDotNet", "Templates.wlt");
            }
        }

        /// <summary>True when the path names the template wallet.</summary>
        public static bool IsTemplateWallet(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            try
            {
                return string.Equals(System.IO.Path.GetFullPath(path), System.IO.Path.GetFullPath(Path), StringComparison.OrdinalIgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Makes the template wallet anew with one template per standard card kind.</summary>
        public void Create()
        {
            string path = Path;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            if (File.Exists(path))
                File.Delete(path);
            WalletBase.Create(path, null, null);
            using (var w = new Wallet())
            {
                w.Open(path, false);
                var category = new Category { Name = CategoryName, StandardIcon = StandardIcon.Folder };
                w.Categories.Add(category);
                foreach (var kind in KindSchema.TemplateKinds())
                    using (var card = new Card())
                    {
                        card.Kind = kind;
                        card.Name = Card.GetDescriptionForCardKind(kind);
                        card.TemplateName = card.Name;
                        card.CategoryId = category.Id;
                        if (kind == CardKind.Email)
                            card.ViewKind = ViewKind.Always;
                        w.Cards.Add(card);
                    }
                w.Commit();
            }
        }

        /// <summary>Every template, by name.</summary>
        public ReadOnlyCollection<TemplateListItem> GetListItems()
        {
            using (var w = OpenTemplates(true))
            {
                return w.Cards.AllCards.Select(id => new Card(w, id))
                        .Where(c => !c.IsShortcut)
                        .Select(c => new TemplateListItem(c.Name, c.Id, c.Kind ?? CardKind.FreeForm, c.StandardIcon ?? StandardIcon.Card))
                        .OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase)
                        .ToList().AsReadOnly();
            }
        }

        /// <summary>A new card made from a template: its layout and settings, named after nothing yet.</summary>
        public Card NewCard(long id)
        {
            using (var w = OpenTemplates(true))
            using (var template = new Card(w, id))
            {
                var card = template.DetachedCopy();
                card.TemplateName = template.Name;
                card.CategoryId = 0;
                return card;
            }
        }

        /// <summary>Saves the layout of a card as a new template: labels, field kinds and settings, without values.</summary>
        public void Add(Card card, string name)
        {
            using (var w = OpenTemplates(false))
            using (var copy = card.DetachedCopy())
            {
                foreach (var f in copy.Payload.Fields)
                    f.Value = null;
                copy.Payload.ResetKeys = null;
                copy.Payload.SafeLocation = null;
                for (int s = 0; s < CardRecord.SlotCount; s++)
                    copy.DeleteAttachedFile((FileAttachmentSlot)s);
                copy.Name = name;
                copy.TemplateName = name;
                var top = w.Categories.GetChildCategoryIds(0);
                if (top.Count == 0)
                {
                    var category = new Category { Name = CategoryName };
                    w.Categories.Add(category);
                    copy.CategoryId = category.Id;
                }
                else
                    copy.CategoryId = top[0];
                w.Cards.Add(copy);
                w.Commit();
            }
        }

        /// <summary>True when a template of that name exists, ignoring case.</summary>
        public bool DoesNameExist(string name)
        {
            using (var w = OpenTemplates(true))
                return w.Cards.AllCards.Any(id => string.Equals(new Card(w, id).Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>Opens and unlocks the template wallet, making it anew where needed and allowed.</summary>
        private Wallet OpenTemplates(bool readOnly)
        {
            if (!File.Exists(Path))
                Create();
            var w = new Wallet();
            try
            {
                try
                {
                    w.Open(Path, readOnly);
                }
                catch (WalletCorruptException)
                {
                    Recreate(DeleteTemplateReason.InvalidFile, new NoCardsInTemplateWalletException());
                    w.Open(Path, readOnly);
                }
                catch (WalletPreviousVersionException)
                {
                    Recreate(DeleteTemplateReason.InvalidFile, new NoCardsInTemplateWalletException());
                    w.Open(Path, readOnly);
                }
                catch (WalletFutureVersionException ex)
                {
                    Recreate(DeleteTemplateReason.FutureVersion, ex);
                    w.Open(Path, readOnly);
                }
                if (w.Cards.AllCards.Count == 0)
                {
                    w.Close();
                    Recreate(DeleteTemplateReason.Empty, new NoCardsInTemplateWalletException());
                    w.Open(Path, readOnly);
                }
                int failed = 0;
                while (!w.IsUnlocked)
                {
                    string password = askPassword?.Invoke(w.Path, w.Hint, failed);
                    if (password == null)
                        throw new TemplatePasswordNotProvidedException();
                    if (!w.ProvidePassword(password))
                        failed++;
                }
                return w;
            }
            catch
            {
                w.Dispose();
                throw;
            }
        }

        private void Recreate(DeleteTemplateReason reason, Exception refused)
        {
            if (confirmRecreate == null || !confirmRecreate(reason))
                throw refused;
            Create();
        }
    }

    /// <summary>One template as listed for the user.</summary>
    public sealed class TemplateListItem
    {
        internal TemplateListItem(string name, long id, CardKind cardKind, StandardIcon standardIcon)
        {
            Name = name;
            Id = id;
            CardKind = cardKind;
            StandardIcon = standardIcon;
        }

        /// <summary>Name of the template.</summary>
        public string Name { get; }

        /// <summary>Id of the template card in the template wallet.</summary>
        public long Id { get; }

        /// <summary>Kind of the template card.</summary>
        public CardKind CardKind { get; }

        /// <summary>Icon of the template card.</summary>
        public StandardIcon StandardIcon { get; }
    }
}
