/*
 * The contextual ribbon tabs on a real selection: the Category tab on a category and the Card tab on
 * a card, walked item by item, with the results read back through the engine.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using Xunit;

namespace eWallet.MainWindow.Tests
{
    public partial class MainWindowTests
    {
        /// <summary>True when the ribbon strip shows the tab's header: the strip's item at the header's place is the header.</summary>
        private bool TabShown(string name)
        {
            // A tab that is not laid out has a zero-width DisplayRectangle. Otherwise the strip is
            // hit-tested at the header's centre, and ?. covers the case where no item is there.
            // For example, a header at X 100 with width 60 is probed at x 130, and it counts as
            // shown only when the item found there has this tab as its Tag.
            RibbonTabItem tab = Item<RibbonTabItem>(name);
            Rectangle place = tab.DisplayRectangle;
            return place.Width > 0 && ((ToolStrip)tab.ContainerControl).GetItemAt(place.X + place.Width / 2, place.Y + place.Height / 2)?.Tag == tab;
        }

        /// <summary>Answers the open- or save-file dialog with the given path.</summary>
        private void AnswerFile(string path)
        {
            // The file dialog's editable DropDown combo box is the file name box; its button reads
            // Open or Save.
            answers["DialogForm"] = form =>
            {
                AllControls(form).OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                AllControls(form).OfType<Button>().Single(button => button.Text == "Open" || button.Text == "Save").PerformClick();
            };
        }

        /// <summary>Clicks an item of a gallery and gives its text.</summary>
        private string ClickGallery(string name, int index)
        {
            // RaiseClick acts as a user's click on the gallery item. Its text is returned so the
            // caller can compare it with what the engine stores later.
            BaseItem item = Item<BaseItem>(name).SubItems[index];
            item.RaiseClick();
            Pump();
            return item.Text;
        }

        /// <summary>
        /// Exactly one message since the last check; clearing the list lets the next check start
        /// from zero.
        /// </summary>
        private void AssertAsked()
        {
            Assert.Single(messages);
            messages.Clear();
        }

        /// <summary>
        /// The "Mail" category makes "Mail" a taken name for the rename. Setting Amex to Round lets
        /// the square-corner button show a change.
        /// </summary>
        [Fact]
        public void TheCategoryAndCardTabsShowOnTheirSelectionAndChangeIt()
        {
            string path = MakeWallet("Tabs");
            using (Wallet wallet = OpenWallet(path))
            {
                wallet.Categories.Add(new Category { Name = "Mail" });
                using (Card amex = new Card(wallet, wallet.Cards.IdFromName(wallet.Categories.IdFromName("Bank"), "Amex")))
                {
                    amex.CornerShape = CornerShape.Round;
                    wallet.Cards.Update(amex);
                }
                wallet.Commit();
            }
            AnswerPassword("pw");
            Start(path);
            // With no selection, neither contextual tab is shown.
            Assert.False(TabShown("CardsTab") || TabShown("CategoriesTab"));
            Select("Bank");
            Assert.True(TabShown("CategoriesTab") && !TabShown("CardsTab"));
            Click("CategoriesTab");
            Item<TextBoxItem>("textBoxCategoryName").Text = "Mail";
            // Renaming to the taken "Mail" asks once. "Banks" is then accepted, which the
            // read-back by that name confirms.
            AssertAsked();
            Item<TextBoxItem>("textBoxCategoryName").Text = "Banks";
            string categoryIcon = ClickGallery("galleryCategoryIcon", 5);
            string cardType = ClickGallery("galleryDefaultCardType", 3);

            Select("Amex");
            Click("CardsTab");
            Click("buttonCornersSquare");
            Select("Visa");
            // A selected card also shows the Advanced tab.
            Assert.True(TabShown("CardsTab") && TabShown("AdvancedTab") && !TabShown("CategoriesTab"));
            string cardIcon = ClickGallery("galleryCardIcon", 7);
            Item<ColorPickerDropDown>("buttonTextColor").SelectedColor = Color.Red;
            Item<ColorPickerDropDown>("buttonBackgroundColor").SelectedColor = Color.Yellow;
            Click("checkBoxBorder");
            Click("checkBoxGradient");
            Click("buttonCornersRounded");
            Click("buttonViewGrid");
            Click("buttonImagePositionLeft");
            Click("buttonShowHiddenFields");
            string file = Path.Combine(folder, "a.txt"), copy = Path.Combine(folder, "b.txt"), picture = Path.Combine(folder, "p.png");
            File.WriteAllText(file, "attached");
            AnswerFile(file);
            Click("buttonCardAttach");
            AnswerFile(copy);
            Click("buttonCardExtract");
            // The extracted copy holds the attached text, so attach and extract work together.
            Assert.Equal("attached", File.ReadAllText(copy));
            Click("buttonCardRemoveAttachment");
            AssertAsked();
            using (Bitmap bitmap = new Bitmap(4, 4))
                bitmap.Save(picture, ImageFormat.Png);
            AnswerFile(picture);
            Click("buttonCardEmbedPicture");
            AssertNoErrors();
            // Closing the window saves the wallet; everything below is read back through the
            // engine.
            window.Close();
            Pump();
            using (Wallet wallet = OpenWallet(path))
            {
                long bank = wallet.Categories.IdFromName("Banks");
                using (Category category = new Category(wallet, bank))
                    Assert.Equal(categoryIcon + cardType, WalletBase.GetStandardIconDescription(category.StandardIcon) + category.DefaultCardTemplate);
                using (Card amex = new Card(wallet, wallet.Cards.IdFromName(bank, "Amex")))
                    Assert.Equal(CornerShape.Square, amex.CornerShape);
                using (Card card = new Card(wallet, wallet.Cards.IdFromName(bank, "Visa")))
                {
                    Assert.Equal(cardIcon, WalletBase.GetStandardIconDescription(card.StandardIcon.Value));
                    Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb() }, new[] { card.TextColor.Value.ToArgb(), card.BackgroundColor.Value.ToArgb() });
                    // Border and Gradient were each clicked once and end as Show; Rounded was
                    // clicked last and wins.
                    Assert.Equal(new object[] { ShowHide.Show, ShowHide.Show, CornerShape.Round, ViewKind.Grid, ImagePosition.Left, ShowHide.Show },
                        new object[] { card.Border, card.Gradient, card.CornerShape, card.ViewKind, card.ImagePosition, card.HiddenFields });
                    // The removed attachment leaves the primary slot empty, and the embedded
                    // picture is in the secondary slot.
                    Assert.Equal(FileAttachmentKind.NoAttachment, card.GetAttachedFileType(FileAttachmentSlot.Primary));
                    Assert.Equal(FileAttachmentKind.EmbeddedFile, card.GetAttachedFileType(FileAttachmentSlot.Secondary));
                }
            }
        }
    }
}
