using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DBWalletDotNet;
using FieldsPanel = Layout.FillScrollPanel;
using DevComponents.Editors;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using DevComponents.Editors.DateTimeAdv;
using Message = DevComponents.DotNetBar.MessageBoxEx;
using System.Drawing;

namespace eWallet
{
    /// <summary>
    /// Card contents editing UI control.
    /// </summary>
    public class EditFieldsDisplay : CardDisplay
    {
        /// <summary>
        /// Index of the field value column.
        /// </summary>
        private const int ValueColumnIndex = 1;

        /// <summary>
        /// Field id of the credit card type field.
        /// </summary>
        private const int CreditCardTypeFieldId = 32790;

        /// <summary>
        /// Field id of the favorite field.
        /// </summary>
        private const int FavoriteFieldId = 32868;

        /// <summary>
        /// Scrolling panel that hosts the fields grid.
        /// </summary>
        private FieldsPanel scrollingPanel;

        /// <summary>
        /// Fields are shown using a grid-like card display control.
        /// </summary>
        private CalterioDataView editFieldDataView;

        /// <summary>
        /// Date picker for card's DateEdit type fields.
        /// </summary>
        private DevComponents.Editors.DateTimeAdv.DateTimeInput datePicker;

        /// <summary>
        /// Card type combobox.
        /// </summary>
        private ComboBoxEx combobox;

        /// <summary>
        /// Support for support tooltips on actual content.
        /// </summary>
        private BalloonTip toolTipValue;

        private bool recalculateRowHeight;

        /// <summary>
        /// Constructor. Creates card editing UI.
        /// </summary>
        /// <param name="cardPanel">Expandable panel to display card details in.</param>
        public EditFieldsDisplay(ExpandablePanel cardPanel) : base(cardPanel, null, null)
        {
        }

        /// <summary>
        /// Set by the main window before ShowCard when the user asked to edit the card's notes.
        /// This view shows only the field grid, with no notes area to focus, so the value is only
        /// kept.
        /// </summary>
        public bool editNotesArea { get; set; }

        /// <summary>
        /// Gets CalterioDataView instance that is used for card display.
        /// </summary>
        public CalterioDataView EditFieldDataView
        {
            get { return editFieldDataView; }
        }

        private void SetupPanelForDisplay()
        {
            scrollingPanel = new FieldsPanel();
            scrollingPanel.Resize += new EventHandler(onScrollingPanelResized);
        }

        /// <summary>
        /// Renders UI to display contents of card identified by its card ID.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        public override bool ShowCard(Wallet db, long cardId, bool isNewCard, bool showTooltip)
        {
            if (cardId == 0)
                return false;

            // Initialize card display.
            base.ShowCard(db, cardId, isNewCard, showTooltip);

            RemoveCard();
            SetCardPanelTitle(db, cardId);

            InitializeEditFieldTooltips();
            SetupPanelForDisplay();
            InitializeFieldEditUI();

            scrollingPanel.Controls.Add(editFieldDataView);

            // Now that we have all UI controls initialized, get them show card details.
            SetupEditFieldDataViewColumns();
           
            editFieldDataView.ReadOnly = Wallet.IsReadOnly;
            scrollingPanel.HostInPanel(CardPanel);

            editFieldDataView.SizeToFitParentScrollingPanel();

            InitializeFocusAndCursor();

            if (showTooltip)
            {
                toolTipValue.Enabled = true;
                toolTipValue.ShowBalloon(editFieldDataView);
            }
            
            return true;
        }

        private void SetCardPanelTitle(Wallet db, long cardId)
        {
            if (OnSetCardPanelTitle != null)
            {
                using (Card card = new Card(db, cardId))
                {
                    SetCardPanelTitleEventArgs setCardPanelTitleEventArgs = new SetCardPanelTitleEventArgs(card.Name, card.Kind, false);
                    OnSetCardPanelTitle(this, setCardPanelTitleEventArgs);
                }
            }
        }


        /// <summary>
        /// Initializes tooltips that point to field value being edited.
        /// </summary>
        private void InitializeEditFieldTooltips()
        {
            if (toolTipValue != null)
                toolTipValue.Enabled = false;
            else
            {
                toolTipValue = new BalloonTip();
                toolTipValue.AlertAnimation = eAlertAnimation.None;
                toolTipValue.AlertAnimationDuration = 100;
                toolTipValue.AutoCloseTimeOut = 20000;
                toolTipValue.CaptionImage = Properties.Resources.key16;
                toolTipValue.Enabled = false;
                toolTipValue.ShowAlways = true;
                toolTipValue.ShowBalloonOnFocus = true;
                toolTipValue.BalloonDisplaying += new EventHandler(toolTip_BalloonDisplaying);
            }
        }


