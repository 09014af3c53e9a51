/*
 * Stand-in for the DevComponents DotNetBar library: shows items as Windows Forms tool strip items.
 * Buttons become tool strip buttons or menu entries, items with sub-items open drop-down menus that
 * are filled afresh each time they open (after PopupOpen), containers show their items in place.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
	/// <summary>
	/// Builds and refreshes the tool strip items that show items.
	/// </summary>
	internal static class ItemViews
	{
		private static readonly Color[] Palette =
		{
			Color.Black, Color.DimGray, Color.Gray, Color.Silver, Color.White, Color.DarkRed, Color.Red, Color.Orange,
			Color.Gold, Color.Yellow, Color.DarkGreen, Color.Green, Color.LightGreen, Color.Teal, Color.SkyBlue,
			Color.RoyalBlue, Color.Navy, Color.Indigo, Color.Purple, Color.Pink
		};

		/// <summary>Replaces the tool strip items by views of the given items.</summary>
		internal static void Fill(ToolStripItemCollection target, IEnumerable items, bool inMenu)
		{
			ToolStripItem[] old = new ToolStripItem[target.Count];
			target.CopyTo(old, 0);
			target.Clear();
			foreach (ToolStripItem view in old)
				view.Dispose();
			Append(target, items, inMenu);
		}

		private static void Append(ToolStripItemCollection target, IEnumerable items, bool inMenu)
		{
			foreach (BaseItem item in items)
			{
				// Nested ItemContainer items are shown one after another in the same strip or
				// menu, so LayoutOrientation has no effect in this stub, unlike DotNetBar, where
				// an ItemContainer lays its items out in its own horizontal or vertical block.
				if (item is ItemContainer && !(item is GalleryContainer && !inMenu))
				{
					if (inMenu && target.Count > 0 && item.SubItems.Count > 0 && !(target[target.Count - 1] is ToolStripSeparator))
						target.Add(new ToolStripSeparator());
					Append(target, item.SubItems, inMenu);
					continue;
				}
				ToolStripItem view = Create(item, inMenu);
				if (view == null)
					continue;
				if (item.BeginGroup && target.Count > 0)
					target.Add(new ToolStripSeparator());
				target.Add(view);
			}
		}

		/// <summary>A new view of the item, or null for items that are not shown.</summary>
		internal static ToolStripItem Create(BaseItem item, bool inMenu)
		{
			ToolStripItem view;
			if (item is QatCustomizeItem)
				return null;
			if (item is LabelItem)
			{
				view = new ToolStripLabel();
			}
			else if (item is TextBoxItem textItem)
			{
				ToolStripTextBox box = new ToolStripTextBox();
				box.TextChanged += (s, e) => textItem.SetText(box.Text);
				box.KeyPress += (s, e) => textItem.OnKeyPress(e);
				box.KeyDown += (s, e) => textItem.OnKeyDown(e);
				view = box;
			}
			else if (item is ColorPickerDropDown picker)
			{
				view = CreateColorPicker(picker, inMenu);
			}
			else if (item.SubItems.Count > 0 || item is GalleryContainer)
			{
				view = CreateDropDown(item, inMenu);
			}
			else
			{
				view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
				view.Click += (s, e) => item.RaiseClick();
			}
			view.Tag = item;
			view.MouseHover += (s, e) => item.OnMouseHover();
			item.Views.Add(view);
			view.Disposed += (s, e) => item.Views.Remove(view);
			Update(item, view);
			return view;
		}

		private static ToolStripItem CreateDropDown(BaseItem item, bool inMenu)
		{
			ToolStripDropDownItem drop;
			if (inMenu)
			{
				drop = new ToolStripMenuItem();
				drop.Click += (s, e) =>
				{
					if (item.HasClickHandlers || (item as ButtonItem)?.Command != null)
						item.RaiseClick();
				};
			}
			else if (item.HasClickHandlers)
			{
				ToolStripSplitButton split = new ToolStripSplitButton();
				split.ButtonClick += (s, e) => item.RaiseClick();
				drop = split;
			}
			else
			{
				drop = new ToolStripDropDownButton();
			}
			// a placeholder gives the menu its arrow until it is filled on opening
			drop.DropDownItems.Add(new ToolStripMenuItem(" "));
			drop.DropDown.Opening += (s, e) =>
			{
				ButtonItem button = item as ButtonItem;
				if (button != null && !button.OnPopupOpen())
				{
					e.Cancel = true;
					return;
				}
				Fill(drop.DropDownItems, item.SubItems, true);
				e.Cancel = drop.DropDownItems.Count == 0;
			};
			drop.DropDownOpened += (s, e) => (item as ButtonItem)?.OnExpandChange();
			drop.DropDownClosed += (s, e) =>
			{
				ButtonItem button = item as ButtonItem;
				if (button != null)
				{
					button.OnExpandChange();
					button.OnPopupClose();
				}
			};
			return drop;
		}

		private static ToolStripItem CreateColorPicker(ColorPickerDropDown picker, bool inMenu)
		{
			ToolStripDropDownItem drop = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
			drop.DropDownItems.Add(new ToolStripMenuItem(" "));
			drop.DropDown.Opening += (s, e) =>
			{
				if (!picker.OnPopupOpen())
				{
					e.Cancel = true;
					return;
				}
				Fill(drop.DropDownItems, picker.SubItems, true);
				if (drop.DropDownItems.Count > 0)
					drop.DropDownItems.Add(new ToolStripSeparator());
				foreach (Color color in Palette)
				{
					Color c = color;
					ToolStripMenuItem entry = new ToolStripMenuItem(c.Name, Swatch(c));
					entry.Checked = picker.SelectedColor.ToArgb() == c.ToArgb();
					entry.MouseEnter += (o, a) => picker.OnColorPreview(c);
					entry.Click += (o, a) => Choose(picker, c);
					drop.DropDownItems.Add(entry);
				}
				ToolStripMenuItem more = new ToolStripMenuItem("More Colors...");
				more.Click += (o, a) =>
				{
					using (ColorDialog dialog = new ColorDialog())
					{
						dialog.Color = picker.SelectedColor;
						if (dialog.ShowDialog() == DialogResult.OK)
							Choose(picker, dialog.Color);
					}
				};
				drop.DropDownItems.Add(more);
				e.Cancel = false;
			};
			drop.DropDownOpened += (s, e) => picker.OnExpandChange();
			drop.DropDownClosed += (s, e) =>
			{
				picker.OnExpandChange();
				picker.OnPopupClose();
			};
			return drop;
		}

		private static void Choose(ColorPickerDropDown picker, Color color)
		{
			picker.SelectedColor = color;
			picker.RaiseClick();
		}

		private static Image Swatch(Color color)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				using (SolidBrush brush = new SolidBrush(color))
					g.FillRectangle(brush, 0, 0, 16, 16);
				g.DrawRectangle(Pens.Gray, 0, 0, 15, 15);
			}
			return bitmap;
		}

		/// <summary>Shows the item's current state on the view.</summary>
		internal static void Update(BaseItem item, ToolStripItem view)
		{
			string text = Markup.ToPlain(item.Text);
			if (view is ToolStripTextBox box)
			{
				if (box.Text != item.Text)
					box.Text = item.Text;
			}
			else if (view.Text != text)
			{
				view.Text = text;
			}
			bool available = item.Visible && !(item is RibbonTabItem tab && !tab.Shown);
			if (view.Available != available)
			{
				view.Available = available;
				// Mono lays the strip out again only for an item it has laid out before
				view.Owner?.PerformLayout();
			}
			view.Enabled = item.Enabled;
			view.ToolTipText = item.Tooltip;
			Image image = null;
			bool isChecked = false;
			if (item is ButtonItem button)
			{
				image = button.Image;
				isChecked = button.Checked;
				if (button.ImagePosition == eImagePosition.Top)
					view.TextImageRelation = TextImageRelation.ImageAboveText;
				else if (button.ImagePosition == eImagePosition.Bottom)
					view.TextImageRelation = TextImageRelation.TextAboveImage;
				else if (button.ImagePosition == eImagePosition.Right)
					view.TextImageRelation = TextImageRelation.TextBeforeImage;
			}
			else if (item is LabelItem label)
			{
				image = label.Image;
			}
			else if (item is CheckBoxItem check)
			{
				isChecked = check.Checked;
			}
			else if (item is SuperTabItem tabItem)
			{
				isChecked = (tabItem.Host as SuperTabControl)?.SelectedTab == tabItem;
			}
			if (!(view is ToolStripTextBox) && view.Image != image)
				view.Image = image;
			if (view is ToolStripButton strip)
				strip.Checked = isChecked;
			else if (view is ToolStripMenuItem entry)
				entry.Checked = isChecked;
			else if (view is ToolStripDropDownButton drop && isChecked)
				drop.BackColor = SystemColors.ControlLight;
		}
	}

	/// <summary>
	/// A tool strip that shows a list of items and rebuilds itself when the list changes.
	/// </summary>
	internal class ItemStrip : ToolStrip
	{
		private bool dirty = true;
		private bool pending;
		private readonly Func<IEnumerable> source;

		internal ItemStrip(Func<IEnumerable> source)
		{
			this.source = source;
			GripStyle = ToolStripGripStyle.Hidden;
			ImageScalingSize = new Size(16, 16);
		}

		/// <summary>Marks the items as changed; the strip is rebuilt once the current work is done.</summary>
		internal void Invalidated()
		{
			dirty = true;
			if (IsHandleCreated && !pending)
			{
				pending = true;
				BeginInvoke(new MethodInvoker(Build));
			}
		}

		/// <summary>Builds the views now if the items changed.</summary>
		internal void Build()
		{
			pending = false;
			if (!dirty || IsDisposed)
				return;
			dirty = false;
			SuspendLayout();
			ItemViews.Fill(Items, source(), false);
			ResumeLayout();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Build();
		}
	}
}
