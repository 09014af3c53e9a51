/*
 * These are the main window's card commands: creating shortcuts, the template wallet and
 * templates, editing, deleting, copying, cutting and pasting cards, exporting a wallet to text,
 * automatic backups and the single-instance mutexes. Most commands read the selection through
 * GetSelectedItemInfo or GetSelectedItemId, change the shared wallet and call wallet.Commit. They
 * then update the display: cardTree2 for ordinary wallets, or the list B7Ouck9uy1 when
 * Templates.IsTemplateWallet reports that the open wallet is the template wallet. A shortcut card
 * stands for its source card, so several commands first switch to ShortcutSourceCardId.
 */
using App.Storage;
using DBWalletDotNet;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.SuperGrid.Style;
using DevComponents.Editors;
using DevComponents.WinForms.Drawing;
using eWallet.Properties;
using CalterioDotNetLibrary;
using ListViewHelpers;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using TreeExtensions;
using static CalterioDotNetLibrary.OneApplicationInstance;

namespace eWallet
{
    public partial class MainForm : RibbonForm, IMessageFilter
    {
        /// <summary>
        /// This runs when another launch asks this instance to come forward, and that request may
        /// arrive on another thread. The method re-invokes itself on the UI thread, so the form and
        /// its open windows are only touched there.
        /// </summary>
        private void BringToFrontHandler(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(BringToFrontHandler), new object[] { sender, e });
                return;
            }

            OneApplicationInstance.BringFormToFront(this);

