/*
 * Stand-in for the DevComponents SuperGrid control (part of the DotNetBar library): a grid of rows
 * and cells shown through a read-only Windows Forms DataGridView, with row selection, hit-testing,
 * sorting, row double-click and selection-changed events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.SuperGrid
{
	public enum SortDirection { None, Ascending, Descending }

	public enum SelectionGranularity { Cell, Row, RowWithCellHighlight }

	public enum RelativeSelection { None, Primary, FirstRow, LastRow }

	public enum ColumnHeaderClickBehavior { None, Select, SortAndReorder }

	public enum ColumnAutoSizeMode { NotSet, None, ColumnHeader, AllCells, DisplayedCells, Fill }

	/// <summary>A part of the grid: panel, column, row or cell.</summary>
	public class GridElement
	{
		/// <summary>The element that holds this one.</summary>
		public GridElement Parent { get; internal set; }

		public object Tag { get; set; }
	}

	/// <summary>Look of a cell in one state.</summary>
	public class CellVisualStyle
	{
		/// <summary>Image of the grid's image list shown in the cell; -1 for none.</summary>
		public int ImageIndex { get; set; } = -1;
	}

	/// <summary>Looks of a cell.</summary>
	public class CellVisualStyles
	{
		public CellVisualStyle Default { get; set; } = new CellVisualStyle();
	}

	/// <summary>A cell of a row.</summary>
	public class GridCell : GridElement
	{
		public GridCell(object value)
		{
			Value = value;
		}

		public object Value { get; set; }

		public CellVisualStyles CellStyles { get; } = new CellVisualStyles();
	}

	/// <summary>The cells of a row.</summary>
	public class GridCellCollection : CollectionBase
	{
		public GridCell this[int index] => (GridCell)List[index];

		public int Add(GridCell cell)
		{
			return List.Add(cell);
		}
	}

	/// <summary>A row; one cell per value, in column order.</summary>
	public class GridRow : GridElement
	{
		public GridRow(params object[] values)
		{
			if (values != null)
			{
				foreach (object value in values)
					Cells.Add(new GridCell(value) { Parent = this });
			}
		}

		public GridCellCollection Cells { get; } = new GridCellCollection();
	}

	/// <summary>A column; its name is its header text.</summary>
	public class GridColumn : GridElement
	{
		public string Name { get; set; }

		public string HeaderText { get; set; }
	}

	/// <summary>The columns of a panel.</summary>
	public class GridColumnCollection : CollectionBase
	{
		private readonly GridPanel panel;

		internal GridColumnCollection(GridPanel panel)
		{
			this.panel = panel;
		}

		public GridColumn this[int index] => (GridColumn)List[index];

		public int Add(GridColumn column)
		{
			return List.Add(column);
		}

		public int IndexOf(GridColumn column)
		{
			return List.IndexOf(column);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((GridColumn)value).Parent = panel;
			panel.Changed();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			panel.Changed();
		}

		protected override void OnClearComplete()
		{
			panel.Changed();
		}
	}

	/// <summary>The rows of a panel.</summary>
	public class GridItemsCollection : CollectionBase
	{
		private readonly GridPanel panel;

		internal GridItemsCollection(GridPanel panel)
		{
			this.panel = panel;
		}

		public GridElement this[int index] => (GridElement)List[index];

		public int Add(GridElement row)
		{
			return List.Add(row);
		}

		public int IndexOf(GridElement row)
		{
			return List.IndexOf(row);
		}

		internal void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((GridElement)value).Parent = panel;
			panel.Changed();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			panel.Changed();
		}

		protected override void OnClearComplete()
		{
			panel.Changed();
		}
	}

	/// <summary>Settings of the column header row.</summary>
	public class GridColumnHeader
	{
		public bool AllowSelection { get; set; }
	}

	/// <summary>Elements selected in the grid.</summary>
	public class SelectedElementCollection : CollectionBase
	{
		public GridElement this[int index] => (GridElement)List[index];

		internal void Add(GridElement element)
		{
			List.Add(element);
		}
	}

	/// <summary>
	/// The grid's rows and columns and how they are selected and sorted.
	/// </summary>
	public class GridPanel : GridElement
	{
		public GridPanel()
		{
			Columns = new GridColumnCollection(this);
			Rows = new GridItemsCollection(this);
		}

		/// <summary>The control that shows the panel.</summary>
		internal SuperGridControl Grid { get; set; }

		public GridColumnCollection Columns { get; }

		public GridItemsCollection Rows { get; }

		public GridColumnHeader ColumnHeader { get; } = new GridColumnHeader();

		public bool AllowEdit { get; set; } = true;

		public bool AllowSelection { get; set; } = true;

		public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }

		public ColumnHeaderClickBehavior ColumnHeaderClickBehavior { get; set; } = ColumnHeaderClickBehavior.SortAndReorder;

		public ImageList ImageList { get; set; }

		public RelativeSelection InitialSelection { get; set; }

		/// <summary>Text shown while the grid has no rows.</summary>
		public string NoRowsText { get; set; }

		public SelectionGranularity SelectionGranularity { get; set; }

		public bool ShowRowHeaders { get; set; } = true;

		/// <summary>Number of selected rows.</summary>
		public int SelectedRowCount => Grid == null ? 0 : Grid.GetSelectedRows().Count;

		/// <summary>Makes the row the current one.</summary>
		public void SetActiveRow(GridRow row)
		{
			Grid?.SetActiveRow(row);
		}

		/// <summary>Selects or unselects count rows from start.</summary>
		public void SetSelectedRows(int start, int count, bool selected)
		{
			Grid?.SetSelectedRows(start, count, selected);
		}

		/// <summary>Sorts the rows by the column's cell text.</summary>
		public void SetSort(GridColumn column, SortDirection direction)
		{
			int index = Columns.IndexOf(column);
			if (index < 0 || direction == SortDirection.None)
				return;
			Rows.Sort(new RowComparer(index, direction == SortDirection.Descending));
			Changed();
		}

		internal void Changed()
		{
			Grid?.MarkChanged();
		}

		private class RowComparer : IComparer
		{
			private readonly int column;
			private readonly bool descending;

			internal RowComparer(int column, bool descending)
			{
				this.column = column;
				this.descending = descending;
			}

			public int Compare(object x, object y)
			{
				int result = string.Compare(Text(x), Text(y), StringComparison.CurrentCultureIgnoreCase);
				return descending ? -result : result;
			}

			private string Text(object row)
			{
				GridRow r = row as GridRow;
				return r != null && column < r.Cells.Count ? Convert.ToString(r.Cells[column].Value) ?? string.Empty : string.Empty;
			}
		}
	}

	/// <summary>Filter expression colours.</summary>
	public class FilterExprColors
	{
		public Color SysFunction { get; set; }
	}

	/// <summary>Arguments of grid events.</summary>
	public class GridEventArgs : EventArgs
	{
		public GridEventArgs(GridPanel panel)
		{
			GridPanel = panel;
		}

		public GridPanel GridPanel { get; }
	}

	/// <summary>A row was double-clicked.</summary>
	public class GridRowDoubleClickEventArgs : GridEventArgs
	{
		public GridRowDoubleClickEventArgs(GridPanel panel, GridRow row) : base(panel)
		{
			GridRow = row;
		}

		public GridRow GridRow { get; }
	}

	/// <summary>
	/// The grid control: shows its primary panel's rows in a read-only data grid.
	/// </summary>
	public class SuperGridControl : Control
	{
		private readonly DataGridView view;
		private bool rebuilding;
		private bool dirty;
		private bool pending;

		public SuperGridControl()
		{
			PrimaryGrid = new GridPanel { Grid = this };
			view = new DataGridView
			{
				Dock = DockStyle.Fill,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				AllowUserToResizeRows = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				MultiSelect = false,
				AutoGenerateColumns = false,
				BackgroundColor = SystemColors.Window,
				BorderStyle = BorderStyle.None
			};
			view.SelectionChanged += (s, e) =>
			{
				if (!rebuilding)
					SelectionChanged?.Invoke(this, new GridEventArgs(PrimaryGrid));
			};
			view.CellDoubleClick += (s, e) =>
			{
				if (e.RowIndex >= 0 && RowAt(e.RowIndex) is GridRow row)
					RowDoubleClick?.Invoke(this, new GridRowDoubleClickEventArgs(PrimaryGrid, row));
			};
			view.CellFormatting += OnCellFormatting;
			view.CellPainting += OnCellPainting;
			view.MouseDown += (s, e) =>
			{
				if (e.Button == MouseButtons.Right)
				{
					DataGridView.HitTestInfo hit = view.HitTest(e.X, e.Y);
					if (hit.RowIndex >= 0 && PrimaryGrid.AllowSelection)
					{
						view.ClearSelection();
						view.Rows[hit.RowIndex].Selected = true;
					}
				}
				OnMouseDown(e);
			};
			view.MouseUp += (s, e) => OnMouseUp(e);
			view.MouseClick += (s, e) => OnMouseClick(e);
			view.KeyDown += (s, e) =>
			{
				OnKeyDown(e);
				if (e.KeyCode == Keys.Enter)
					e.Handled = true;
			};
			view.Paint += (s, e) =>
			{
				if (view.Rows.Count == 0 && !string.IsNullOrEmpty(PrimaryGrid.NoRowsText))
					TextRenderer.DrawText(e.Graphics, PrimaryGrid.NoRowsText, Font, view.ClientRectangle, SystemColors.GrayText);
			};
			Controls.Add(view);
		}

		/// <summary>Raised when another row is selected.</summary>
		public event EventHandler<GridEventArgs> SelectionChanged;

		/// <summary>Raised when a row is double-clicked.</summary>
		public event EventHandler<GridRowDoubleClickEventArgs> RowDoubleClick;

		/// <summary>The grid's panel of rows and columns.</summary>
		public GridPanel PrimaryGrid { get; }

		public FilterExprColors FilterExprColors { get; } = new FilterExprColors();

		public string LicenseKey { get; set; }

		/// <summary>The row under a point of the control, or the cell (whose Parent is its row); null elsewhere.</summary>
		public GridElement GetElementAt(int x, int y)
		{
			Rebuild();
			DataGridView.HitTestInfo hit = view.HitTest(x, y);
			GridRow row = hit.RowIndex >= 0 ? RowAt(hit.RowIndex) as GridRow : null;
			if (row == null)
				return null;
			if (hit.Type == DataGridViewHitTestType.Cell && hit.ColumnIndex >= 0 && hit.ColumnIndex < row.Cells.Count)
				return row.Cells[hit.ColumnIndex];
			return row;
		}

		/// <summary>The selected rows, in grid order.</summary>
		public SelectedElementCollection GetSelectedRows()
		{
			Rebuild();
			SelectedElementCollection selected = new SelectedElementCollection();
			foreach (DataGridViewRow gridRow in view.Rows)
			{
				if (gridRow.Selected && RowAt(gridRow.Index) != null)
					selected.Add(RowAt(gridRow.Index));
			}
			return selected;
		}

		internal void SetActiveRow(GridRow row)
		{
			Rebuild();
			int index = PrimaryGrid.Rows.IndexOf(row);
			if (index >= 0 && index < view.Rows.Count && view.Columns.Count > 0)
				view.CurrentCell = view.Rows[index].Cells[0];
		}

		internal void SetSelectedRows(int start, int count, bool selected)
		{
			Rebuild();
			for (int i = Math.Max(0, start); i < start + count && i < view.Rows.Count; i++)
				view.Rows[i].Selected = selected;
		}

		/// <summary>Notes that rows or columns changed; the grid shows them once the current work is done.</summary>
		internal void MarkChanged()
		{
			dirty = true;
			if (IsHandleCreated && !pending)
			{
				pending = true;
				BeginInvoke(new MethodInvoker(Rebuild));
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Rebuild();
		}

		/// <summary>Shows the panel's columns and rows again if they changed.</summary>
		private void Rebuild()
		{
			pending = false;
			if (!dirty || IsDisposed)
				return;
			dirty = false;
			rebuilding = true;
			try
			{
				view.Rows.Clear();
				if (view.Columns.Count != PrimaryGrid.Columns.Count)
				{
					view.Columns.Clear();
					foreach (GridColumn column in PrimaryGrid.Columns)
						view.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable });
				}
				for (int i = 0; i < PrimaryGrid.Columns.Count; i++)
				{
					GridColumn column = PrimaryGrid.Columns[i];
					view.Columns[i].HeaderText = column.HeaderText ?? column.Name;
					view.Columns[i].AutoSizeMode = PrimaryGrid.ColumnAutoSizeMode == ColumnAutoSizeMode.AllCells ? DataGridViewAutoSizeColumnMode.AllCells : DataGridViewAutoSizeColumnMode.NotSet;
				}
				view.RowHeadersVisible = PrimaryGrid.ShowRowHeaders;
				if (view.Columns.Count > 0)
				{
					foreach (GridElement element in PrimaryGrid.Rows)
					{
						object[] values = new object[view.Columns.Count];
						if (element is GridRow row)
						{
							for (int i = 0; i < values.Length && i < row.Cells.Count; i++)
								values[i] = row.Cells[i].Value;
						}
						view.Rows.Add(values);
					}
				}
				view.ClearSelection();
			}
			finally
			{
				rebuilding = false;
			}
			view.Invalidate();
		}

		private GridElement RowAt(int index)
		{
			return index >= 0 && index < PrimaryGrid.Rows.Count ? PrimaryGrid.Rows[index] : null;
		}

		private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// an image of the panel's image list shows before the text of a cell that names one
			GridRow row = RowAt(e.RowIndex) as GridRow;
			if (row == null || e.ColumnIndex < 0 || e.ColumnIndex >= row.Cells.Count)
				return;
			int imageIndex = row.Cells[e.ColumnIndex].CellStyles.Default.ImageIndex;
			ImageList images = PrimaryGrid.ImageList;
			if (imageIndex >= 0 && images != null && imageIndex < images.Images.Count)
				e.CellStyle.Padding = new Padding(images.ImageSize.Width + 4, 0, 0, 0);
		}

		private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			GridRow row = RowAt(e.RowIndex) as GridRow;
			ImageList images = PrimaryGrid.ImageList;
			if (row == null || images == null || e.ColumnIndex < 0 || e.ColumnIndex >= row.Cells.Count)
				return;
			int imageIndex = row.Cells[e.ColumnIndex].CellStyles.Default.ImageIndex;
			if (imageIndex < 0 || imageIndex >= images.Images.Count)
				return;
			e.Paint(e.CellBounds, DataGridViewPaintParts.All);
			Size size = images.ImageSize;
			e.Graphics.DrawImage(images.Images[imageIndex], e.CellBounds.X + 2, e.CellBounds.Y + (e.CellBounds.Height - size.Height) / 2, size.Width, size.Height);
			e.Handled = true;
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			view.ContextMenuStrip = ContextMenuStrip;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			view.Focus();
		}
	}
}

namespace DevComponents.DotNetBar.SuperGrid.Style
{
	/// <summary>Keeps the namespace, which the program imports.</summary>
	internal class NamespacePlaceholder
	{
	}
}
