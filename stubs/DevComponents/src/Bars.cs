/*
 * Stand-in for the DevComponents DotNetBar library: the controls that host items - the ribbon with
 * its tabs and panels, ribbon bars, plain bars, context menus, the navigation pane and the tab control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// A bar of items (a toolbar or status bar) shown as a tool strip.
	/// </summary>
	public class Bar : Control, IItemHost
	{
		internal readonly ItemStrip Strip;

		public Bar()
		{
			Items = new SubItemsCollection(this);
			Strip = new ItemStrip(() => Items);
			Strip.Dock = DockStyle.Fill;
			Controls.Add(Strip);
		}

		/// <summary>The items of the bar.</summary>
		public SubItemsCollection Items { get; }

		public eDotNetBarStyle Style { get; set; }

		protected override Size DefaultSize => new Size(200, 25);

		Control IItemHost.HostControl => this;

		void IItemHost.ItemsChanged()
		{
			Strip.Invalidated();
		}

		void IItemHost.ItemClicked(BaseItem item)
		{
		}
	}

	/// <summary>
	/// Holds the items used as context menus and assigns them to controls; it is not shown itself.
	/// </summary>
	public class ContextMenuBar : Bar
	{
		private readonly Dictionary<BaseItem, ItemContextMenu> menus = new Dictionary<BaseItem, ItemContextMenu>();

		public ContextMenuBar()
		{
			Visible = false;
		}

		/// <summary>
		/// Makes the item's sub-items the menu shown when the control is right-clicked; null removes it.
		/// </summary>
		public void SetContextMenuEx(Control control, BaseItem item)
		{
			if (control == null)
				return;
			if (item == null)
			{
				if (control.ContextMenuStrip is ItemContextMenu)
					control.ContextMenuStrip = null;
				return;
			}
			ItemContextMenu menu;
			if (!menus.TryGetValue(item, out menu) || menu.IsDisposed)
			{
				menu = new ItemContextMenu(item);
				menus[item] = menu;
			}
			control.ContextMenuStrip = menu;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (ItemContextMenu menu in menus.Values)
					menu.Dispose();
				menus.Clear();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A context menu filled from an item's sub-items each time it opens, after the item's PopupOpen.
	/// </summary>
	internal class ItemContextMenu : ContextMenuStrip
	{
		internal ItemContextMenu(BaseItem item)
		{
			Item = item;
		}

		internal BaseItem Item { get; }

		protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
		{
			ButtonItem button = Item as ButtonItem;
			if (button != null && !button.OnPopupOpen())
			{
				e.Cancel = true;
				return;
			}
			ItemViews.Fill(Items, Item.SubItems, true);
			e.Cancel = Items.Count == 0;
			base.OnOpening(e);
		}

		protected override void OnOpened(EventArgs e)
		{
			base.OnOpened(e);
			(Item as ButtonItem)?.OnExpandChange();
		}

		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			base.OnClosed(e);
			ButtonItem button = Item as ButtonItem;
			if (button != null)
			{
				button.OnExpandChange();
				button.OnPopupClose();
			}
		}
	}

	/// <summary>
	/// A group of items on a ribbon panel, with its title underneath.
	/// </summary>
	public class RibbonBar : Control, IItemHost
	{
		internal readonly ItemStrip Strip;
		private readonly Label title;

		public RibbonBar()
		{
			Items = new SubItemsCollection(this);
			Strip = new ItemStrip(() => Items);
			Strip.Dock = DockStyle.Fill;
			Strip.ImageScalingSize = new Size(32, 32);
			Strip.LayoutStyle = ToolStripLayoutStyle.Flow;
			title = new Label();
			title.Dock = DockStyle.Bottom;
			title.Height = 16;
			title.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(Strip);
			Controls.Add(title);
		}

		/// <summary>The items of the bar.</summary>
		public SubItemsCollection Items { get; }

		public eDotNetBarStyle Style { get; set; }

		/// <summary>Title shown under the items.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				title.Text = Markup.ToPlain(value);
			}
		}

		protected override Size DefaultSize => new Size(100, 90);

		public override Size GetPreferredSize(Size proposedSize)
		{
			Strip.Build();
			int width = Math.Max(Strip.GetPreferredSize(Size.Empty).Width, TextRenderer.MeasureText(title.Text, title.Font).Width) + 6;
			return new Size(width, Height);
		}

		Control IItemHost.HostControl => this;

		void IItemHost.ItemsChanged()
		{
			Strip.Invalidated();
		}

		void IItemHost.ItemClicked(BaseItem item)
		{
		}
	}

	/// <summary>
	/// The panel of a ribbon tab; holds the tab's ribbon bars.
	/// </summary>
	public class RibbonPanel : PanelEx
	{
	}

	/// <summary>
	/// The ribbon: a strip with the application button, quick-access items and tabs, and under it the
	/// panel of the selected tab.
	/// </summary>
	public class RibbonControl : ContainerControl, IItemHost
	{
		private readonly ItemStrip strip;
		private RibbonTabItem selected;
		private bool expanded = true;
		private int expandedHeight;

		public RibbonControl()
		{
			Items = new SubItemsCollection(this);
			QuickToolbarItems = new SubItemsCollection(this);
			strip = new ItemStrip(AllItems);
			strip.Dock = DockStyle.Top;
			Controls.Add(strip);
		}

		/// <summary>Raised when another tab is selected.</summary>
		public event EventHandler SelectedRibbonTabChanged;

		/// <summary>Raised when the ribbon is expanded or collapsed.</summary>
		public event EventHandler ExpandedChanged;

		/// <summary>Tabs and other items of the ribbon strip.</summary>
		public SubItemsCollection Items { get; }

		/// <summary>Items of the quick-access toolbar, shown before the tabs.</summary>
		public SubItemsCollection QuickToolbarItems { get; }

		/// <summary>The strip that shows the tabs.</summary>
		public Control RibbonStrip => strip;

		public Font RibbonStripFont
		{
			get { return strip.Font; }
			set { strip.Font = value; }
		}

		/// <summary>Layout of the quick-access toolbar, kept as the program set it.</summary>
		public string QatLayout { get; set; } = string.Empty;

		public bool QatPositionedBelowRibbon { get; set; }

		public eDotNetBarStyle Style { get; set; }

		/// <summary>The selected tab; selecting one shows its panel.</summary>
		public RibbonTabItem SelectedRibbonTabItem
		{
			get { return selected; }
			set
			{
				if (selected == value)
					return;
				Select(value);
				SelectedRibbonTabChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>False shows the tab strip alone.</summary>
		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;
				expanded = value;
				if (!value)
				{
					expandedHeight = Height;
					Height = strip.Height;
				}
				else if (expandedHeight > 0)
				{
					Height = expandedHeight;
				}
				ShowSelectedPanel();
				ExpandedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override Size DefaultSize => new Size(600, 150);

		Control IItemHost.HostControl => strip;

		void IItemHost.ItemsChanged()
		{
			strip.Invalidated();
			if (selected == null)
			{
				// the first tab is selected by default, without SelectedRibbonTabChanged
				foreach (BaseItem item in Items)
				{
					if (item is RibbonTabItem tab && tab.Shown)
					{
						Select(tab);
						break;
					}
				}
			}
		}

		void IItemHost.ItemClicked(BaseItem item)
		{
			if (item is RibbonTabItem tab)
			{
				SelectedRibbonTabItem = tab;
				if (!expanded)
					Expanded = true;
			}
		}

		/// <summary>A tab or tab group was shown or hidden.</summary>
		internal void TabVisibilityChanged()
		{
			ShowSelectedPanel();
		}

		private void Select(RibbonTabItem value)
		{
			selected = value;
			foreach (BaseItem item in Items)
			{
				if (item is RibbonTabItem tab)
					tab.Checked = tab == value;
			}
			ShowSelectedPanel();
		}

		private IEnumerable AllItems()
		{
			List<BaseItem> all = new List<BaseItem>();
			foreach (BaseItem item in Items)
			{
				if (item is Office2007StartButton)
					all.Add(item);
			}
			foreach (BaseItem item in QuickToolbarItems)
				all.Add(item);
			foreach (BaseItem item in Items)
			{
				if (!(item is Office2007StartButton))
					all.Add(item);
			}
			return all;
		}

		private void ShowSelectedPanel()
		{
			foreach (BaseItem item in Items)
			{
				if (item is RibbonTabItem tab && tab.Panel != null)
				{
					bool show = expanded && tab == selected && tab.Shown;
					tab.Panel.Visible = show;
					if (show)
						tab.Panel.BringToFront();
				}
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != strip)
			{
				e.Control.Dock = DockStyle.Fill;
				strip.SendToBack();
				ShowSelectedPanel();
			}
		}
	}

	/// <summary>
	/// A panel of the navigation pane, shown while its button is checked.
	/// </summary>
	public class NavigationPanePanel : PanelEx
	{
		/// <summary>The button that shows this panel.</summary>
		public BaseItem ParentItem { get; set; }
	}

	/// <summary>
	/// A side pane with a title and buttons at the bottom; the checked button's panel fills the rest.
	/// </summary>
	public class NavigationPane : ContainerControl, IItemHost
	{
		private readonly ItemStrip strip;

		public NavigationPane()
		{
			Items = new SubItemsCollection(this);
			TitlePanel = new PanelEx();
			TitlePanel.Dock = DockStyle.Top;
			TitlePanel.Height = 26;
			strip = new ItemStrip(() => Items);
			strip.Dock = DockStyle.Bottom;
			Controls.Add(TitlePanel);
			Controls.Add(strip);
		}

		/// <summary>The navigation buttons.</summary>
		public SubItemsCollection Items { get; }

		/// <summary>The title above the panels.</summary>
		public PanelEx TitlePanel { get; }

		public eDotNetBarStyle Style { get; set; }

		/// <summary>The checked navigation button, or null.</summary>
		public ButtonItem CheckedButton
		{
			get
			{
				foreach (BaseItem item in Items)
				{
					if (item is ButtonItem button && button.Checked)
						return button;
				}
				return null;
			}
		}

		/// <summary>Lays the pane out again.</summary>
		public void RecalcLayout()
		{
			strip.Build();
			ShowCheckedPanel();
			PerformLayout();
		}

		/// <summary>Writes the order, visibility and checked state of the buttons to a file.</summary>
		public void SaveLayout(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("navigationpane");
			doc.AppendChild(root);
			foreach (BaseItem item in Items)
			{
				XmlElement e = doc.CreateElement("item");
				e.SetAttribute("name", item.Name ?? string.Empty);
				e.SetAttribute("visible", item.Visible ? "1" : "0");
				e.SetAttribute("checked", item is ButtonItem b && b.Checked ? "1" : "0");
				root.AppendChild(e);
			}
			doc.Save(fileName);
		}

		/// <summary>Restores what SaveLayout wrote; a missing or unreadable file changes nothing.</summary>
		public void LoadLayout(string fileName)
		{
			if (!File.Exists(fileName))
				return;
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(fileName);
			}
			catch (XmlException)
			{
				return;
			}
			int position = 0;
			foreach (XmlElement e in doc.SelectNodes("/navigationpane/item"))
			{
				int index = Items.IndexOf(e.GetAttribute("name"));
				if (index < 0)
					continue;
				BaseItem item = Items[index];
				item.Visible = e.GetAttribute("visible") != "0";
				if (item is ButtonItem button && e.GetAttribute("checked") == "1")
					Check(button);
				if (index != position && position < Items.Count)
				{
					Items.Remove(item);
					Items.Insert(position, item);
				}
				position++;
			}
		}

		Control IItemHost.HostControl => this;

		void IItemHost.ItemsChanged()
		{
			strip.Invalidated();
			if (CheckedButton == null)
			{
				foreach (BaseItem item in Items)
				{
					if (item is ButtonItem button)
					{
						Check(button);
						break;
					}
				}
			}
		}

		void IItemHost.ItemClicked(BaseItem item)
		{
			if (item is ButtonItem button)
				Check(button);
		}

		private void Check(ButtonItem button)
		{
			foreach (BaseItem item in Items)
			{
				if (item is ButtonItem other && other != button)
					other.Checked = false;
			}
			button.Checked = true;
			ShowCheckedPanel();
		}

		private void ShowCheckedPanel()
		{
			ButtonItem checkedButton = CheckedButton;
			foreach (Control control in Controls)
			{
				if (control is NavigationPanePanel panel)
				{
					panel.Visible = panel.ParentItem == checkedButton;
					if (panel.Visible)
						panel.BringToFront();
				}
			}
			if (checkedButton != null)
				TitlePanel.Text = Markup.ToPlain(checkedButton.Text);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is NavigationPanePanel)
			{
				e.Control.Dock = DockStyle.Fill;
				strip.SendToBack();
				TitlePanel.SendToBack();
				ShowCheckedPanel();
			}
		}
	}

	/// <summary>
	/// The panel of a tab of a SuperTabControl.
	/// </summary>
	public class SuperTabControlPanel : Panel
	{
		/// <summary>The tab that shows this panel.</summary>
		public SuperTabItem TabItem { get; set; }
	}

	/// <summary>
	/// A tab control: a strip of tabs over the selected tab's panel.
	/// </summary>
	public class SuperTabControl : Control, IItemHost
	{
		private readonly ItemStrip strip;
		private SuperTabItem selected;

		public SuperTabControl()
		{
			Tabs = new SubItemsCollection(this);
			strip = new ItemStrip(() => Tabs);
			strip.Dock = DockStyle.Top;
			Controls.Add(strip);
		}

		/// <summary>Raised when another tab is selected.</summary>
		public event EventHandler SelectedTabChanged;

		/// <summary>The tabs.</summary>
		public SubItemsCollection Tabs { get; }

		public eDotNetBarStyle Style { get; set; }

		/// <summary>The selected tab; selecting one shows its panel.</summary>
		public SuperTabItem SelectedTab
		{
			get { return selected; }
			set
			{
				if (selected == value)
					return;
				selected = value;
				ShowSelected();
				SelectedTabChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		Control IItemHost.HostControl => this;

		void IItemHost.ItemsChanged()
		{
			strip.Invalidated();
			if (selected == null && Tabs.Count > 0)
			{
				// the first tab is selected by default, without SelectedTabChanged
				selected = Tabs[0] as SuperTabItem;
				ShowSelected();
			}
		}

		void IItemHost.ItemClicked(BaseItem item)
		{
			if (item is SuperTabItem tab)
				SelectedTab = tab;
		}

		private void ShowSelected()
		{
			foreach (BaseItem item in Tabs)
			{
				if (item is SuperTabItem tab)
				{
					foreach (ToolStripItem view in tab.Views)
					{
						if (view is ToolStripButton button)
							button.Checked = tab == selected;
					}
					if (tab.AttachedControl != null)
					{
						tab.AttachedControl.Visible = tab == selected;
						if (tab == selected)
							tab.AttachedControl.BringToFront();
					}
				}
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control != strip)
			{
				e.Control.Dock = DockStyle.Fill;
				strip.SendToBack();
				ShowSelected();
			}
		}
	}
}