        /// <summary>
        /// Configures and positions field edit tooltips.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolTip_BalloonDisplaying(object sender, EventArgs e)
        {
            // Set default tooltip placement
            toolTipValue.BalloonControl.TipPosition = eTipPosition.Bottom;
            toolTipValue.BalloonControl.TipPositionChanged += new EventHandler(BalloonControl_TipPositionChanged);

            Point location = new Point(editFieldDataView.Location.X + editFieldDataView.Width - toolTipValue.DefaultBalloonWidth,
                                       editFieldDataView.Location.Y - toolTipValue.BalloonControl.Size.Height);

            location = editFieldDataView.PointToScreen(location);

            toolTipValue.BalloonControl.Location = location;
        }


        /// <summary>
        /// Measures and compensates field tooltip's tip position. This is needed because because tooltips can display below
        /// the grid when there is not enough space to display them on top of it. This is fix that detects and compensates
        /// the DotNetBar control's behavior.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BalloonControl_TipPositionChanged(object sender, EventArgs e)
        {
            Balloon balloon = (Balloon)sender;
            balloon.TipPosition = eTipPosition.Left;
        }


        /// <summary>
        /// Requests row height recalculation on next paint after the scrolling panel has been resized.
        /// </summary>
        private void onScrollingPanelResized(object sender, EventArgs e)
        {
            recalculateRowHeight = true;
        }


        /// <summary>
        /// Gets whether the current cell is being edited.
        /// </summary>
        public bool IsCurrentCellInEditMode
        {
            get { return editFieldDataView.IsCurrentCellInEditMode; }
        }


        /// <summary>
        /// Ends editing of the current cell by selecting the field name cell of the current row.
        /// </summary>
        public void EndCurrentCellEdit()
        {
            if (editFieldDataView.IsCurrentCellInEditMode)
                editFieldDataView.Rows[editFieldDataView.CurrentCell.RowIndex].Cells[0].Selected = true;
        }


        /// <summary>
        /// Starts editing of the value cell of the current row.
        /// </summary>
        public void BeginCurrentCellEdit()
        {
            editFieldDataView.Rows[editFieldDataView.CurrentCell.RowIndex].Cells[1].Selected = true;
            editFieldDataView.BeginEdit(true);
        }


        /// <summary>
        /// Removes displayed card UI.
        /// </summary>
        public override void RemoveCard()
        {
            if (editFieldDataView != null)
            {
                EndCurrentCellEdit();

                CardPanel.Controls.Remove(scrollingPanel);
                scrollingPanel.Dispose();
                scrollingPanel = null;

                editFieldDataView.Dispose();
                editFieldDataView = null;
            }
        }


        /// <summary>
        /// Enables or disables cell tooltips.
        /// </summary>
        public bool EnableTooltips
        {
            set
            {
                if (editFieldDataView != null)
                    editFieldDataView.ShowCellToolTips = value;
            }
        }


        /// <summary>
        /// Gets field id of the selected field, or null if no field is selected.
        /// </summary>
        public int? SelectedFieldId
        {
            get
            {
                if (editFieldDataView == null)
                    return null;

                if (editFieldDataView.SelectedCells.Count <= 0)
                    return null;

                DataGridViewCell selectedCell = editFieldDataView.SelectedCells[0];
                if (selectedCell == null)
                    return null;

                CardFieldInfo cardFieldInfo = (CardFieldInfo)editFieldDataView.Rows[selectedCell.RowIndex].Tag;
                if (cardFieldInfo == null)
                    return null;

                return cardFieldInfo.FieldId;
            }
        }


        /// <summary>
        /// Updates displayed name of the current field.
        /// </summary>
        public void UpdateCurrentFieldLabel(string name)
        {
            editFieldDataView.Rows[editFieldDataView.CurrentCell.RowIndex].Cells[0].Value = name;
        }


        /// <summary>
        /// Updates displayed value of the current field.
        /// </summary>
        public void UpdateCurrentFieldValue(string value)
        {
            editFieldDataView.Rows[editFieldDataView.CurrentCell.RowIndex].Cells[1].Value = value;
            editFieldDataView.RefreshEdit();
        }


