/*
 * Stand-in for the DevComponents DotNetBar library: the item model of ribbons, bars and menus.
 * Items are components kept in ordered collections; the control that hosts them shows each one
 * as a Windows Forms tool strip item, and a click on it (or RaiseClick from code) runs the item's
 * click: check state, Click event, the host's reaction (a tab selects itself) and the command.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// A control that shows items and reacts to their clicks.
	/// </summary>
	internal interface IItemHost
	{
		/// <summary>Items were added, removed or moved.</summary>
		void ItemsChanged();

		/// <summary>An item was clicked, by the user or through RaiseClick.</summary>
		void ItemClicked(BaseItem item);

		/// <summary>The control that shows the items.</summary>
		Control HostControl { get; }
	}

	/// <summary>
	/// The ordered sub-items of an item, or the items of a host control; items are found by index or by name.
	/// </summary>
	public class SubItemsCollection : CollectionBase
	{
		internal SubItemsCollection(object owner)
		{
			Owner = owner;
		}

		/// <summary>The item or host control the collection belongs to.</summary>
		internal object Owner { get; }

		public BaseItem this[int index] => (BaseItem)List[index];

		/// <summary>The item with the given name, or null.</summary>
		public BaseItem this[string name]
		{
			get
			{
				int index = IndexOf(name);
				return index < 0 ? null : this[index];
			}
		}

		public int Add(BaseItem item)
		{
			return List.Add(item);
		}

		/// <summary>Puts the item at the given place.</summary>
		public void Add(BaseItem item, int index)
		{
			List.Insert(index, item);
		}

		public void AddRange(BaseItem[] items)
		{
			foreach (BaseItem item in items)
			{
				InnerList.Add(item);
				Attach(item);
			}
			Changed();
		}

		public void Insert(int index, BaseItem item)
		{
			List.Insert(index, item);
		}

		public void Remove(BaseItem item)
		{
			List.Remove(item);
		}

		public bool Contains(BaseItem item)
		{
			return List.Contains(item);
		}

		public int IndexOf(BaseItem item)
		{
			return List.IndexOf(item);
		}

		/// <summary>Place of the item with the given name, or -1.</summary>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Name == name)
					return i;
			}
			return -1;
		}

		protected override void OnValidate(object value)
		{
			if (!(value is BaseItem))
				throw new ArgumentException("Only items can be added.", nameof(value));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			Attach((BaseItem)value);
			Changed();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Detach((BaseItem)value);
			Changed();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			Detach((BaseItem)oldValue);
			Attach((BaseItem)newValue);
			Changed();
		}

		protected override void OnClear()
		{
			foreach (BaseItem item in InnerList)
				Detach(item);
		}

		protected override void OnClearComplete()
		{
			Changed();
		}

		private void Attach(BaseItem item)
		{
			if (item.ParentCollection != null && item.ParentCollection != this)
				item.ParentCollection.Remove(item);
			item.ParentCollection = this;
		}

		private void Detach(BaseItem item)
		{
			if (item.ParentCollection == this)
				item.ParentCollection = null;
			item.DisposeViews();
		}

		private void Changed()
		{
			if (Owner is BaseItem owner)
				owner.StructureChanged();
			else if (Owner is IItemHost host)
				host.ItemsChanged();
		}
	}

	/// <summary>
	/// An item of a ribbon, bar or menu: text, state, sub-items and a Click event.
	/// </summary>
	public class BaseItem : Component
	{
		private string text = string.Empty;
		private bool visible = true;
		private bool enabled = true;
		private string tooltip;

		/// <summary>The tool strip items that show this item.</summary>
		internal readonly System.Collections.Generic.List<ToolStripItem> Views = new System.Collections.Generic.List<ToolStripItem>();

		public BaseItem()
		{
			SubItems = new SubItemsCollection(this);
		}

		public BaseItem(string name) : this()
		{
			Name = name;
		}

		public BaseItem(string name, string text) : this(name)
		{
			Text = text;
		}

		/// <summary>Raised when the item is clicked or RaiseClick is called.</summary>
		public event EventHandler Click;

		/// <summary>Raised when the mouse rests on the item.</summary>
		internal event EventHandler MouseHover;

		/// <summary>The collection the item is in.</summary>
		internal SubItemsCollection ParentCollection { get; set; }

		public string Name { get; set; }

		public object Tag { get; set; }

		/// <summary>Shown text; may hold markup.</summary>
		public virtual string Text
		{
			get { return text; }
			set
			{
				text = value ?? string.Empty;
				UpdateViews();
			}
		}

		public virtual bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				UpdateViews();
			}
		}

		public virtual bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				UpdateViews();
			}
		}

		/// <summary>Puts a separator before the item.</summary>
		public bool BeginGroup { get; set; }

		/// <summary>Plain tooltip text.</summary>
		public string Tooltip
		{
			get { return tooltip; }
			set
			{
				tooltip = value;
				UpdateViews();
			}
		}

		/// <summary>The items shown under this one.</summary>
		public SubItemsCollection SubItems { get; }

		/// <summary>The item this one is a sub-item of, or null.</summary>
		public BaseItem Parent => ParentCollection?.Owner as BaseItem;

		/// <summary>The control that shows the item, or null.</summary>
		public object ContainerControl => Host?.HostControl;

		/// <summary>Where the item is shown, in the coordinates of its container control.</summary>
		public Rectangle DisplayRectangle
		{
			get
			{
				foreach (ToolStripItem view in Views)
				{
					if (view.Owner != null && view.Available)
						return view.Bounds;
				}
				return Rectangle.Empty;
			}
		}

		/// <summary>The host control the item is shown in, found through its parents.</summary>
		internal IItemHost Host
		{
			get
			{
				object owner = ParentCollection?.Owner;
				if (owner is IItemHost host)
					return host;
				return (owner as BaseItem)?.Host;
			}
		}

		/// <summary>True when someone listens to Click.</summary>
		internal bool HasClickHandlers => Click != null;

		/// <summary>Runs the item's click as a user's click would.</summary>
		public virtual void RaiseClick()
		{
			OnClick(EventArgs.Empty);
		}

		/// <summary>Shows the current state again.</summary>
		public void Refresh()
		{
			UpdateViews();
		}

		protected virtual void OnClick(EventArgs e)
		{
			Click?.Invoke(this, e);
			Host?.ItemClicked(this);
		}

		internal void OnMouseHover()
		{
			MouseHover?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Shows the item's state on each of its views.</summary>
		internal void UpdateViews()
		{
			foreach (ToolStripItem view in Views.ToArray())
				ItemViews.Update(this, view);
		}

		/// <summary>Sub-items were added or removed.</summary>
		internal virtual void StructureChanged()
		{
			Host?.ItemsChanged();
		}

		internal void DisposeViews()
		{
			foreach (ToolStripItem view in Views.ToArray())
				view.Dispose();
			Views.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				DisposeViews();
			base.Dispose(disposing);
		}

		public override string ToString()
		{
			return Markup.ToPlain(Text);
		}
	}

	/// <summary>
	/// An object whose click runs a command with a parameter.
	/// </summary>
	public interface ICommandSource
	{
		Command Command { get; set; }
		object CommandParameter { get; set; }
	}

	/// <summary>
	/// A command shared by several items; Executed is raised with the clicked item as sender.
	/// </summary>
	public class Command : Component
	{
		/// <summary>Raised when an item that runs this command is clicked.</summary>
		public event EventHandler Executed;

		internal void Execute(ICommandSource source)
		{
			Executed?.Invoke(source, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A button of a ribbon bar or menu; with sub-items it opens a menu.
	/// </summary>
	public class ButtonItem : BaseItem, ICommandSource
	{
		private bool isChecked;
		private Image image;
		private eImagePosition imagePosition;

		public ButtonItem()
		{
		}

		public ButtonItem(string name) : base(name)
		{
		}

		public ButtonItem(string name, string text) : base(name, text)
		{
		}

		/// <summary>Raised before the item's menu opens.</summary>
		public event PopupOpenEventHandler PopupOpen;

		/// <summary>Raised after the item's menu closed.</summary>
		public event EventHandler PopupClose;

		/// <summary>Raised when the item's menu opens or closes.</summary>
		public event EventHandler ExpandChange;

		/// <summary>Raised when Checked changes.</summary>
		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				UpdateViews();
				if (value && !string.IsNullOrEmpty(OptionGroup))
					UncheckGroup();
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Click checks the item (or toggles it when it has no option group).</summary>
		public bool AutoCheckOnClick { get; set; }

		/// <summary>Items of one option group are checked one at a time.</summary>
		public string OptionGroup { get; set; }

		public bool AutoCollapseOnClick { get; set; } = true;

		public eButtonStyle ButtonStyle { get; set; }

		public bool CanCustomize { get; set; } = true;

		public Command Command { get; set; }

		public object CommandParameter { get; set; }

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				UpdateViews();
			}
		}

		public eImagePosition ImagePosition
		{
			get { return imagePosition; }
			set
			{
				imagePosition = value;
				UpdateViews();
			}
		}

		/// <summary>Where the item's menu opens, in screen coordinates.</summary>
		public Point PopupLocation { get; set; }

		public eDotNetBarStyle Style { get; set; }

		/// <summary>True while the item's menu is open; setting it opens or closes the menu.</summary>
		public bool Expanded
		{
			get
			{
				foreach (ToolStripItem view in Views)
				{
					if (view is ToolStripDropDownItem drop && drop.DropDown.Visible)
						return true;
				}
				return false;
			}
			set
			{
				foreach (ToolStripItem view in Views)
				{
					if (view is ToolStripDropDownItem drop && view.Owner != null)
					{
						if (value)
							drop.ShowDropDown();
						else
							drop.HideDropDown();
						return;
					}
				}
			}
		}

		public override void RaiseClick()
		{
			if (AutoCheckOnClick)
				Checked = string.IsNullOrEmpty(OptionGroup) ? !Checked : true;
			OnClick(EventArgs.Empty);
			Command?.Execute(this);
		}

		/// <summary>Raises PopupOpen; false when a handler cancelled the menu.</summary>
		internal bool OnPopupOpen()
		{
			PopupOpenEventArgs e = new PopupOpenEventArgs();
			PopupOpen?.Invoke(this, e);
			return !e.Cancel;
		}

		internal void OnPopupClose()
		{
			PopupClose?.Invoke(this, EventArgs.Empty);
		}

		internal void OnExpandChange()
		{
			ExpandChange?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Unchecks the other items of the option group in the same menu or bar.</summary>
		private void UncheckGroup()
		{
			SubItemsCollection scope = ParentCollection;
			while (scope != null && scope.Owner is ItemContainer container && container.ParentCollection != null)
				scope = container.ParentCollection;
			if (scope != null)
				UncheckGroup(scope);
		}

		private void UncheckGroup(SubItemsCollection items)
		{
			foreach (BaseItem item in items)
			{
				if (item is ButtonItem button && button != this && button.OptionGroup == OptionGroup)
					button.Checked = false;
				if (item is ItemContainer)
					UncheckGroup(item.SubItems);
			}
		}
	}

	/// <summary>
	/// Groups items inside a bar or menu; its items are shown in its place.
	/// </summary>
	public class ItemContainer : BaseItem
	{
		public eOrientation LayoutOrientation { get; set; }
	}

	/// <summary>
	/// A gallery of buttons; in a bar it opens as a menu of its items.
	/// </summary>
	public class GalleryContainer : ItemContainer
	{
		/// <summary>Brings the item into view.</summary>
		public void EnsureVisible(BaseItem item)
		{
			if (item == null || !SubItems.Contains(item))
				return;
			foreach (ToolStripItem view in item.Views)
			{
				if (view.Owner is ToolStripDropDownMenu menu && menu.Visible)
					menu.ScrollControlIntoView(null);
			}
		}
	}

	/// <summary>A text (and image) without a click action of its own.</summary>
	public class LabelItem : BaseItem
	{
		private Image image;

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				UpdateViews();
			}
		}
	}

	/// <summary>A text box inside a bar.</summary>
	public class TextBoxItem : BaseItem
	{
		private string shownText = string.Empty;

		/// <summary>Raised when the text changes.</summary>
		public event EventHandler TextChanged;

		public event KeyPressEventHandler KeyPress;

		public event KeyEventHandler KeyDown;

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				SetText(base.Text);
			}
		}

		/// <summary>Takes the text typed into a view.</summary>
		internal void SetText(string value)
		{
			if (shownText == value)
				return;
			shownText = value;
			if (base.Text != value)
				base.Text = value;
			TextChanged?.Invoke(this, EventArgs.Empty);
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			KeyPress?.Invoke(this, e);
		}

		internal void OnKeyDown(KeyEventArgs e)
		{
			KeyDown?.Invoke(this, e);
		}
	}

	/// <summary>A check box inside a bar or menu.</summary>
	public class CheckBoxItem : BaseItem
	{
		private bool isChecked;

		/// <summary>Raised when Checked changes.</summary>
		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				UpdateViews();
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public override void RaiseClick()
		{
			Checked = !Checked;
			base.RaiseClick();
		}
	}

	/// <summary>An entry of a combo box; shows its text.</summary>
	public class ComboBoxItem : BaseItem
	{
	}

	/// <summary>The quick-access toolbar's customize button; not shown by the stand-in.</summary>
	public class QatCustomizeItem : BaseItem
	{
	}

	/// <summary>
	/// A button whose menu offers colours; the colour under the mouse is previewed.
	/// </summary>
	public class ColorPickerDropDown : ButtonItem
	{
		private Color selectedColor = Color.Empty;

		/// <summary>Raised while the mouse rests on a colour of the menu.</summary>
		public event ColorPreviewEventHandler ColorPreview;

		/// <summary>Raised each time SelectedColor is set, by the user or by code, also to the same colour.</summary>
		public event EventHandler SelectedColorChanged;

		public Color SelectedColor
		{
			get { return selectedColor; }
			set
			{
				selectedColor = value;
				SelectedColorChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal void OnColorPreview(Color color)
		{
			ColorPreview?.Invoke(this, new ColorPreviewEventArgs(color));
		}
	}

	/// <summary>The application button at the left of the ribbon; its sub-items form the application menu.</summary>
	public class Office2007StartButton : ButtonItem
	{
		public eButtonColor ColorTable { get; set; }
	}

	/// <summary>
	/// A tab of the ribbon; clicking it selects it and shows its panel.
	/// </summary>
	public class RibbonTabItem : ButtonItem
	{
		private RibbonTabItemGroup group;

		/// <summary>The panel shown while this tab is selected.</summary>
		public RibbonPanel Panel { get; set; }

		/// <summary>The coloured group the tab belongs to, or null.</summary>
		public RibbonTabItemGroup Group
		{
			get { return group; }
			set
			{
				group?.Tabs.Remove(this);
				group = value;
				group?.Tabs.Add(this);
				UpdateViews();
			}
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				base.Visible = value;
				(Host as RibbonControl)?.TabVisibilityChanged();
			}
		}

		/// <summary>Shown only while the tab and its group are visible.</summary>
		internal bool Shown => Visible && (group == null || group.Visible);

		/// <summary>The ribbon selects the tab before the tab's Click handlers run.</summary>
		protected override void OnClick(EventArgs e)
		{
			Host?.ItemClicked(this);
			base.OnClick(e);
		}
	}

	/// <summary>
	/// A named group of ribbon tabs that is shown or hidden together.
	/// </summary>
	public class RibbonTabItemGroup : Component
	{
		private bool visible = true;

		internal readonly System.Collections.Generic.List<RibbonTabItem> Tabs = new System.Collections.Generic.List<RibbonTabItem>();

		public string GroupTitle { get; set; }

		/// <summary>Hides or shows the group's tabs.</summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				foreach (RibbonTabItem tab in Tabs.ToArray())
				{
					tab.UpdateViews();
					(tab.Host as RibbonControl)?.TabVisibilityChanged();
				}
			}
		}

		/// <summary>True when the selected tab belongs to this group.</summary>
		public bool IsTabFromGroupSelected
		{
			get
			{
				foreach (RibbonTabItem tab in Tabs)
				{
					if (tab.Host is RibbonControl ribbon && ribbon.SelectedRibbonTabItem == tab)
						return true;
				}
				return false;
			}
		}
	}

	/// <summary>A tab of a SuperTabControl with the panel it shows.</summary>
	public class SuperTabItem : BaseItem
	{
		/// <summary>The panel shown while the tab is selected.</summary>
		public Control AttachedControl { get; set; }
	}

	/// <summary>A tab item (named by the program only through an alias).</summary>
	public class TabItem : Component
	{
	}

	/// <summary>A check box (named by the program only through an alias).</summary>
	public class CheckBox : System.Windows.Forms.CheckBox
	{
	}

	/// <summary>A radio button (named by the program only through an alias).</summary>
	public class RadioButton : System.Windows.Forms.RadioButton
	{
	}
}
