/*
 * Finds the cards that duplicate another card of the same category (same name apart from a
 * trailing number, and the same content) when it loads, and lists each with its category and the
 * card it duplicates, all ticked. Remove deletes the ticked duplicates, with their shortcuts, and
 * commits; the copy each one duplicates stays. WalletChanged tells the caller to reopen the
 * wallet. The wallet must be open and writable; otherwise the form says so and closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CardTools;
using DBWalletDotNet;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class RemoveDuplicateCardsForm : OfficeForm
    {
        /// <summary>
        /// Shared with the caller. Load reads cards from it, and Remove deletes from it, then
        /// commits or rolls back. The form never opens or closes it.
        /// </summary>
        private Wallet wallet;
        /// <summary>
        /// Set only right after a successful commit; a click whose removals were rolled back does
        /// not set it.
        /// </summary>
        private bool walletChanged;
        private ListViewEx listViewDuplicates;
        private LabelX labelResult;
        private ButtonX buttonRemove;
        private ButtonX buttonClose;

        public RemoveDuplicateCardsForm(Wallet wallet)
        {
            this.wallet = wallet;
            InitializeComponent();
        }

        /// <summary>
        /// True once duplicates have been removed and committed.
        /// </summary>
        public bool WalletChanged
        {
            get { return walletChanged; }
        }

        private void RemoveDuplicateCardsForm_Load(object sender, EventArgs e)
        {
            // Checked before any lookup. Close here ends the form before the list is filled.
            if (!wallet.IsOpen || wallet.IsReadOnly)
            {
                MessageBoxEx.Show("Must have open, writable wallet for this operation.");
                Close();
                return;
            }

            // Each dictionary maps a duplicate's id to the id of the card it duplicates.
            List<Dictionary<long, long>> duplicates = new List<Dictionary<long, long>>();
            CardUtility.FindDuplicateCards(wallet, duplicates);
            foreach (Dictionary<long, long> pair in duplicates)
            {
                foreach (KeyValuePair<long, long> kvp in pair)
                {
                    // Each pair gives one row. The duplicate, the card it duplicates and the
                    // duplicate's category are opened only to read their names, and are disposed
                    // before the next pair.
                    using (Card card = new Card(wallet, kvp.Key))
                    using (Card original = new Card(wallet, kvp.Value))
                    using (Category category = new Category(wallet, card.CategoryId))
                    {
                        ListViewItem item = new ListViewItem(new string[] { card.Name, category.Name, original.Name });
                        // The Tag holds the duplicate's id as a boxed long, which
                        // buttonRemove_Click unboxes with (long). Storing any other numeric type
                        // here would make that cast throw.
                        item.Tag = kvp.Key;
                        item.Checked = true;
                        listViewDuplicates.Items.Add(item);
                    }
                }
            }
            // Three rows, for example, give "3 duplicate cards found. Untick the ones to keep.".
            labelResult.Text = listViewDuplicates.Items.Count == 0 ? "No duplicate cards found." : string.Format("{0} duplicate cards found. Untick the ones to keep.", listViewDuplicates.Items.Count);
            buttonRemove.Enabled = listViewDuplicates.Items.Count > 0;
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Counts the cards removed in this click; the commit below runs only when it is above
            // zero.
            int removed = 0;
            try
            {
                foreach (ListViewItem item in listViewDuplicates.CheckedItems)
                {
                    wallet.Cards.Remove((long)item.Tag, true);
                    removed++;
                }
                if (removed > 0)
                {
                    wallet.Commit();
                    walletChanged = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, "Unable to remove cards", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // A failure in any removal or in the commit rolls back this click's removals and
                // returns before the list changes, so the same ticked rows can be tried again.
                wallet.Rollback();
                return;
            }
            // Walks backwards because RemoveAt shifts later rows down. With rows 0, 1 and 2 and
            // only 0 and 1 ticked, i=2 keeps its row, i=1 removes its row, then i=0 removes its
            // row, and no index is skipped.
            for (int i = listViewDuplicates.Items.Count - 1; i >= 0; i--)
            {
                if (listViewDuplicates.Items[i].Checked)
                    listViewDuplicates.Items.RemoveAt(i);
            }
            labelResult.Text = string.Format("Removed {0} duplicate cards.", removed);
            // Once every row has been removed, Remove is disabled.
            buttonRemove.Enabled = listViewDuplicates.Items.Count > 0;
        }

        private void InitializeComponent()
        {
            labelResult = new LabelX { Name = "labelResult", Location = new Point(12, 8), Size = new Size(496, 20) };
            listViewDuplicates = new ListViewEx { Name = "listViewDuplicates", Location = new Point(12, 32), Size = new Size(496, 250), View = View.Details, CheckBoxes = true, FullRowSelect = true };
            listViewDuplicates.Columns.Add("Card", 180);
            listViewDuplicates.Columns.Add("Category", 140);
            listViewDuplicates.Columns.Add("Duplicate of", 170);
            buttonRemove = new ButtonX { Name = "buttonRemove", Text = "Remove", Location = new Point(352, 292), Size = new Size(75, 24) };
            buttonClose = new ButtonX { Name = "buttonClose", Text = "Close", Location = new Point(433, 292), Size = new Size(75, 24), DialogResult = DialogResult.Cancel };
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            Load += new EventHandler(RemoveDuplicateCardsForm_Load);

            Controls.AddRange(new Control[] { labelResult, listViewDuplicates, buttonRemove, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(520, 328);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "RemoveDuplicateCardsForm";
            Text = "Remove Duplicate Cards";
        }
    }
}