        /// <summary>
        /// Updates displayed value of the field identified by its field id.
        /// </summary>
        public void UpdateFieldValue(int fieldId, string value)
        {
            CardFieldInfo cardFieldInfo;

            foreach (DataGridViewRow row in editFieldDataView.Rows)
            {
                cardFieldInfo = (CardFieldInfo)row.Tag;

                if (cardFieldInfo != null && cardFieldInfo.FieldId == fieldId)
                {
                    row.Cells[1].Value = value;
                    editFieldDataView.RefreshEdit();
                    return;
                }
            }
        }


        /// <summary>
        /// Updates field type of the current field.
        /// </summary>
        public void UpdateCurrentFieldType(FieldKind fieldKind)
        {
            ((CardFieldInfo)editFieldDataView.Rows[editFieldDataView.CurrentCell.RowIndex].Tag).FieldKind = fieldKind;
        }


        private void OnScrollingPanelPaint(object sender, PaintEventArgs e)
        {
            if (recalculateRowHeight)
            {
                // This is bit hacky workaround to resize rows on initial drawing event to
                // set correct row height avoiding wrong implicit assumption that DataGridView
                // makes that it's no wider than available width instead of actual drawing width
                // being reduced by vertical scrollbar.
                editFieldDataView.SizeToFitParentScrollingPanel();

                recalculateRowHeight = false;
            }
        }


        /// <summary>
        /// Ensures that field columns are sized correctly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFieldDataViewColumnSizing(object sender, EventArgs e)
        {
            if (editFieldDataView.ColumnCount > 0)
            {
                editFieldDataView.Columns[0].Width = (int)(editFieldDataView.DisplayRectangle.Width * 0.35);
                editFieldDataView.Columns[1].Width = (int)(editFieldDataView.DisplayRectangle.Width * 0.65);
            }
        }

        /// <summary>
        /// Initializes and configures individual UI controls used for field editing.
        /// </summary>
        private void InitializeFieldEditUI()
        {
            editFieldDataView = new CalterioDataView();

            editFieldDataView.SizingColumns += new EventHandler(this.OnFieldDataViewColumnSizing);
            editFieldDataView.AllowUserToAddRows = false;
            editFieldDataView.AllowUserToDeleteRows = false;
            editFieldDataView.AllowUserToResizeColumns = false;
            editFieldDataView.AllowUserToResizeRows = false;
            editFieldDataView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            editFieldDataView.BackgroundColor = Color.White;
            editFieldDataView.BorderStyle = BorderStyle.None;
            editFieldDataView.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            editFieldDataView.EditMode = DataGridViewEditMode.EditOnEnter;
            editFieldDataView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle.BackColor = SystemColors.Window;
            dataGridViewCellStyle.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            editFieldDataView.DefaultCellStyle = dataGridViewCellStyle;
            editFieldDataView.GridColor = Color.FromArgb(208, 215, 229);
            editFieldDataView.Location = new Point(0, 0);
            editFieldDataView.MultiSelect = false;
            editFieldDataView.RowHeadersVisible = false;
            editFieldDataView.SelectAllSignVisible = false;
            editFieldDataView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            editFieldDataView.ShowCellErrors = false;
            editFieldDataView.ShowCellToolTips = true;
            editFieldDataView.ShowRowErrors = false;
            editFieldDataView.HighlightSelectedColumnHeaders = false;
            editFieldDataView.TabIndex = 2;
            editFieldDataView.CellBeginEdit += new DataGridViewCellCancelEventHandler(myFieldsView_BeginCellEdit);
            editFieldDataView.CellEndEdit += new DataGridViewCellEventHandler(myFieldsView_EndCellEdit);
            editFieldDataView.CellValidating += new DataGridViewCellValidatingEventHandler(myFieldsView_CellValidating);
            editFieldDataView.SelectionChanged += new EventHandler(editFieldsView_SelectionChanged);
            editFieldDataView.Resize += new EventHandler(volatileControls_Resize);
            editFieldDataView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(myFieldsView_EditingControlShowing);

            datePicker = new DevComponents.Editors.DateTimeAdv.DateTimeInput();
            datePicker.Visible = false;
            datePicker.AllowEmptyState = true;
            datePicker.ButtonDropDown.Visible = true;
            datePicker.ButtonClear.Visible = true;
            datePicker.BackgroundStyle.Class = "DateTimeInputBackground";
            datePicker.Font = new System.Drawing.Font("Tahoma", 8);
            datePicker.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
            datePicker.MonthCalendar.ClearButtonVisible = true;
            datePicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
            datePicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            datePicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
            datePicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
            datePicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
            datePicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            datePicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            datePicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            datePicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            datePicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            datePicker.MonthCalendar.TodayButtonVisible = true;
            editFieldDataView.Controls.Add(datePicker);

            if (toolTipValue != null)
            {
                toolTipValue.SetBalloonCaption(editFieldDataView, Properties.Resources.toolTipValue);
                toolTipValue.SetBalloonText(editFieldDataView, Properties.Resources.toolTipTextValue);
            }

            combobox = new ComboBoxEx();
            combobox.Visible = false;
            combobox.DrawMode = DrawMode.OwnerDrawFixed;
            combobox.Font = new System.Drawing.Font("Tahoma", 8);
            combobox.Style = eDotNetBarStyle.Office2007;

            ComboItem comboItem;

            foreach (CreditCardLogo logo in creditCardLogos)
            {
                comboItem = new ComboItem();
                comboItem.Text = logo.CreditCardType;
                comboItem.Image = (Image)Properties.Resources.ResourceManager.GetObject(logo.Resource + "14");
                combobox.Items.Add(comboItem);
            }

            editFieldDataView.Controls.Add(combobox);

            editFieldDataView.Paint += new PaintEventHandler(OnScrollingPanelPaint);
        }


