/*
 * A DataGridViewX whose row-selection override ignores every request, so rows never become
 * selected through it.
 */
using System.Windows.Forms;
namespace eWallet {
    public class NoSelectionDataGridViewX : DevComponents.DotNetBar.Controls.DataGridViewX {
        public NoSelectionDataGridViewX () {
        }
        protected override void SetSelectedRowCore (int rowIndex, bool selected) {
            // No op
            return;
        }
    }
}
