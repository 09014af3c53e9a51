/*
 * Sorts list view items by the text of one sub-item column, using current-culture string
 * comparison; descending order comes from swapping the two operands.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ListSorting {
  class ListViewItemComparer : IComparer {
    int col;
    bool ascending;

    public ListViewItemComparer() {
      ascending = true;
    }

    public ListViewItemComparer(int column, bool directions) {
      ascending = true;
      col = column;
      ascending = directions;
    }

    public int Compare(object x, object y) {
      ListViewItem listItem1 = (ListViewItem)x;
      ListViewItem listItem2 = (ListViewItem)y;

      // An item with too few sub-items for the column compares equal to any other item, so such
      // rows are not ordered against the rest.
      if(col >= listItem1.SubItems.Count)
        return 0;
      if(col >= listItem2.SubItems.Count)
        return 0;

      if(ascending == true) {
        return String.Compare(listItem1.SubItems[col].Text, listItem2.SubItems[col].Text, StringComparison.CurrentCulture);
      }
      else {
        return String.Compare(listItem2.SubItems[col].Text, listItem1.SubItems[col].Text, StringComparison.CurrentCulture);
      }
    }
  }
}