        /// <summary>
        /// Initializes and configures UI controls that display card contents: card name, followed by list of
        /// name-value pairs.
        /// </summary>
        private void SetupEditFieldDataViewColumns()
        {
            editFieldDataView.ShowCellToolTips = !eWallet.Properties.Settings.Default.DisableTooltips;
            editFieldDataView.Rows.Clear();

            // Create columns only if they don't exist yet.
            if (editFieldDataView.Columns.Count == 0)
            {
                // Field name column
                DataGridViewTextBoxColumn titlecell = new DataGridViewTextBoxColumn();
                titlecell.Name = "columnFieldName";
                titlecell.Width = (int)(editFieldDataView.DisplayRectangle.Width * 0.35);
                titlecell.DefaultCellStyle.Font = new Font("Tahoma", 8F, FontStyle.Bold);
                titlecell.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                titlecell.ReadOnly = true;
                titlecell.HeaderText = Properties.Resources.gridColumnName;
                titlecell.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                titlecell.SortMode = DataGridViewColumnSortMode.NotSortable;

                editFieldDataView.Columns.Add(titlecell);

                // Field value column
                DataGridViewTextBoxColumn valuecell = new DataGridViewTextBoxColumn();
                valuecell.Name = "columnFieldValue";
                valuecell.Width = (int)(editFieldDataView.DisplayRectangle.Width * 0.65);
                valuecell.DefaultCellStyle.Font = new Font("Tahoma", 8F);
                valuecell.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                valuecell.HeaderText = Properties.Resources.gridColumnValue;
                valuecell.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                valuecell.ReadOnly = false;
                valuecell.SortMode = DataGridViewColumnSortMode.NotSortable;

                editFieldDataView.Columns.Add(valuecell);
            }

            int rowIndex;

            Card card = new Card(Wallet, CardId);

            // Face fields section header.
            rowIndex = editFieldDataView.Rows.Add(Properties.Resources.gridFaceFieldsHeader);
            DataGridViewRow headerRow = editFieldDataView.Rows[rowIndex];
            headerRow.DefaultCellStyle.BackColor = Color.LightGray;
            headerRow.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerRow.Tag = null;
            headerRow.ReadOnly = true;

            // Face fields
            foreach (int fieldId in card.AllFaceFields)
                AddFieldToGrid(fieldId, editFieldDataView, false, false, false);

            // Details fields
            ReadOnlyCollection<int> detailsFields = card.AllDetailsFields;
            if (detailsFields.Count > 0)
            {
                rowIndex = editFieldDataView.Rows.Add(Properties.Resources.gridDetailsFieldsHeader);
                headerRow = editFieldDataView.Rows[rowIndex];
                headerRow.DefaultCellStyle.BackColor = Color.LightGray;
                headerRow.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                headerRow.Tag = null;
                headerRow.ReadOnly = true;

                foreach (int fieldId in detailsFields)
                    AddFieldToGrid(fieldId, editFieldDataView, false, false, false);
            }

            if (card.Kind != CardKind.ckIdentity)
            {
                AddFieldToGrid(FavoriteFieldId, editFieldDataView, false, false, false);
            }

            card.Dispose();
        }

