/*
 * Removes a tree node; if that node is selected, the selection first moves to its next sibling,
 * else the previous one, else its parent, so the tree never keeps a removed node selected.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace TreeExtensions
{
	internal static class TreeNodeExtensions
	{
		public static int RemoveAndSelectNeighbor(this Node node)
		{
			AdvTree tvNode = node.TreeControl;
			if (tvNode.SelectedNode == node)
			{
				Node selected = node.NextNode;

				if (selected == null)
				{
					selected = node.PrevNode;
				}

				if (selected == null)
				{
					selected = node.Parent;
				}

				// eTreeAction.Code marks the selection change as made by code rather than by the
				// user; selected is null when the node was a lone top-level node.
				tvNode.SelectNode(selected, eTreeAction.Code);
			}

			node.Remove();
			// The return value is always 0.
			return 0;
		}
	}
}
