/*
 * Stand-in for the DevComponents AdvTree control (part of the DotNetBar library): a tree of nodes
 * shown through a Windows Forms TreeView. Nodes hold cells (the first is the node's own text and tag),
 * are found by name, selected by code or by the user (AfterNodeSelect tells which), expanded after
 * BeforeExpand and renamed in place after BeforeCellEditComplete.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
	/// <summary>How a node action came about.</summary>
	public enum eTreeAction { Code, Mouse, Keyboard, Expand, Collapse }

	/// <summary>Look of the expand buttons.</summary>
	public enum eExpandButtonType { Rectangle, Ellipse, Image, Triangle }

	/// <summary>A node action: which node and how.</summary>
	public class AdvTreeNodeEventArgs : EventArgs
	{
		public AdvTreeNodeEventArgs(eTreeAction action, Node node)
		{
			Action = action;
			Node = node;
		}

		public eTreeAction Action { get; }

		public Node Node { get; }
	}

	/// <summary>A node action that handlers may cancel.</summary>
	public class AdvTreeNodeCancelEventArgs : AdvTreeNodeEventArgs
	{
		public AdvTreeNodeCancelEventArgs(eTreeAction action, Node node) : base(action, node)
		{
		}

		public bool Cancel { get; set; }
	}

	public delegate void AdvTreeNodeEventHandler(object sender, AdvTreeNodeEventArgs e);

	public delegate void AdvTreeNodeCancelEventHandler(object sender, AdvTreeNodeCancelEventArgs e);

	/// <summary>An in-place edit of a cell is ending; set Cancel to keep the old text.</summary>
	public class CellEditEventArgs : EventArgs
	{
		public CellEditEventArgs(Cell cell, eTreeAction action, string newText)
		{
			Cell = cell;
			Action = action;
			NewText = newText;
		}

		public Cell Cell { get; }

		public eTreeAction Action { get; }

		public string NewText { get; set; }

		public bool Cancel { get; set; }
	}

	public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

	/// <summary>A node was dragged.</summary>
	public class TreeDragDropEventArgs : EventArgs
	{
		public TreeDragDropEventArgs(Node node)
		{
			Node = node;
		}

		public Node Node { get; }
	}

	public delegate void TreeDragDropEventHandler(object sender, TreeDragDropEventArgs e);

	/// <summary>
	/// A tree of nodes.
	/// </summary>
	public class AdvTree : Control, ISupportInitialize
	{
		internal readonly TreeView View;
		private Node selected;
		private bool quiet;
		private Node editing;

		public AdvTree()
		{
			View = new TreeView();
			View.Dock = DockStyle.Fill;
			View.HideSelection = false;
			View.BorderStyle = BorderStyle.None;
			Nodes = new NodeCollection(this, null);
			SelectedNodes = new NodeCollection(null, null);
			View.AfterSelect += OnViewAfterSelect;
			View.BeforeSelect += (s, e) =>
			{
				Node node = e.Node?.Tag as Node;
				if (!quiet && node != null && !node.Enabled)
					e.Cancel = true;
			};
			View.BeforeExpand += OnViewBeforeExpand;
			View.BeforeLabelEdit += (s, e) => e.CancelEdit = editing == null || e.Node.Tag != editing;
			View.AfterLabelEdit += OnViewAfterLabelEdit;
			View.MouseDown += (s, e) =>
			{
				if (e.Button == MouseButtons.Right)
				{
					TreeNode hit = View.GetNodeAt(e.X, e.Y);
					if (hit != null && hit.Tag is Node node && node != selected)
						SelectNode(node, eTreeAction.Mouse);
				}
				OnMouseDown(e);
			};
			View.MouseUp += (s, e) => OnMouseUp(e);
			View.MouseClick += (s, e) => OnMouseClick(e);
			View.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
			View.Click += (s, e) => OnClick(e);
			View.DoubleClick += (s, e) => OnDoubleClick(e);
			View.KeyDown += (s, e) => OnKeyDown(e);
			View.KeyUp += (s, e) => OnKeyUp(e);
			View.KeyPress += (s, e) => OnKeyPress(e);
			View.ItemDrag += (s, e) =>
			{
				if ((e.Item as TreeNode)?.Tag is Node node && node.DragDropEnabled)
					NodeDragFeedback?.Invoke(this, new TreeDragDropEventArgs(node));
			};
			Controls.Add(View);
		}

		/// <summary>Raised after a node was selected, by code or by the user.</summary>
		public event AdvTreeNodeEventHandler AfterNodeSelect;

		/// <summary>Raised while the user drags a node whose DragDropEnabled is true (nodes are not moved).</summary>
		public event TreeDragDropEventHandler NodeDragFeedback;

		/// <summary>Raised before a node expands; handlers may add its children or cancel.</summary>
		public event AdvTreeNodeCancelEventHandler BeforeExpand;

		/// <summary>Raised when an in-place edit ends; handlers may cancel it.</summary>
		public event CellEditEventHandler BeforeCellEditComplete;

		/// <summary>The top-level nodes.</summary>
		public NodeCollection Nodes { get; }

		/// <summary>The selected nodes (the selected node, or none).</summary>
		public NodeCollection SelectedNodes { get; }

		public ColumnHeaderCollection Columns { get; } = new ColumnHeaderCollection();

		/// <summary>Named styles of the tree.</summary>
		public ElementStyleCollection Styles { get; } = new ElementStyleCollection();

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();

		public ElementStyle NodeStyle { get; set; }

		public NodeConnector NodesConnector { get; set; }

		public bool DoubleClickTogglesNode { get; set; } = true;

		public bool SelectionBox { get; set; }

		public eExpandButtonType ExpandButtonType { get; set; }

		public Color ExpandBorderColor { get; set; }

		public string LicenseKey { get; set; }

		/// <summary>Size of a node in tile view.</summary>
		public Size TileSize { get; set; } = new Size(200, 36);

		/// <summary>The tree's own vertical scroll bar; the stand-in scrolls through its TreeView and has none.</summary>
		public VScrollBarAdv VScrollBar => null;

		public ImageList ImageList
		{
			get { return View.ImageList; }
			set { View.ImageList = value; }
		}

		public string PathSeparator
		{
			get { return View.PathSeparator; }
			set { View.PathSeparator = value; }
		}

		/// <summary>Setting (0, 0) scrolls to the first node.</summary>
		public Point AutoScrollPosition
		{
			get { return Point.Empty; }
			set
			{
				if (value.Y <= 0 && View.Nodes.Count > 0)
					View.Nodes[0].EnsureVisible();
			}
		}

		/// <summary>The selected node; setting it selects by code.</summary>
		public Node SelectedNode
		{
			get { return selected; }
			set { SelectNode(value, eTreeAction.Code); }
		}

		/// <summary>Selects a node (or none) and raises AfterNodeSelect with the given action.</summary>
		public void SelectNode(Node node, eTreeAction action)
		{
			if (node != null && node.TreeControl != this)
				node = null;
			selected = node;
			SelectedNodes.Clear();
			if (node != null)
				SelectedNodes.Add(node);
			quiet = true;
			try
			{
				View.SelectedNode = node?.TreeNode;
			}
			finally
			{
				quiet = false;
			}
			AfterNodeSelect?.Invoke(this, new AdvTreeNodeEventArgs(action, node));
		}

		/// <summary>The node at a point of the tree, or null.</summary>
		public Node GetNodeAt(int x, int y)
		{
			return View.GetNodeAt(x, y)?.Tag as Node;
		}

		/// <summary>The node with the given name, searched through the whole tree; null when none.</summary>
		public Node FindNodeByName(string name)
		{
			return Find(Nodes, name);
		}

		public void BeginUpdate()
		{
			View.BeginUpdate();
		}

		public void EndUpdate()
		{
			View.EndUpdate();
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		private static Node Find(NodeCollection nodes, string name)
		{
			foreach (Node node in nodes)
			{
				if (node.Name == name)
					return node;
				Node found = Find(node.Nodes, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>Raises BeforeExpand; false when a handler cancelled.</summary>
		internal bool OnBeforeExpand(Node node, eTreeAction action)
		{
			AdvTreeNodeCancelEventArgs e = new AdvTreeNodeCancelEventArgs(action, node);
			BeforeExpand?.Invoke(this, e);
			return !e.Cancel;
		}

		/// <summary>Starts editing the node's text in place.</summary>
		internal void BeginEdit(Node node)
		{
			editing = node;
			View.LabelEdit = true;
			node.TreeNode.Text = Markup.ToPlain(node.Text);
			node.TreeNode.BeginEdit();
		}

		/// <summary>A node left the tree.</summary>
		internal void NodeRemoved(Node node)
		{
			if (selected != null && (selected == node || selected.IsInside(node)))
				SelectNode(null, eTreeAction.Code);
		}

		private void OnViewAfterSelect(object sender, TreeViewEventArgs e)
		{
			if (quiet)
				return;
			eTreeAction action = e.Action == TreeViewAction.ByMouse ? eTreeAction.Mouse : e.Action == TreeViewAction.ByKeyboard ? eTreeAction.Keyboard : eTreeAction.Code;
			SelectNode(e.Node?.Tag as Node, action);
		}

		private void OnViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			Node node = e.Node?.Tag as Node;
			if (quiet || node == null)
				return;
			e.Cancel = !OnBeforeExpand(node, e.Action == TreeViewAction.ByKeyboard ? eTreeAction.Keyboard : eTreeAction.Mouse);
		}

		private void OnViewAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			Node node = e.Node?.Tag as Node;
			editing = null;
			View.LabelEdit = false;
			e.CancelEdit = true;
			if (node == null)
				return;
			if (e.Label != null)
			{
				CellEditEventArgs args = new CellEditEventArgs(node.Cells[0], eTreeAction.Keyboard, e.Label);
				BeforeCellEditComplete?.Invoke(this, args);
				if (!args.Cancel)
					node.Text = args.NewText;
			}
			node.UpdateView();
		}

		/// <summary>Expands a node from code without raising the view's events a second time.</summary>
		internal void ExpandQuietly(TreeNode node)
		{
			quiet = true;
			try
			{
				node.Expand();
			}
			finally
			{
				quiet = false;
			}
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			View.ContextMenuStrip = ContextMenuStrip;
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			View.BackColor = BackColor;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			View.Focus();
		}
	}

	/// <summary>
	/// A node of the tree; its first cell holds its text and tag, further cells add columns.
	/// </summary>
	public class Node : Component
	{
		internal readonly TreeNode TreeNode = new TreeNode();
		private bool enabled = true;
		private int imageIndex = -1;

		public Node()
		{
			TreeNode.Tag = this;
			Cells = new CellCollection(this);
			Cells.Add(new Cell());
			Nodes = new NodeCollection(null, this);
		}

		/// <summary>The node's cells; Cells[0] is the node's own.</summary>
		public CellCollection Cells { get; }

		/// <summary>The child nodes.</summary>
		public NodeCollection Nodes { get; }

		public string Name { get; set; }

		/// <summary>The node's text (that of its first cell); may hold markup.</summary>
		public string Text
		{
			get { return Cells[0].Text; }
			set { Cells[0].Text = value; }
		}

		/// <summary>The node's tag (that of its first cell).</summary>
		public object Tag
		{
			get { return Cells[0].Tag; }
			set { Cells[0].Tag = value; }
		}

		public Image Image { get; set; }

		public int ImageIndex
		{
			get { return imageIndex; }
			set
			{
				imageIndex = value;
				TreeNode.ImageIndex = value;
				TreeNode.SelectedImageIndex = value;
			}
		}

		/// <summary>The node may be edited in place.</summary>
		public bool Editable { get; set; } = true;

		/// <summary>A disabled node is greyed and cannot be selected by the user.</summary>
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				TreeNode.ForeColor = value ? Color.Empty : SystemColors.GrayText;
			}
		}

		public bool DragDropEnabled { get; set; } = true;

		public ElementStyle Style { get; set; }

		/// <summary>The collection the node is in.</summary>
		internal NodeCollection ParentCollection { get; set; }

		/// <summary>The parent node, or null for a top-level node.</summary>
		public Node Parent => ParentCollection?.OwnerNode;

		/// <summary>The tree the node is in, or null.</summary>
		public AdvTree TreeControl => ParentCollection == null ? null : ParentCollection.Tree ?? ParentCollection.OwnerNode?.TreeControl;

		public bool Expanded => TreeNode.IsExpanded;

		/// <summary>The next node at the same level, or null.</summary>
		public Node NextNode
		{
			get
			{
				int index = ParentCollection == null ? -1 : ParentCollection.IndexOf(this);
				return index >= 0 && index + 1 < ParentCollection.Count ? ParentCollection[index + 1] : null;
			}
		}

		/// <summary>The previous node at the same level, or null.</summary>
		public Node PrevNode
		{
			get
			{
				int index = ParentCollection == null ? -1 : ParentCollection.IndexOf(this);
				return index > 0 ? ParentCollection[index - 1] : null;
			}
		}

		/// <summary>Expands the node after BeforeExpand allowed it.</summary>
		public void Expand()
		{
			AdvTree tree = TreeControl;
			if (tree != null && !tree.OnBeforeExpand(this, eTreeAction.Code))
				return;
			if (tree != null)
				tree.ExpandQuietly(TreeNode);
			else
				TreeNode.Expand();
		}

		public void Collapse()
		{
			TreeNode.Collapse();
		}

		/// <summary>Takes the node out of its tree or parent.</summary>
		public void Remove()
		{
			ParentCollection?.Remove(this);
		}

		/// <summary>Starts editing the node's text in place.</summary>
		public void BeginEdit()
		{
			AdvTree tree = TreeControl;
			if (tree != null && Editable)
				tree.BeginEdit(this);
		}

		/// <summary>True when the node is below the given node.</summary>
		internal bool IsInside(Node ancestor)
		{
			for (Node node = Parent; node != null; node = node.Parent)
			{
				if (node == ancestor)
					return true;
			}
			return false;
		}

		/// <summary>Shows the text of the node's cells.</summary>
		internal void UpdateView()
		{
			StringBuilder text = new StringBuilder(Markup.ToPlain(Cells[0].Text));
			for (int i = 1; i < Cells.Count; i++)
			{
				string cell = Markup.ToPlain(Cells[i].Text);
				if (cell.Length > 0)
					text.Append("   ").Append(cell);
			}
			string shown = text.ToString().Replace('\n', ' ');
			if (TreeNode.Text != shown)
				TreeNode.Text = shown;
		}

		public override string ToString()
		{
			return Text;
		}
	}

	/// <summary>
	/// Nodes of a tree or of a node, in order; a collection without owner only lists nodes.
	/// </summary>
	public class NodeCollection : CollectionBase
	{
		internal NodeCollection(AdvTree tree, Node ownerNode)
		{
			Tree = tree;
			OwnerNode = ownerNode;
		}

		internal AdvTree Tree { get; }

		internal Node OwnerNode { get; }

		private bool Owns => Tree != null || OwnerNode != null;

		public Node this[int index] => (Node)List[index];

		public int Add(Node node)
		{
			return List.Add(node);
		}

		public void AddRange(Node[] nodes)
		{
			foreach (Node node in nodes)
				Add(node);
		}

		public void Insert(int index, Node node)
		{
			List.Insert(index, node);
		}

		public void Remove(Node node)
		{
			List.Remove(node);
		}

		public int IndexOf(Node node)
		{
			return List.IndexOf(node);
		}

		private TreeNodeCollection ViewNodes => Tree != null ? Tree.View.Nodes : OwnerNode?.TreeNode.Nodes;

		protected override void OnValidate(object value)
		{
			if (!(value is Node))
				throw new ArgumentException("Only nodes can be added.", nameof(value));
		}

		protected override void OnInsert(int index, object value)
		{
			Node node = (Node)value;
			if (Owns && node.ParentCollection != null && node.ParentCollection != this)
				node.ParentCollection.Remove(node);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (!Owns)
				return;
			Node node = (Node)value;
			node.ParentCollection = this;
			node.UpdateView();
			ViewNodes.Insert(index, node.TreeNode);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (!Owns)
				return;
			Node node = (Node)value;
			AdvTree tree = Tree ?? OwnerNode?.TreeControl;
			node.TreeNode.Remove();
			node.ParentCollection = null;
			tree?.NodeRemoved(node);
		}

		protected override void OnClear()
		{
			if (!Owns)
				return;
			AdvTree tree = Tree ?? OwnerNode?.TreeControl;
			foreach (Node node in InnerList)
			{
				node.ParentCollection = null;
				tree?.NodeRemoved(node);
			}
			ViewNodes.Clear();
			if (tree != null && tree.SelectedNode != null && tree.SelectedNode.TreeControl != tree)
				tree.SelectNode(null, eTreeAction.Code);
		}
	}

	/// <summary>
	/// A cell of a node: text, tag and whether it may be edited or selected.
	/// </summary>
	public class Cell
	{
		private string text = string.Empty;

		public Cell()
		{
		}

		public Cell(string text) : this()
		{
			Text = text;
		}

		public Cell(string text, ElementStyle style) : this(text)
		{
			StyleNormal = style;
		}

		/// <summary>The node the cell belongs to.</summary>
		internal Node Owner { get; set; }

		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? string.Empty;
				Owner?.UpdateView();
			}
		}

		public object Tag { get; set; }

		public bool Editable { get; set; } = true;

		public bool Selectable { get; set; } = true;

		public ElementStyle StyleNormal { get; set; }
	}

	/// <summary>The cells of a node.</summary>
	public class CellCollection : CollectionBase
	{
		private readonly Node owner;

		internal CellCollection(Node owner)
		{
			this.owner = owner;
		}

		public Cell this[int index] => (Cell)List[index];

		public int Add(Cell cell)
		{
			return List.Add(cell);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((Cell)value).Owner = owner;
			owner.UpdateView();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((Cell)value).Owner = null;
			owner.UpdateView();
		}
	}

	/// <summary>Width of a column.</summary>
	public class ColumnWidth
	{
		public int Absolute { get; set; }
	}

	/// <summary>A column of the tree.</summary>
	public class ColumnHeader
	{
		public bool Editable { get; set; } = true;

		public ColumnWidth Width { get; } = new ColumnWidth();
	}

	/// <summary>The columns of the tree.</summary>
	public class ColumnHeaderCollection : CollectionBase
	{
		public ColumnHeader this[int index] => (ColumnHeader)List[index];

		public int Add(ColumnHeader column)
		{
			return List.Add(column);
		}
	}

	/// <summary>The named styles of a tree.</summary>
	public class ElementStyleCollection : CollectionBase
	{
		public ElementStyle this[int index] => (ElementStyle)List[index];

		/// <summary>The style with the given name, or null.</summary>
		public ElementStyle this[string name]
		{
			get
			{
				foreach (ElementStyle style in List)
				{
					if (style.Name == name)
						return style;
				}
				return null;
			}
		}

		public int Add(ElementStyle style)
		{
			return List.Add(style);
		}

		public void Remove(ElementStyle style)
		{
			List.Remove(style);
		}
	}

	/// <summary>The lines between nodes.</summary>
	public class NodeConnector : Component
	{
		public Color LineColor { get; set; }
	}
}