        private void myFieldsView_BeginCellEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Header row doesn't have "Tag" value present, so check for null to determine row's card field
            // id. Don't show field editors for header row.
            if (editFieldDataView.Rows[e.RowIndex].Tag == null)
                return;

            if (e.ColumnIndex == ValueColumnIndex)
            {
                CardFieldInfo cardFieldInfo = (CardFieldInfo)editFieldDataView.Rows[e.RowIndex].Tag;
                Card card = new Card(Wallet, CardId);

                // Card type and DateEdit field types are not editable in the fields grid,
                // and some types have special UI editors.

                // DateEdit field
                if (cardFieldInfo.FieldKind == FieldKind.fkDateEdit)
                {
                    // Show DateTimeInput control for editing, hide any other
                    combobox.Visible = false;
                    Rectangle cellRect = editFieldDataView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);

                    datePicker.Location = cellRect.Location;
                    datePicker.Width = cellRect.Width;

                    string dateValue = card.GetFieldValue(cardFieldInfo.FieldId);

                    if (!String.IsNullOrEmpty(dateValue))
                    {
                        DateTime dt = Card.DateFromFieldValue(dateValue);
                        datePicker.Value = dt;
                    }
                    else
                        datePicker.Value = datePicker.MinDate;

                    datePicker.Visible = true;
                }
                else if (card.Kind == CardKind.ckCreditCard &&
                         cardFieldInfo.FieldId == CreditCardTypeFieldId)
                {
                    // Hide all other editors
                    datePicker.Visible = false;
                    Rectangle cellRect = editFieldDataView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);

                    combobox.Location = cellRect.Location;
                    combobox.Width = cellRect.Width;

                    string ccType = card.GetFieldValue(cardFieldInfo.FieldId);

                    if (!String.IsNullOrEmpty(ccType))
                        combobox.Text = ccType;

                    combobox.Visible = true;
                }
                else
                {
                    datePicker.Visible = false;
                    combobox.Visible = false;
                }

