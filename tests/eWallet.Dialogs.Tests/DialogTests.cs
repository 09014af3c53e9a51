/*
 * Tests of the program's dialogs, driven through their controls as a user would (under Xvfb):
 * the two wallet wizards, new category and new card, the sync manager adding a folder location,
 * and removing duplicate cards. What a dialog hands back is then used as its caller in the main
 * window uses it. HOME points at a temporary folder (see eWallet.Dialogs.Tests.runsettings).
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

namespace eWallet.Dialogs.Tests
{
    public partial class DialogTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test, since xUnit builds a new instance of the class for every
        /// test; the "N" format gives 32 hex digits with no hyphens, which keeps the folder name
        /// short and plain.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dlgtests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The folder must exist before any test runs, because wizards, wallets, templates and sync
        /// shares are all written into it.
        /// </summary>
        public DialogTests()
        {
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// xUnit calls Dispose after each test; the recursive delete removes every wallet, share
        /// and copied file that the test left behind.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Searches nested containers as well as the form's direct children. Single throws when no
        /// control or more than one control has the name, so a renamed or duplicated control fails
        /// the test instead of being skipped.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Sets Text directly, so TextChanged handlers run as they would when typing, but no key
        /// events are raised.
        /// </summary>
        private static void Enter(Control form, string name, string text)
        {
            Find<Control>(form, name).Text = text;
        }

        /// <summary>
        /// The result of the click is read afterwards from the form's DialogResult, whether the
        /// button's own DialogResult or its click handler set it.
        /// </summary>
        private static void Click(Control form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        /// <summary>Fills in a wallet wizard and presses its OK button; returns the dialog result.</summary>
        private DialogResult FillWizard(NewWalletWizardForm wizard, string name, string password, string confirm)
        {
            // The wizard is shown first so that its controls are created and a child's Visible
            // reports its real state; the errorLabel check depends on that.
            wizard.Show();
            Enter(wizard, "textBoxName", name);
            Enter(wizard, "textBoxFolder", folder);
            Enter(wizard, "textBoxPassword", password);
            Enter(wizard, "textBoxConfirm", confirm);
            Enter(wizard, "textBoxHint", "the usual");
            // A wizard is reused for several attempts in the refusal test, so the result is
            // cleared before each click. Without this, an earlier value would stay in place and
            // hide whether this OK was refused.
            wizard.DialogResult = DialogResult.None;
            Click(wizard, "buttonOK");
            // OK means the wizard accepted its fields; None means it refused them and stays open.
            return wizard.DialogResult;
        }

        /// <summary>
        /// Every test wallet uses the password "pw" and no hint. The password must be accepted
        /// before the wallet can be used, and the caller disposes the wallet.
        /// </summary>
        private Wallet NewOpenWallet(string name)
        {
            string path = Path.Combine(folder, name + ".wlt");
            WalletBase.Create(path, "pw", null);
            Wallet wallet = new Wallet();
            wallet.Open(path, false);
            Assert.True(wallet.ProvidePassword("pw"));
            return wallet;
        }

        /// <summary>
        /// Commit runs before the Id is read, and the card dialogs take that id. CreditCard is the
        /// default kind that NewCardDialog is expected to offer.
        /// </summary>
        private static long AddCategory(Wallet wallet, string name)
        {
            Category category = new Category { Name = name, DefaultCardKind = CardKind.CreditCard };
            wallet.Categories.Add(category);
            wallet.Commit();
            return category.Id;
        }

        /// <summary>
        /// The test does with the wizard's answers what the caller does: it creates the wallet from
        /// WalletPath, Password and Hint. It then opens folder/First.wlt, which shows that the
        /// wizard added ".wlt" to the name "First".
        /// </summary>
        [Fact]
        public void WelcomeWizardGivesWhatCreatesTheFirstWallet()
        {
            using (WelcomeWizardForm wizard = new WelcomeWizardForm())
            {
                Assert.Equal(DialogResult.OK, FillWizard(wizard, "First", "secret", "secret"));
                Assert.True(wizard.AddFirstCard);
                // With neither open option chosen, the wizard creates a new wallet.
                Assert.False(wizard.UseCloudWallet || wizard.UseLocalWallet);
                WalletBase.Create(wizard.WalletPath, wizard.Password, wizard.Hint);
            }
            using (Wallet wallet = new Wallet())
            {
                wallet.Open(Path.Combine(folder, "First.wlt"), false);
                Assert.Equal("the usual", wallet.Hint);
                Assert.True(wallet.ProvidePassword("secret"));
            }
        }

        /// <summary>
        /// The name is empty and the passwords differ, yet OK is accepted. This shows that the name
        /// and password checks are not applied once the open-local option is ticked.
        /// </summary>
        [Fact]
        public void WelcomeWizardOpeningAWalletSkipsTheNewWalletChecks()
        {
            using (WelcomeWizardForm wizard = new WelcomeWizardForm())
            {
                Find<CheckBox>(wizard, "radioOpenLocal").Checked = true;
                Assert.Equal(DialogResult.OK, FillWizard(wizard, string.Empty, string.Empty, "other"));
                Assert.True(wizard.UseLocalWallet);
                Assert.False(wizard.AddFirstCard);
            }
        }

        [Fact]
        public void NewWalletWizardGivesWhatCreatesAWallet()
        {
            using (NewWalletWizardForm wizard = new NewWalletWizardForm())
            {
                Find<CheckBox>(wizard, "checkBoxSetupSync").Checked = true;
                Assert.Equal(DialogResult.OK, FillWizard(wizard, "Second.wlt", "pw2", "pw2"));
                // The name "Second.wlt" already ends in ".wlt", so the path gets no second
                // extension.
                Assert.Equal(Path.Combine(folder, "Second.wlt"), wizard.WalletPath);
                Assert.True(wizard.SetupSync);
                WalletBase.Create(wizard.WalletPath, wizard.Password, wizard.Hint);
            }
            using (Wallet wallet = new Wallet())
            {
                wallet.Open(Path.Combine(folder, "Second.wlt"), false);
                Assert.True(wallet.ProvidePassword("pw2"));
            }
        }

        /// <summary>
        /// The empty Taken.wlt makes "Taken" an existing wallet. Each wizard is refused for a
        /// mismatch, an empty password, an existing file, a name with "/" and a blank name. The
        /// array's type shows that WelcomeWizardForm is a NewWalletWizardForm, so both run through
        /// the same checks.
        /// </summary>
        [Fact]
        public void WizardsRefuseMismatchedOrEmptyPasswordsBadNamesAndExistingWallets()
        {
            File.WriteAllText(Path.Combine(folder, "Taken.wlt"), string.Empty);
            foreach (NewWalletWizardForm wizard in new NewWalletWizardForm[] { new NewWalletWizardForm(), new WelcomeWizardForm() })
            {
                using (wizard)
                {
                    Assert.Equal(DialogResult.None, FillWizard(wizard, "Mine", "one", "two"));
                    // The error label is checked only after the mismatch; for the later refusals
                    // only the None result is checked.
                    Assert.True(Find<Control>(wizard, "errorLabel").Visible);
                    Assert.Equal(DialogResult.None, FillWizard(wizard, "Mine", string.Empty, string.Empty));
                    Assert.Equal(DialogResult.None, FillWizard(wizard, "Taken", "pw", "pw"));
                    Assert.Equal(DialogResult.None, FillWizard(wizard, "a/b", "pw", "pw"));
                    Assert.Equal(DialogResult.None, FillWizard(wizard, "  ", "pw", "pw"));
                }
            }
        }

        /// <summary>
        /// " Bank " comes back as "Bank", so the name is trimmed. "BANK" is then refused although
        /// only "Bank" exists, so the taken-name check ignores case.
        /// </summary>
        [Fact]
        public void NewCategoryDialogNamesACategoryAndRefusesATakenOrEmptyName()
        {
            using (Wallet wallet = NewOpenWallet("Categories"))
            {
                using (NewCategoryDialog dialog = new NewCategoryDialog(wallet))
                {
                    dialog.Show();
                    Enter(dialog, "textBoxName", " Bank ");
                    Click(dialog, "buttonOK");
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    Assert.Equal("Bank", dialog.SelectedCategoryName);
                    Assert.Equal(CategoryKind.Regular, dialog.SelectedCategoryType);
                    // The dialog only hands back a name and a kind, so the test adds the category
                    // itself; without this, "BANK" would not be taken.
                    AddCategory(wallet, dialog.SelectedCategoryName);
                }
                foreach (string name in new[] { "BANK", string.Empty })
                {
                    using (NewCategoryDialog dialog = new NewCategoryDialog(wallet))
                    {
                        dialog.Show();
                        Enter(dialog, "textBoxName", name);
                        Click(dialog, "buttonOK");
                        Assert.Equal(DialogResult.None, dialog.DialogResult);
                    }
                }
            }
        }

        /// <summary>
        /// The templates are kept in the test folder. The name box starts with the credit-card
        /// description because the category's default kind is CreditCard.
        /// </summary>
        [Fact]
        public void NewCardDialogOffersTheCategoryTemplateAndRefusesATakenName()
        {
            using (Wallet wallet = NewOpenWallet("Cards"))
            using (Templates templates = new Templates(folder, null, null))
            {
                long categoryId = AddCategory(wallet, "Cards");
                using (NewCardDialog dialog = new NewCardDialog(wallet, categoryId, templates, true))
                {
                    dialog.Show();
                    Assert.Equal(Card.GetDescriptionForCardKind(CardKind.CreditCard), Find<Control>(dialog, "textBoxName").Text);
                    Enter(dialog, "textBoxName", "Visa");
                    Click(dialog, "buttonOK");
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    // SelectedTemplateCardId is nullable, and .Value throws when no template is
                    // selected, so this line also checks that a template was chosen.
                    using (Card card = templates.NewCard(dialog.SelectedTemplateCardId.Value))
                    {
                        Assert.Equal(CardKind.CreditCard, card.Kind);
                        card.Name = dialog.CardName;
                        card.CategoryId = categoryId;
                        wallet.Cards.Add(card);
                        wallet.Commit();
                    }
                }
                // "visa" is refused because "Visa" was committed to the same category, which shows
                // the card-name check ignores case.
                using (NewCardDialog dialog = new NewCardDialog(wallet, categoryId, templates, false))
                {
                    dialog.Show();
                    Enter(dialog, "textBoxName", "visa");
                    Click(dialog, "buttonOK");
                    Assert.Equal(DialogResult.None, dialog.DialogResult);
                }
            }
        }

        /// <summary>
        /// "Visa" and "Visa 2" share the first face field value "1234", while "Bank" has "other".
        /// The list therefore shows one duplicate entry, and after Remove only "Visa 2" is gone.
        /// </summary>
        [Fact]
        public void RemoveDuplicateCardsRemovesTheTickedCopiesOnly()
        {
            using (Wallet wallet = NewOpenWallet("Duplicates"))
            {
                long categoryId = AddCategory(wallet, "Cards");
                foreach (string name in new[] { "Visa", "Visa 2", "Bank" })
                {
                    using (Card card = new Card { Kind = CardKind.CreditCard, Name = name, CategoryId = categoryId })
                    {
                        wallet.Cards.Add(card);
                        card.SetFieldValue(card.AllFaceFields[0], name == "Bank" ? "other" : "1234");
                        wallet.Cards.Update(card);
                    }
                }
                wallet.Commit();
                using (RemoveDuplicateCardsForm form = new RemoveDuplicateCardsForm(wallet))
                {
                    form.Show();
                    Assert.Single(Find<ListView>(form, "listViewDuplicates").Items);
                    Click(form, "buttonRemove");
                    Assert.True(form.WalletChanged);
                }
                // Names are read back through the engine and sorted, so the check does not depend
                // on card order.
                Assert.Equal(new[] { "Bank", "Visa" }, wallet.Cards.AllCards.Select(id => new Card(wallet, id).Name).OrderBy(n => n));
            }
        }

        /// <summary>
        /// Add and Remove open modal dialogs, so a click does not return until those dialogs close.
        /// The 50 ms timer keeps ticking inside the modal loop and answers each dialog: it picks
        /// another computer, fills in the folder form and presses Yes.
        /// </summary>
        [Fact]
        public void SyncManagerAddsAndRemovesAFolderLocation()
        {
            string walletPath = Path.Combine(folder, "Synced.wlt");
            WalletBase.Create(walletPath, "pw", null);
            string target = Directory.CreateDirectory(Path.Combine(folder, "share")).FullName;
            Timer driver = new Timer { Interval = 50 };
            driver.Tick += (sender, e) =>
            {
                // ToArray takes a snapshot, because clicking closes forms and changes OpenForms
                // while it is being walked.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (open is ChooseDeviceTypeDialog)
                        Click(open, "buttonAnotherComputer");
                    else if (open is AddFolderSyncLocationForm)
                    {
                        // A unique name for each run keeps this location apart from any other.
                        Enter(open, "textBoxLocationName", "Share " + Guid.NewGuid().ToString("N"));
                        Enter(open, "textBoxLocationPath", target);
                        Click(open, "buttonOK");
                    }
                    else if (open.GetType().Name == "MessageDialog")
                        Click(open, "Yes");
                }
            };
            using (SyncManagerForm manager = new SyncManagerForm(walletPath))
            {
                manager.Show();
                driver.Start();
                Click(manager, "buttonAdd");
                ListView locations = Find<ListView>(manager, "listViewLocations");
                Assert.Single(locations.Items);
                // The link is read from the sync library, not only from the list view. A new
                // folder location defaults to Bidirectional.
                WalletTargetLink link = TargetQuickList.GetWalletTargetLinksForWallet(walletPath).Single();
                Assert.IsType<FolderTarget>(link.Target);
                Assert.Equal(target, link.Target.Location);
                Assert.Equal(Direction.Bidirectional, link.Direction);

                locations.Items[0].Selected = true;
                Click(manager, "buttonRemove");
                // The driver is stopped only after Remove, because Remove's confirmation is
                // answered Yes by the driver.
                driver.Stop();
                Assert.Empty(locations.Items);
                Assert.False(WalletTargetLinks.IsWalletSyncingWithAnyTargets(walletPath));
            }
        }
    }
}
