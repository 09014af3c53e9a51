/*
 * Removes an item, first moving the selection from the first selected row to the row after it, or
 * to the row before it when that row is last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ListViewHelpers {
  static class ListViewItemExtensions {
    public static int RemoveItemAndSelectNext(this ListViewItem @this) {
      if(@this.Selected) {
        ListView listView = @this.ListView;
        int selectIndex = listView.SelectedIndices[0];
        selectIndex++;
        // Example: with 5 items and index 4 selected, 5 is out of range, so index 3 is chosen;
        // with a single item the result is -1 and nothing is selected.
        if(selectIndex >= listView.Items.Count)
          selectIndex -= 2;
        if(selectIndex >= 0) {
          listView.SelectedIndices.Remove(0);
          listView.SelectedIndices.Add(selectIndex);
        }
      }
      @this.Remove();
      return 0;
    }
  }
}