                card.Dispose();
            }
        }

        private void myFieldsView_EndCellEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (Wallet == null || !Wallet.IsOpen)
                return;

            // Header row doesn't have "Tag" value present, so check for null to determine row's card field
            // id. Don't update anything for header row.
            if (editFieldDataView.Rows[e.RowIndex].Tag == null)
                return;

            Card card = new Card(Wallet, CardId);

            CardFieldInfo cardFieldInfo = (CardFieldInfo)editFieldDataView.Rows[e.RowIndex].Tag;
            string origFieldValue = card.GetFieldValue(cardFieldInfo.FieldId);
            string newFieldValue = (string)editFieldDataView.Rows[e.RowIndex].Cells[1].Value;

            // For some editor types we may have modifications done which have not been recorded to cells yet,
            // record these modifications.
            if (cardFieldInfo.FieldKind == FieldKind.fkDateEdit)
            {
                if (datePicker.Value <= datePicker.MinDate)
                    newFieldValue = String.Empty;
                else
                    newFieldValue = Card.FieldValueFromDate(datePicker.Value);
            }
            else if (card.Kind == CardKind.ckCreditCard &&
                     cardFieldInfo.FieldId == CreditCardTypeFieldId)
            {
                newFieldValue = combobox.Text;
            }

            if (cardFieldInfo.FieldKind == FieldKind.fkDateEdit)
            {
                if (String.IsNullOrEmpty(newFieldValue))
                    editFieldDataView.CurrentCell.Value = String.Empty;
                else
                    editFieldDataView.CurrentCell.Value = datePicker.Value.ToShortDateString();

                // Hide editors
                datePicker.Visible = false;
            }
            else
                if (cardFieldInfo.FieldId == CreditCardTypeFieldId)
                {
                    editFieldDataView.CurrentCell.Value = newFieldValue;
                    combobox.Visible = false;
                }

            if (String.Equals(origFieldValue, newFieldValue, StringComparison.CurrentCulture))
            {
                // No value change occurred
                card.Dispose();
                return;
            }

            try
            {
                card.SetFieldValue(cardFieldInfo.FieldId, newFieldValue);

                Persistence.PersistenceExtensions.UpdateCardSafely(card, Wallet);
            }
            catch (FieldTooLongArgumentException)
            {
                Message.Show(eWallet.Properties.Resources.conFieldValueTooLong,
                             eWallet.Properties.Resources.conFieldValueTooLongTitle,
                             MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            card.Dispose();
        }

        private void myFieldsView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only consider validation for field value cells
            if (e.ColumnIndex != ValueColumnIndex)
                return;


            String newFieldValue = e.FormattedValue.ToString();

            // Nothing to validate for empty values
            if (String.IsNullOrEmpty(newFieldValue))
                return;

            // Disallow empty field values and for email type fields disallow value that is not a valid e-mail address.
            // Return false if vlidation of value has failed;
            if (!editFieldDataView.ValidateFieldValue(newFieldValue, e.RowIndex))
                e.Cancel = true;
        }

        private void editFieldsView_SelectionChanged(object sender, EventArgs e)
        {
            UpdateFieldOptionsRibbonBar();
        }


        /// <summary>
        /// Ensures all controls that have conditional visibility are consistently displayed on resizes, for example after
        /// the vertical scrollbar has appeared.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void volatileControls_Resize(object sender, EventArgs e)
        {
            if (editFieldDataView.CurrentCell != null)
            {
                Rectangle cellRect = editFieldDataView.GetCellDisplayRectangle(ValueColumnIndex, editFieldDataView.CurrentCell.RowIndex, false);

                if (datePicker.Visible)
                {
                    datePicker.Location = cellRect.Location;
                    datePicker.Width = cellRect.Width;
                }

                if (combobox.Visible)
                {
                    combobox.Location = cellRect.Location;
                    combobox.Width = cellRect.Width;
                }
            }
        }


        /// <summary>
        /// Captures data captured within the text editor control used inside field view grid.
        /// </summary>
        private void myFieldsView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            TextBox textBox = e.Control as TextBox;

            if (textBox != null)
            {
                // Hook up a TextChanged event handler to the TextBox control. Several handlers might be attached,
                // so remove one if exists, and attach a new one.
                textBox.TextChanged -= new EventHandler(myTextBox_OnTextChange);
                textBox.TextChanged += new EventHandler(myTextBox_OnTextChange);
            }
        }


        /// <summary>
        /// Handles text changed event in field editor while it's being edited.
        /// </summary>
        private void myTextBox_OnTextChange(object sender, EventArgs e)
        {
            TextBox myTextBox = sender as TextBox;

            if (editFieldDataView.CurrentCell.Value == null && String.IsNullOrEmpty(myTextBox.Text))
                return;

            // Disallow empty field values and for email type fields disallow value that is not a valid e-mail address.
            // Show error and do not accept this value if vlidation of value has failed;
            if (!editFieldDataView.ValidateFieldValue(myTextBox.Text, editFieldDataView.CurrentRow.Index))
            {
                myTextBox.Undo();
                myTextBox.ClearUndo();

                // Restore normal value into cell's value field
                editFieldDataView.CurrentCell.Value = myTextBox.Text;

                return;
            }

            int originalRowHeight = editFieldDataView.CurrentRow.Height;

            editFieldDataView.CurrentCell.Value = myTextBox.Text;

            if (originalRowHeight != editFieldDataView.CurrentRow.Height)
                recalculateRowHeight = true;
        }

        /// <summary>
        /// Triggers DotNetBar tab panel update to show field options. This is done using MainForm
        /// instance because due to inversed hierarchy control panel can't simply reach across all usual hierarchy
        /// levels and get to it without referencing the whole parent.
        /// </summary>
        private void UpdateFieldOptionsRibbonBar()
        {
            MainForm parentForm = (MainForm)CardPanel.FindForm();
            parentForm.InitializeDesignFieldTab();
        }


        /// <summary>
        /// Puts cursor selection on the specific field entry row. This is a last piece to make auto-scrolling work,
        /// we actually need to give focus for current element and to select it's specific cell so that it becomes
        /// visible.
        /// Must be invoked after containers for cards are initialized.
        /// </summary>
        private void InitializeFocusAndCursor()
        {
            // Put list focus on first record
            editFieldDataView.Focus();

            // Put cursor on first item - cell [1,1]
            editFieldDataView.CurrentCell = editFieldDataView.Rows[1].Cells[1];
        }
    }
}
