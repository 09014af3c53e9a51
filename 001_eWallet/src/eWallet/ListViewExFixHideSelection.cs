/*
 * Before each owner-drawn item or sub-item is passed on to the base list view's drawing, rewrites
 * a private state field of the event arguments through reflection, so that its Selected flag
 * matches the item's Selected property. Each field is looked up once per control; if the lookup
 * finds nothing, drawing goes ahead unchanged.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace eWallet {
  public class ListViewExFixHideSelection: ListViewEx {
    bool didCheckRectangleMember;
    bool didCheckStateMember;
    FieldInfo rectangleMember;
    FieldInfo stateMember;

    protected override void OnDrawItem(DrawListViewItemEventArgs e) {
      CheckSelectedState(e);
      base.OnDrawItem(e);
    }

    protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e) {
      CheckSelectedState(e);
      base.OnDrawSubItem(e);
    }

    void CheckSelectedState(DrawListViewItemEventArgs/* must be non-null*/e) {
      if(!didCheckStateMember) {
        // rectangleMember holds the "state" field of the item arguments, and stateMember below
        // holds "itemState" of the sub-item arguments.
        rectangleMember = e.GetType().GetField(
          "state",
          BindingFlags.NonPublic |
          BindingFlags.Instance
        );
        didCheckStateMember = true; // Don't bother checking multiple times if this operation fails.
      }
      if(rectangleMember != null) {
        SetSelectedState(
          e,
          rectangleMember,
          e.Item.Selected,
          e.State
        );
      }
    }

    void CheckSelectedState(DrawListViewSubItemEventArgs/* must be non-null*/e) {
      if(!didCheckRectangleMember) {
        stateMember = e.GetType().GetField(
          "itemState",
          BindingFlags.NonPublic
          | BindingFlags.Instance
        );
        didCheckRectangleMember = true; // Look the field up only once.
      }
      if(stateMember != null) {
        SetSelectedState(
          e,
          stateMember,
          e.Item.Selected,
          e.ItemState
        );
      }
    }
    void SetSelectedState(
      Object/* must be non-null*/e,
      FieldInfo/* must be non-null*/s,
      bool x,
      ListViewItemStates ap
    ) {
      // c tells whether the drawn state already says selected; when it agrees with the item,
      // nothing is written.
      bool c = (ap & ListViewItemStates.Selected)
       == ListViewItemStates.Selected;
      if(x == c) {
        return;
      }
      ListViewItemStates lists = ap;
      if(x) {
        lists |= ListViewItemStates.Selected;
      }
      else {
        // Reached only when the flag is set but the item is not selected, so XOR clears the flag.
        lists ^= ListViewItemStates.Selected;
      }
      // A failed write is ignored, which leaves the original state in place for drawing.
      try {
        s.SetValue(e, lists);
      }
      catch {
      }
    }
  }
}