            // A Dropbox authorize address goes to the sign-in that waits for it.
            string argument = (e as BringToForegroundEventArgs)?.Argument;
            // Only an event that carries an argument forwards something. A plain request just
            // raises the window.
            if (argument != null)
            {
                // ToArray takes a snapshot of Application.OpenForms so the loop does not walk the
                // live collection while TakeRedirect runs. Every open DropboxLoginForm receives
                // the same argument.
                foreach (DropboxLoginForm login in Application.OpenForms.OfType<DropboxLoginForm>().ToArray())
                {
                    login.TakeRedirect(argument);
                }
            }
        }

        #region Create Shortcut

        /// <summary>
        /// Adds a shortcut to the selected card in that card's category and shows it in the tree.
        /// Nothing happens when no wallet is open, no card is selected, or the card has no usable
        /// category.
        /// </summary>
        private void CreateShortcut()
        {
            if (wallet == null || !wallet.IsOpen)
            {
                return;
            }

            WalletItemInfo item = GetSelectedItemInfo();
            if (item == null || !item.IsCard)
            {
                return;
            }

            Card card = new Card(wallet, item.Id);
            // A shortcut to a shortcut is never made; the new shortcut points at the source card.
            // A shortcut whose source card is no longer in the wallet is ignored.
            if (card.IsShortcut)
            {
                if (!wallet.Cards.Contains(card.ShortcutSourceCardId))
                {
                    return;
                }
                card = new Card(wallet, card.ShortcutSourceCardId);
            }

            long cat_id = card.CategoryId;
            // A category id of 0 or below means there is no category to put the shortcut in, so
            // nothing is added.
            if (cat_id <= 0)
            {
                return;
            }

            // Picks the first free name in the category. For card "Bank" it tries "Bank - " plus
            // the Shortcut text, then the same with " (2)", then " (3)", and so on, while
            // IdFromName returns a nonzero id for an existing card.
            string new_card_name = card.Name + " - " + Resources.Shortcut;
            bool unique_name = false;
            // Numbering starts at 2 because the unnumbered name counts as the first.
            int i = 2;
            while (!unique_name)
            {
                if (wallet.Cards.IdFromName(cat_id, new_card_name) == 0)
                {
                    unique_name = true;
                }
                else
                {
                    new_card_name = card.Name + " - " + Resources.Shortcut + " (" + i.ToString(CultureInfo.CurrentCulture) + ")";
                    i++;
                }
            }

            Card new_card = new Card(true);
            // All fields are set before Cards.Add. Each out-of-space exception from adding or
            // committing shows its own message and returns, so the tree is left unchanged.
            try
            {
                new_card.Name = new_card_name;
                new_card.ShortcutSourceCardId = card.Id;
                new_card.Kind = CardKind.Shortcut;
                new_card.CategoryId = cat_id;
                wallet.Cards.Add(new_card);
                wallet.Commit();
            }
            catch (CardOutOfSpaceException)
            {
                MessageBoxEx.Show(Resources.CardOutOfSpace, Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (CardsSectionOutOfSpaceException)
            {
                MessageBoxEx.Show(Resources.CardDataOutOfSpaceWhileAdding, Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (WalletOutOfSpaceException)
            {
                MessageBoxEx.Show(Resources.WalletOutOfSpace, Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // This point is reached only when the add and the commit did not throw.
            AddCardToTree(new_card, true);
        }

        #endregion

        #region Template Wallets

        /// <summary>
        /// Creates or checks the template wallet through Templates, then opens it. PromptPassword
        /// and ConfirmRecreateTemplate are passed as the callbacks Templates uses to ask for a
        /// password or for leave to replace the template file.
        /// </summary>
        private void CreateTemplateWallet()
        {
            using (Templates t = new Templates(AppFolders.GetTemplateWalletPath(true), new ProvidePassword(PromptPassword), new DeleteTemplate(ConfirmRecreateTemplate)))
            {
                t.Create();
            }

            // Templates.Path is a static member, read after the using block has disposed t.
            OpenWallet(Templates.Path, false, false);
        }

        /// <summary>
        /// The password callback for Templates asks for the password of the open wallet, showing
        /// categoryName and cardName in the prompt. It returns null when the user cancels or when
        /// the wallet has no password.
        /// </summary>
        private string PromptPassword(string categoryName, string cardName, int flags)
        {
            if (!wallet.IsNoPassword)
            {
                using (EnterPasswordForm form = new EnterPasswordForm(wallet, categoryName, false, string.Empty, cardName))
                {
                    if (form.ShowDialog() == DialogResult.Cancel)
                    {
                        return null;
                    }

                    return form.Password;
                }
            }

            return null;
        }

        /// <summary>
        /// Answers the Templates question of whether to replace the template wallet. The message
        /// names the reason: invalid, newer version or empty. Any other reason keeps the
        /// invalid-file wording set before the switch. Returns true only for Yes.
        /// </summary>
        private bool ConfirmRecreateTemplate(DeleteTemplateReason reason)
        {
            string message = string.Format(CultureInfo.CurrentCulture, Resources.RecreateTemplateWallet, Resources.TemplateWalletIsInvalid);
            switch (reason)
            {
                case DeleteTemplateReason.InvalidFile:
                    message = string.Format(CultureInfo.CurrentCulture, Resources.RecreateTemplateWallet, Resources.TemplateWalletIsInvalid);
                    break;

                case DeleteTemplateReason.FutureVersion:
                    message = string.Format(CultureInfo.CurrentCulture, Resources.RecreateTemplateWallet, Resources.TemplateWalletIsNewer);
                    break;

                case DeleteTemplateReason.Empty:
                    message = string.Format(CultureInfo.CurrentCulture, Resources.RecreateTemplateWallet, Resources.TemplateWalletIsEmpty);
                    break;

                default:
                    break;
            }

            if (MessageBoxEx.Show(message, Resources.RecreateTemplateWalletCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the selected card, or a shortcut's source card, as a named template. Free-form
        /// cards are refused with a message. Cancelling the name dialog, not giving a password, or
        /// finding a newer-version template wallet each end the command without a message.
        /// </summary>
        private void SaveAsTemplate()
        {
            WalletItemInfo item = GetSelectedItemInfo();
            if (item == null || !item.IsCard)
            {
                return;
            }

            Card card = new Card(wallet, item.Id);
            if (card.IsShortcut)
            {
                if (!wallet.Cards.Contains(card.ShortcutSourceCardId))
                {
                    return;
                }
                card = new Card(wallet, card.ShortcutSourceCardId);
            }

            if (card.Kind == CardKind.FreeForm)
            {
                MessageBoxEx.Show(Resources.SaveFreeFormTemplateError, Resources.SaveFreeFormTemplateErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (Templates t = new Templates(AppFolders.GetTemplateWalletPath(true), new ProvidePassword(PromptPassword), new DeleteTemplate(ConfirmRecreateTemplate)))
            {
                string name = String.Empty;
                using (EnterTemplateNameDialog dlg = new EnterTemplateNameDialog(t))
                {
                    if (dlg.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }

                    // The name is read while the dialog still exists, before its using block
                    // disposes it.
                    name = dlg.TemplateName;
                }

                try
                {
                    t.Add(card, name);
                }
                catch (TemplatePasswordNotProvidedException)
                {
                    return;
                }
                catch (WalletFutureVersionException)
                {
                    return;
                }
            }
        }

        #endregion

        #region Card Context Menu Event Handlers

        /// <summary>
        /// Inert cards and shortcuts each get their own edit display mode. Other kinds are edited
        /// by raising a click on AdvancedTab, as if the user had pressed it.
        /// </summary>
        public void editCard()
        {
            WalletItemInfo item = GetSelectedItemInfo();
            if (item == null || !item.IsCard)
            {
                return;
            }
            long cardId = item.Id;

            // Kind is nullable, and a card whose kind has no value is not edited.
            CardKind? nullableCheckKind = new Card(wallet, cardId).Kind;
            if (!nullableCheckKind.HasValue)
            {
                return;
            }

            if (nullableCheckKind.Value == CardKind.Inert)
            {
                SelectRibbonTabForDisplayMode(StartupPage.CardAction.EditInert);
                return;
            }

            if (nullableCheckKind.Value == CardKind.Shortcut)
            {
                SelectRibbonTabForDisplayMode(StartupPage.CardAction.EditShortcut);
            }
            else
            {
                ((BaseItem)AdvancedTab).RaiseClick();
            }
        }

        /// <summary>
        /// Behaves like editCard, but editNotesRequested is set first.
        /// </summary>
        public void editCardNotes()
        {
            editNotesRequested = true;
            editCard();
        }

        #endregion

        #region Card Context Menu

        #region Remove Card From Wallet

        /// <summary>
        /// Deletes the selected card after confirmation, with a separate warning for an emergency
        /// reset card. Read-only wallets and an id of 0 end the command before anything is shown.
        /// </summary>
        private void DeleteCard()
        {
            if (wallet.IsReadOnly)
            {
                return;
            }

            long id = GetSelectedItemId();
            if (id == 0)
            {
                return;
            }

            string cardName = string.Empty;
            bool isEmergencyResetCard = false;
            // The name and flag are read inside the using block, so the Card is disposed before
            // the confirmation dialog is shown.
            using (Card card = new Card(wallet, id))
            {
                cardName = card.Name;
                isEmergencyResetCard = card.IsEmergencyResetCard;
            }

            string confirmMessage = string.Format(CultureInfo.CurrentCulture, Resources.ConfirmCardDelete, cardName);
            if (isEmergencyResetCard)
            {
                confirmMessage = string.Format(CultureInfo.CurrentCulture, Resources.ConfirmEPRCardDelete, cardName);
            }
            if (MessageBoxEx.Show(confirmMessage, Resources.ConfirmDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // The template wallet is shown in B7Ouck9uy1, whose keys are ids in the invariant
            // culture. Ordinary wallets use cardTree2, whose nodes are found by ids formatted in
            // the current culture.
            bool isTemplateWallet = Templates.IsTemplateWallet(wallet.Path);

            if (!isTemplateWallet)
            {
                // In an ordinary wallet, the tree nodes of every shortcut that points at this card
                // are removed as well.
                foreach (long id_shortcut in wallet.Cards.GetAllShortcutsWithSourceCardId(id))
                {
                    Node node_shortcut = cardTree2.FindNodeByName(id_shortcut.ToString(CultureInfo.CurrentCulture));
                    if (node_shortcut != null)
                    {
                        node_shortcut.Remove();
                    }
                }
            }

            if (!isTemplateWallet)
            {
                // The selected node is the card being deleted, and removing it selects a
                // neighbour.
                TreeNodeExtensions.RemoveAndSelectNeighbor(cardTree2.SelectedNode);
            }
            else
            {
                ListViewItemExtensions.RemoveItemAndSelectNext(B7Ouck9uy1.Items[id.ToString(CultureInfo.InvariantCulture)]);
            }

            // The display is changed first, then the card is removed and committed. RunSearch and
            // PopulateCardTree(true) afterwards refresh the search results and the tree from the
            // wallet.
            wallet.Cards.Remove(id, true);
            wallet.Commit();

            RunSearch();

            PopulateCardTree(true);
        }

        /// <summary>
        /// Deletes a card by id without asking and without a read-only check. Unlike DeleteCard it
        /// finds the card's node by name, so it works whether or not that card is selected.
        /// </summary>
        private void DeleteCardById(long cardId)
        {
            string cardName = string.Empty;
            using (Card card = new Card(wallet, cardId))
            {
                cardName = card.Name;
            }

            bool isTemplateWallet = Templates.IsTemplateWallet(wallet.Path);

            if (!isTemplateWallet)
            {
                foreach (long id_shortcut in wallet.Cards.GetAllShortcutsWithSourceCardId(cardId))
                {
                    Node node_shortcut = cardTree2.FindNodeByName(id_shortcut.ToString(CultureInfo.CurrentCulture));
                    if (node_shortcut != null)
                    {
                        node_shortcut.Remove();
                    }
                }
            }

            if (!isTemplateWallet)
            {
                Node node = cardTree2.FindNodeByName(cardId.ToString(CultureInfo.CurrentCulture));
                if (node != null)
                {
                    // Only a node that is selected needs a neighbour selected after removal. Any
                    // other node is simply removed.
                    if (cardTree2.SelectedNode == node)
                    {
                        TreeNodeExtensions.RemoveAndSelectNeighbor(node);
                    }
                    else
                    {
                        node.Remove();
                    }
                }
            }
            else
            {
                ListViewItemExtensions.RemoveItemAndSelectNext(B7Ouck9uy1.Items[cardId.ToString(CultureInfo.InvariantCulture)]);
            }
            wallet.Cards.Remove(cardId, true);
            wallet.Commit();

            RunSearch();

            PopulateCardTree(true);
        }

        #endregion

        #region Remove Category From Wallet

        /// <summary>
        /// Deletes the selected category after confirmation, then removes the tree nodes for every
        /// id that Categories.Remove returns.
        /// </summary>
        private void DeleteCategory()
        {
            if (wallet.IsReadOnly)
            {
                return;
            }

            // Only an explicit No cancels; the dialog offers Yes and No.
            if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.ConfirmCategoryDelete, cardTree2.SelectedNode.Text), Resources.ConfirmDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // A node whose Tag is not a WalletItemInfo ends the command after the confirmation,
            // and the wallet is not changed.
            WalletItemInfo info = (WalletItemInfo)cardTree2.SelectedNode.Tag;
            if (info == null)
            {
                return;
            }

            ReadOnlyCollection<long> removed = wallet.Categories.Remove(info.Id);
            wallet.Commit();

            // The category's own node goes first and a neighbour is selected. Nodes for the
            // returned ids are then looked up and removed where they still exist.
            TreeNodeExtensions.RemoveAndSelectNeighbor(cardTree2.SelectedNode);

            foreach (long id in removed)
            {
                Node node = cardTree2.FindNodeByName(id.ToString());
                if (node != null)
                {
                    node.Remove();
                }
            }
        }

        #endregion

        #region Remove Shortcut From Wallet

        /// <summary>
        /// Deletes only the selected shortcut card; its source card stays in the wallet.
        /// </summary>
        private void DeleteShortcut()
        {
            if (MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Resources.ConfirmShortcutDelete, cardTree2.SelectedNode.Text), Resources.ConfirmDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            WalletItemInfo info = (WalletItemInfo)cardTree2.SelectedNode.Tag;
            if (info == null)
            {
                return;
            }
            wallet.Cards.Remove(info.Id, true);
            wallet.Commit();

            TreeNodeExtensions.RemoveAndSelectNeighbor(cardTree2.SelectedNode);
        }

        #endregion

        #endregion

        #region Copy & Cut

        /// <summary>
        /// Copies the selected card to the clipboard. A clipboard that cannot be opened is ignored,
        /// so the command then does nothing.
        /// </summary>
        private void CopyCard()
        {
            try
            {
                long cardId = GetSelectedItemId();
                if (cardId == 0)
                {
                    return;
                }

                using (Card card = new Card(wallet, cardId))
                {
                    card.CopyToClipboard();
                }
            }
            catch (OpenClipboardFailedException)
            {
                // don't care
            }
        }

        /// <summary>
        /// Cut copies the card and then removes it, passing false as the second argument of
        /// Cards.Remove where the delete commands pass true.
        /// </summary>
        private void CutCard()
        {
            try
            {
                long cardId = GetSelectedItemId();
                if (cardId == 0)
                {
                    return;
                }

                // cut the items to the clipboard. This makes a copy and then removes the
                // card node and the card from the wallet.
                using (Card card = new Card(wallet, cardId))
                {
                    if (card != null)
                    {
                        // If the clipboard cannot be opened, the exception jumps to the catch
                        // before the removal, so the card stays in the wallet and on screen.
                        card.CopyToClipboard();
                    }
                }
                wallet.Cards.Remove(cardId, false);
                wallet.Commit();

                // Which view loses the item depends on whether the open wallet is the template
                // wallet.
                if (Templates.IsTemplateWallet(wallet.Path))
                {
                    ListViewItemExtensions.RemoveItemAndSelectNext(B7Ouck9uy1.Items[cardId.ToString(CultureInfo.InvariantCulture)]);
                }
                else
                {
                    TreeNodeExtensions.RemoveAndSelectNeighbor(cardTree2.SelectedNode);
                }

                RunSearch();
            }
            catch (OpenClipboardFailedException)
            {
                // don't care
            }
        }

        #endregion

        #region Paste

        /// <summary>
        /// Pastes the clipboard card into a category. In an ordinary wallet this is the selected
        /// category or the category of the selected card. In the template wallet it is the root
        /// category from GetRootCategoryId.
        /// </summary>
        private void PasteCard()
        {
            if (wallet.IsReadOnly)
            {
                // not enough permissions to operate on the active wallet
                return;
            }

            // Nothing on the clipboard in a form the wallet library recognises means there is
            // nothing to paste.
            if (DBWalletDotNet.Clipboard.Contains() == DBWalletDotNet.Clipboard.ContainsKind.None)
            {
                return;
            }

            bool pasteToTemplate = Templates.IsTemplateWallet(wallet.Path);

            long catId;
            if (!pasteToTemplate)
            {
                WalletItemInfo info = GetSelectedItemInfo();
                if (info == null)
                {
                    return;
                }

                long cardCatId;
                if (info.IsCategory)
                {
                    cardCatId = info.Id;
                }
                else
                {
                    cardCatId = new Card(wallet, info.Id).CategoryId;
                }

                // A category id of 0 or less means there is no category to paste into.
                if (cardCatId <= 0)
                {
                    return;
                }

                catId = cardCatId;
            }
            else
            {
                catId = GetRootCategoryId();
                if (catId <= 0)
                {
                    return;
                }
            }

            // cardId stays 0 when the clipboard cannot be opened. That exception is swallowed, and
            // the check below then ends the command without touching the display.
            long cardId = 0;
            try
            {
                //getting the id for the new card
                cardId = wallet.Cards.AddFromClipboard(catId);
                wallet.Commit();
            }
            catch (CardOutOfSpaceException)
            {
                MessageBoxEx.Show(Resources.CardOutOfSpace, Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (CardsSectionOutOfSpaceException)
            {
                MessageBoxEx.Show(Resources.CardDataOutOfSpaceWhileAdding, Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (WalletOutOfSpaceException)
            {
                MessageBoxEx.Show(Resources.WalletOutOfSpace, Resources.CardNotAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (OpenClipboardFailedException)
            {
                // don't care
            }
            if (cardId == 0)
            {
                return;
            }

            // The new card is shown in the tree, or in the list when the template wallet is open.
            using (Card card = new Card(wallet, cardId))
            {
                if (!pasteToTemplate)
                {
                    AddCardToTree(card, false);
                }
                else
                {
                    AddCardToListView(card, false);
                }
            }
        }

        #endregion

        #region Export text file

        /// <summary>
        /// Exports the current wallet to a text file.
        /// </summary>
        private void ExportWallet()
        {
            if (wallet == null || !wallet.IsOpen)
            {
                return;
            }
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = Resources.ExportFileTitle;
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog.FileName = string.Format(Resources.ExportDefaultFileName, Path.GetFileNameWithoutExtension(walletFilePath));
                saveFileDialog.Filter = Resources.ExportFileFilter;
                // Cancelling the dialog ends the export with no file written.
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                File.Copy(walletFilePath, saveFileDialog.FileName, true);
                StreamWriter f = File.CreateText(saveFileDialog.FileName);
                // Category id 0 starts the walk at the root and covers every category below it.
                ExportCategoryTree(f, 0);
                f.Close();
            }
        }

        /// <summary>
        /// Writes one category and its cards, then recurses into the child categories. Id 0 is the
        /// root: it writes nothing itself and resets exportAborted, the flag that stops the whole
        /// walk once the user declines to continue after a failed field.
        /// </summary>
        private void ExportCategoryTree(StreamWriter file, long categoryId)
        {
            // root
            if (categoryId == 0)
            {
                exportAborted = false;
            }
            else
            {
                // An id that is no longer a category is skipped, and so are its children.
                if (!wallet.Categories.Contains(categoryId))
                {
                    return;
                }
                Category category = new Category(wallet, categoryId);

                file.WriteLine(Resources.ExportCategory + category.Name);
                file.WriteLine();
                long[] cardIds = wallet.Cards.GetAllCardsInCategory(categoryId);
                // Each card other than a shortcut is written as its name, its face fields, its
                // details fields, its notes if any, and then a blank line.
                foreach (long cardId in cardIds)
                {
                    Card card = new Card(wallet, cardId);
                    if (card.IsShortcut)
                    {
                        continue;
                    }

                    file.WriteLine(Resources.ExportCard + card.Name);

                    int[] fields = card.AllFaceFields;
                    foreach (int id in fields)
                    {
                        // A field that throws shows a task dialog with the error, the category,
                        // the card and the field label. Yes skips the field and goes on. No, the
                        // default button, sets exportAborted and returns.
                        try
                        {
                            WriteFieldLine(file, cardId, id);
                        }
                        catch (Exception ex)
                        {
                            string label = card.GetFieldLabel(id);
                            string message = "<p>" + ex.Message
                                + "</p><p>" + "Category: "
                                + category.Name + "<br />" + "Card: "
                                + card.Name + "<br />" + "Face Field: "
                                + label + "<br />" + "</p><p><b>"
                                + "Continue?" + "</b></p>";

                            eTaskDialogResult result =
                                TaskDialog.Show(new TaskDialogInfo(string.Empty,
                                    eTaskDialogIcon.Exclamation,
                                    "Exporting - Skipping Field",
                                    message,
                                    eTaskDialogButton.Yes | eTaskDialogButton.No,
                                    eTaskDialogButton.No));
                            // This return leaves only the current category; the flag stops the
                            // callers' loops.
                            if (result == eTaskDialogResult.No)
                            {
                                exportAborted = true;
                                return;
                            }
                        }
                    }

                    int[] details = card.AllDetailsFields;
                    foreach (int id in details)
                    {
                        try
                        {
                            WriteFieldLine(file, cardId, id);
                        }
                        catch (Exception ex)
                        {
                            string label = card.GetFieldLabel(id);
                            string message = "<p>" + ex.Message
                                + "</p><p>" + "Category: "
                                + category.Name + "<br />" + "Card: "
                                + card.Name + "<br />" + "Details Field: "
                                + label + "<br />" + "</p><p><b>"
                                + "Continue?" + "</b></p>";
                            eTaskDialogResult result = TaskDialog.Show(new TaskDialogInfo(string.Empty,
                                eTaskDialogIcon.Exclamation,
                                "Exporting - Skipping Field",
                                message,
                                eTaskDialogButton.Yes | eTaskDialogButton.No,
                                eTaskDialogButton.No));
                            if (result == eTaskDialogResult.No)
                            {
                                exportAborted = true;
                                return;
                            }
                        }
                    }

                    // Notes get a heading and a blank line, and a failure there is handled like a
                    // failed field.
                    if (!String.IsNullOrEmpty(card.Notes))
                    {
                        try
                        {
                            file.WriteLine(Resources.ExportCardNotes);
                            file.WriteLine();
                            file.WriteLine(card.Notes);
                        }
                        catch (Exception ex)
                        {
                            string message = "<p>" + ex.Message
                                    + "</p><p>" + "Category: "
                                    + category.Name + "<br />" + "Card: "
                                    + card.Name + "<br />" + "Notes Field"
                                    + "<br />" + "</p><p><b>"
                                    + "Continue?" + "</b></p>";
                            eTaskDialogResult result = TaskDialog.Show(new TaskDialogInfo(string.Empty,
                            eTaskDialogIcon.Exclamation,
                            "Exporting - Skipping Field",
                            message,
                            eTaskDialogButton.Yes | eTaskDialogButton.No,
                            eTaskDialogButton.No));
                            if (result == eTaskDialogResult.No)
                            {
                                exportAborted = true;
                                return;
                            }
                        }
                    }
                    file.WriteLine();
                }
            }

            // child categories
            foreach (long id in wallet.Categories.GetChildCategoryIds(categoryId))
            {
                // exportAborted is checked before each child, because a deeper call may have set
                // it.
                if (exportAborted == true)
                {
                    break;
                }
                ExportCategoryTree(file, id);
            }
        }

        // outputs the field data
        private void WriteFieldLine(StreamWriter file, long cardId, int id)
        {
            // WriteFieldLine opens the card again by id and writes the label, a space and the
            // value. Empty values are left out, and date fields are written as a short date in the
            // current culture.
            Card tempCard = new Card(wallet, cardId);
            string fieldValue = tempCard.GetFieldValue(id);

            if (String.IsNullOrEmpty(fieldValue))
            {
                return;
            }

            if (!String.IsNullOrEmpty(fieldValue) && tempCard.GetFieldKind(id) == FieldKind.DateTime)
            {
                DateTime dt = Card.DateFromFieldValue(fieldValue);
                fieldValue = dt.ToShortDateString();
            }

            string line = tempCard.GetFieldLabel(id) + " ";
            line += fieldValue;
            file.WriteLine(line);
        }

        #endregion

        #region Shortcut Card Edits

        /// <summary>
        /// Show the edit fields for the source card of a shortcut.
        /// </summary>
        private void EditShortcutSource(long shortcutId)
        {
            // Selects the shortcut's source card in the tree, then picks the edit display mode
            // from that card's kind: inert, shortcut, or the ordinary edit mode.
            Card card = new Card(wallet, shortcutId);
            if (card == null)
            {
                return;
            }

            long cardId = card.ShortcutSourceCardId;
            // The source card is selected before its kind is read, so the chosen display mode
            // applies to the source card and not to the shortcut.
            SelectCardNode(cardId, eTreeAction.Code);

            // get the card's kind
            CardKind? nullableCheckKind = new Card(wallet, cardId).Kind;
            if (!nullableCheckKind.HasValue)
            {
                return;
            }

            if (nullableCheckKind.Value == CardKind.Inert)
            {
                SelectRibbonTabForDisplayMode(StartupPage.CardAction.EditInert);
                return;
            }

            if (nullableCheckKind.Value == CardKind.Shortcut)
            {
                SelectRibbonTabForDisplayMode(StartupPage.CardAction.EditShortcut);
                return;
            }

            SelectRibbonTabForDisplayMode(StartupPage.CardAction.Edit);
        }

        #endregion

        #region Validate Active Wallet

        /// <summary>
        /// Check if we are on the template wallet.
        /// </summary>
        /// <returns>True if the current wallet is the template wallet.</returns>
        private bool IsTemplateWalletOpen()
        {
            if (wallet == null || !wallet.IsOpen)
            {
                return false;
            }

            return Templates.IsTemplateWallet(wallet.Path);
        }

        #endregion

        #region Back Up

        /// <summary>
        /// Copies the wallet file to the user's app-data folder as a time-stamped .backup file and
        /// keeps at most AutoBackupNumCopies of them, deleting the oldest. Nothing happens when
        /// automatic backup is disabled, when App.Licensing.Program.IsCrashReported() is true, or
        /// when no file name is given.
        /// </summary>
        private void CreateAutomaticBackup(string fileName)
        {
            if (Settings.Default.DisableAutoBackup || App.Licensing.Program.IsCrashReported())
            {
                return;
            }
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            if (!File.Exists(fileName))
            {
                MessageBoxEx.Show(Resources.AutomaticBackFailedFileMissing,
                    Resources.AutomaticBackupFailedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // The name begins with the date as yyyyMMdd, then the time as HHmmss and the tenths of
            // a second, each followed by a hyphen. Because this fixed-width prefix uses a 24-hour
            // clock, sorting the names puts the copies of one wallet in the order they were made.
            string timestamp = System.DateTime.Now.ToString("yyyyMMdd-HHmmss-f-");
            string file = timestamp + Path.GetFileName(fileName) + ".backup";
            string path = AppFolders.EnsureUserAppDataFolder(true);
            string full_name = Path.Combine(path, file);

            bool success = false;
            try
            {
                File.Copy(fileName, full_name, true);
                // Clears a read-only attribute the copy may carry over from the wallet, since
                // File.Delete throws on read-only files and the clean-up below would then fail.
                File.SetAttributes(full_name, File.GetAttributes(full_name)
                  & ~FileAttributes.ReadOnly);
            }
            catch
            {
                success = true;
                MessageBoxEx.Show(String.Format(Resources.AutomaticBackupFailed, path),
                    Resources.AutomaticBackupFailedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            if (success == false)
            {
                // The filter matches only backups of this wallet's file name, for example
                // "*-a.wlt.backup" for a wallet file named a.wlt.
                string filter = "*-" + Path.GetFileName(fileName) + ".backup";
                IEnumerable<string> files = Directory.EnumerateFiles(path, filter);
                int num_deleted = 0;
                int file_count = files.Count();
                // With AutoBackupNumCopies set to 5 and 7 matching files, the sorted names are
                // walked from the oldest, and the loop stops after 7 − 5 = 2 deletions.
                if (file_count > Settings.Default.AutoBackupNumCopies)
                {
                    SortedSet<string> sortedFiles = new SortedSet<string>(files);
                    try
                    {
                        foreach (string sortedFile in sortedFiles)
                        {
                            File.Delete(sortedFile);
                            num_deleted++;
                            if (num_deleted >= file_count - Settings.Default.AutoBackupNumCopies)
                            {
                                break;
                            }
                        }
                    }
                    catch
                    {
                        // A failed delete stops the clean-up and shows the folder path; the new
                        // backup is kept.
                        MessageBoxEx.Show(String.Format(Resources.AutomaticBackupDelExtraCopies, path),
                            Resources.AutomaticBackupFailedCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        #endregion

        #region Single Instance Application

        /// <summary>
        /// Creates a mutex named eWalletAppMutex in the session namespace and another with the same
        /// name in the Global namespace, and neither is acquired here. The global one's security
        /// grants full control to the World SID, so processes running as other users may open it
        /// too.
        /// </summary>
        private void CreateMutexes()
        {
            appMutex = new Mutex(false, "eWalletAppMutex");
            SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            MutexSecurity mSec = new MutexSecurity();
            MutexAccessRule rule = new MutexAccessRule(sid, MutexRights.FullControl, AccessControlType.Allow);
            mSec.AddAccessRule(rule);
            globalMutex = new Mutex(false, "Global\\eWalletAppMutex", out bool mutexCreated, mSec);
        }

        #endregion
    }
}
