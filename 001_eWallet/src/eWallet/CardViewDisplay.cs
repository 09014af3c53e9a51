using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using DBWalletDotNet;

using eWallet.Properties;
using NAIboCWO2UxrObq9ugb;
using Persistence;
using PInvoke = NAIboCWO2UxrObq9ugb.Utilities;

namespace eWallet
{
	/// <summary>
	/// Displays a card as a drawn card picture with its details and notes below it.
	/// </summary>
	public partial class CardViewDisplay : CardDisplay
	{
		private ReflectionImage cardPictureBox;
		#region tooltips stuff
		private SuperTooltip			superTooltipStandardViewDisplay; // Only use while in StandardViewDisplay
		#endregion
		private LayoutManager _layoutManager;

		private const int maximumBitmapWidth = 312;
		private const int maximumBitmapHeight = 184;

		private static int defaultCardPictureOffset = PInvoke.ScaleWidthByDpi(6);
		private static int myPictureCardPictureOffset = PInvoke.ScaleWidthByDpi(10);
		private static int maxBitmapWidth = PInvoke.ScaleWidthByDpi(maximumBitmapWidth);
		private static int maxBitmapHeight = PInvoke.ScaleHeightByDpi(maximumBitmapHeight);

		private int CardPictureWidth = 0;
		private int CardPictureHeight = 0;

		/// <summary>
		/// Top position of the card picture in the card panel
		/// </summary>
		private static int ApplicationPaddingTop;
		private static int titleTopMargin = PInvoke.ScaleHeightByDpi(20);

		private Color defaultBackgroundColor = Color.White;

		private int standardViewPictureLeftRightMargin = PInvoke.ScaleWidthByDpi(10);

		/// <summary>
		/// Offset of fields and card icon from the edges of the card picture
		/// </summary>
		private static int CardPictureOffset;

		private CardAppearanceType cardPictureAppearance;
		private CardDownScalingType cardPictureDownScaling;

		/// <summary>
		/// When showing a card, use grid only with columns
		/// </summary>
		private DataGridViewX detailsDataGridView;

		/// <summary>
		/// Hover tip for hidden fields label or other data enabled fields like url's, email's, address's
		/// </summary>
		private System.Windows.Forms.ToolTip _cardFaceToolTip;

		private CardFaceItem _lastCardFaceItem;

		public CardViewDisplay(ExpandablePanel detailsAndNotesPanel, ContextMenuBar mainPanelContextMenu, ButtonItem buttonItemAddCard, ButtonItem buttonItemAddGroup)
			: base(detailsAndNotesPanel, mainPanelContextMenu, buttonItemAddCard, buttonItemAddGroup)
		{
			CardPictureWidth = maxBitmapWidth;
			CardPictureHeight = maxBitmapHeight;

			// tooltips setup
			superTooltipStandardViewDisplay = new SuperTooltip();
			superTooltipStandardViewDisplay.BeforeTooltipDisplay += new SuperTooltipEventHandler(superTooltipStandardViewDisplay_BeforeTooltipDisplay);

			detailsDataGridView = (DataGridViewX)getControlInCardPanel("detailsDataGridView");
		}

		public override bool ShowCard(Wallet wallet, long cardId, bool isReadOnly, bool toggleIfCurrent)
		{
			superTooltipStandardViewDisplay.Enabled = (!this.isTemplateWallet() && !Settings.Default.DisableTooltips);

			base.ShowCard(wallet, cardId, isReadOnly, toggleIfCurrent);
			RemoveCard();
			ApplicationPaddingTop = CardPanel.TitleHeight + titleTopMargin;

			Card card = new Card(Wallet, cardId);

			// _layoutManager is created once and then only gets the current wallet and card
			if (_layoutManager == null)
				_layoutManager = new LayoutManager(Wallet, card);
			else
				_layoutManager.SetWalletAndCard(wallet, card);

			CardPictureOffset = card.CardAppearance == CardAppearanceType.MyPicture ? myPictureCardPictureOffset : defaultCardPictureOffset;
			cardPictureAppearance = card.CardAppearance;
			cardPictureDownScaling = card.CardDownScaling;

			LayoutCardPicture();

			if (card.Kind != CardKind.Notes)
			{
				DisplayDetails();
				if (detailsDataGridView != null) 
					DisplayCardDetails(); 
			}
			else
				DisplayCardGridOnly();

			DisplayCardNotes();

			// Always make visible for it should show current template or
			// Fields, Notes sections.
			this.DetailsAndNotesPanel.Visible = true;

			Resize();

			return true;
		}

		/// <summary>
		/// Removes the card from the standard display. Call this method when displaying a
		/// different card.
		/// </summary>
		public override void RemoveCard()
		{
			detailsDataGridView.MouseClick -= new MouseEventHandler(CardDetailsDataGridView_MouseClick);
			detailsDataGridView.CellMouseClick -= new DataGridViewCellMouseEventHandler(CardDetailsDataGridView_CellMouseClick);
			detailsDataGridView.CellMouseMove -= new DataGridViewCellMouseEventHandler(CardDetailsDataGridView_CellMouseMove);
			detailsDataGridView.SelectionChanged -= new EventHandler(observer_SelectionChanged);
			unregisterNotesRichTextbox();

			// Dirty hack to hide view on card removal from wallet
			// Reason: Display shows default(subtemplate) card in the viewMode
			// after removal of card
			this.DetailsAndNotesPanel.Visible = false;

			if (_layoutManager != null)
				_layoutManager.Clear();

			if (cardPictureBox != null)
			{
				CardPanel.Controls.Remove(cardPictureBox);
				cardPictureBox.Dispose();
				cardPictureBox = null;
			}
		}

		public void Resize()
		{
			SetCardPictureLocation();
			SetDetailsAndNotesPanel();
		}

		public bool EnableTooltips
		{
			set
			{
				superTooltipStandardViewDisplay.Enabled = value;
			}
		}

		private void DisplayDetails()
		{
			detailsDataGridView.MouseClick += new MouseEventHandler(CardDetailsDataGridView_MouseClick);
			detailsDataGridView.CellMouseClick += new DataGridViewCellMouseEventHandler(CardDetailsDataGridView_CellMouseClick);
			detailsDataGridView.CellMouseMove += new DataGridViewCellMouseEventHandler(CardDetailsDataGridView_CellMouseMove);
			detailsDataGridView.SelectionChanged += new EventHandler(observer_SelectionChanged);

			detailsDataGridView.UseCustomBackgroundColor = true;

			SetDetailsAndNotesPanel();
		}

		private void observer_SelectionChanged(object sender, EventArgs e)
		{
			// grid somehow makes row 0 selected which has only one cell. On key up move, this 
			// selection become visible
			detailsDataGridView.ClearSelection();
		}

		/// <summary>
		/// Clears the grid and shows it.
		/// </summary>
		private void DisplayCardGridOnly()
		{
			detailsDataGridView.Rows.Clear();
			detailsDataGridView.Show();
		}

		/// <summary>
		/// Clears the grid and shows it, so that a card can be displayed. Also adds 2 columns
		/// without headers: one for card label and one for card value. Retrieves card fields
		/// and populates the grid.
		/// </summary>
		private bool DisplayCardDetails()
		{
			detailsDataGridView.Rows.Clear();
			detailsDataGridView.Show();

			if (detailsDataGridView.Columns.Count == 0)
			{
				// Create columns only once
				DataGridViewColumn labelColumn = new DataGridViewTextBoxColumn();
				labelColumn.Name = "columnFieldName";
				labelColumn.Width = (int)(detailsDataGridView.DisplayRectangle.Width*0.35 - 1);
				labelColumn.DefaultCellStyle.Font = fieldFont;
				labelColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
				labelColumn.DefaultCellStyle.ForeColor = Color.SteelBlue;
				labelColumn.DefaultCellStyle.BackColor = Color.White;
				detailsDataGridView.Columns.Add(labelColumn);

				DataGridViewColumn fieldColumn = new DataGridViewTextBoxColumn();
				fieldColumn.Name = "columnFieldValue";
				fieldColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				fieldColumn.DefaultCellStyle.Font = fieldFont;
				fieldColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
				fieldColumn.DefaultCellStyle.BackColor = Color.White;
				detailsDataGridView.Columns.Add(fieldColumn);
			}

			Card card = new Card(Wallet, CardId);

			foreach (int pieceOfData in card.ValuedDetailsFields)
			{
				ushort fieldId = (ushort) pieceOfData;
				AddFieldToGrid(fieldId, detailsDataGridView, true/*showFieldLabel*/, true/*val!=null*/, false/*not empty*/, false/*not new*/);
			}

			detailsDataGridView.Columns[0].Width = (int)(detailsDataGridView.DisplayRectangle.Width*0.35 - 1);

			return true;
		}

		/// <summary>
		/// Displays the notes of the specified card
		/// </summary>
		private void DisplayCardNotes()
		{
			Card card = new Card(Wallet, CardId);

			NotesRichTextbox.Text =
				string.IsNullOrWhiteSpace(card.Notes) ? string.Empty : card.Notes;
			registerNotesRichTextbox();
		}

		private void CardDetailsDataGridView_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DisplayCardContextMenuOnGrid(detailsDataGridView, e.X, e.Y);
			}
		}

		private void CardDetailsDataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				DataGridViewRow row = detailsDataGridView.Rows[e.RowIndex];
				if (row != null)
				{
					CardFieldInfo cfi =	(CardFieldInfo)row.Tag;

					if (e.ColumnIndex == 1)
					{
						if (cfi.FieldKind == FieldKind.URL || 
							cfi.FieldKind == FieldKind.Browser)
						{
							OpenUrl
								(((string)row.Cells[e.ColumnIndex].Value), cfi.FieldKind == FieldKind.URL);

							return;
						}
					}

					if (e.ColumnIndex == 1 && cfi.FieldKind == FieldKind.EMail)
					{
						OpenEmail((string)row.Cells[e.ColumnIndex].Value);
						return;
					}

					if (e.ColumnIndex == 1 && cfi.FieldKind == FieldKind.Phone)
					{
						OpenPhone((string)row.Cells[e.ColumnIndex].Value);
						return;
					}

					if (e.ColumnIndex == 0)
					{
						if (cfi.FieldKind == FieldKind.Hidden ||
							cfi.FieldKind == FieldKind.Password)
						{
							string show = Resources.Show;
							string hide = Resources.Hide;
							string label = (string)row.Cells[e.ColumnIndex].Value;
							bool hidden;

							Card card = new Card(Wallet, CardId);

							if (label.StartsWith(show, StringComparison.CurrentCulture))
							{
								hidden = true;
								row.Cells[e.ColumnIndex].Value = hide + label.Substring(show.Length);
								row.Cells[1].Value = card.GetFieldValue(cfi.FieldId);
							}
							else
							{
								hidden = false;
								row.Cells[e.ColumnIndex].Value = show + label.Substring(hide.Length);
								row.Cells[1].Value = "*****";
							}

							if (!Wallet.Cards.IsHiddenFieldsStateRemembered.HasValue)
							{
								// Change default field state only for card
								if (card.IsHiddenFieldsStateRemembered)
								{
									card.HiddenFields = hidden ? ShowHide.Show : ShowHide.Hide;
									PersistenceExtensions.UpdateCardSafely(card, Wallet);
								}
							}
							else if (Wallet.Cards.IsHiddenFieldsStateRemembered.Value)
							{
								// Change wallet setting for hidden fields state
								Wallet.Cards.HiddenFields = hidden ? ShowHide.Show : ShowHide.Hide;
								Wallet.Commit();
							}
						}
					}
				}
			}
		}

		private void CardDetailsDataGridView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{
			DataGridViewRow row = detailsDataGridView.Rows[e.RowIndex];
			if (row != null)
			{
				CardFieldInfo cfi = (CardFieldInfo)row.Tag;
				if (e.ColumnIndex == 1)
				{
					if (cfi.FieldKind == FieldKind.URL ||
						cfi.FieldKind == FieldKind.EMail ||
						cfi.FieldKind == FieldKind.Browser || 
						(cfi.FieldKind == FieldKind.Phone &&
						 PInvoke.IsSkypeInstalled()))
					{
						detailsDataGridView.Cursor = Cursors.Hand;
						return;
					}
				}
				else if (e.ColumnIndex == 0)
				{
					if (cfi.FieldKind == FieldKind.Hidden ||
						cfi.FieldKind == FieldKind.Password)
					{
						detailsDataGridView.Cursor = Cursors.Hand;
						return;
					}
				}
			}
			detailsDataGridView.Cursor = Cursors.Default;
		}

		#region Card Picture Stuff

		private void LayoutCardPicture()
		{
			System.Drawing.Bitmap bmp = CreateAppearance(-1);

			if (bmp != null)
			{
				cardPictureBox = new ReflectionImage();
				cardPictureBox.Margin = new Padding(0);
				cardPictureBox.Image = bmp;
				cardPictureBox.Size = new System.Drawing.Size(CardPictureWidth, CardPictureHeight);
				cardPictureBox.BackColor = Color.Transparent;
				cardPictureBox.ReflectionEnabled = false;
				SetCardPictureLocation();

				cardPictureBox.MouseClick += new MouseEventHandler(cardPictureBox_MouseClick);
				cardPictureBox.MouseMove += new MouseEventHandler(cardPictureBox_MouseMove);
				cardPictureBox.MouseLeave += new EventHandler(cardPictureBox_MouseLeave);
				cardPictureBox.MouseDoubleClick += new MouseEventHandler(cardPictureBox_MouseDoubleClick);

				if (!isTemplateWallet())
				{
					superTooltipStandardViewDisplay.SetSuperTooltip(this.cardPictureBox,
						new SuperTooltipInfo(Resources.CardFaceTooltipTitle, string.Empty, Resources.CardFaceTooltip, null, null, eTooltipColor.System));
				}
				CardPanel.Controls.Add(cardPictureBox);
			}
		}

		private void cardPictureBox_MouseLeave(object sender, EventArgs e)
		{
			SetLastCardFaceItem(null);
		}

		/// <summary>
		/// Decides whether old cardface item entity should be removed and new one should 
		/// displayed.
		/// </summary>
		/// <param name="cardFaceItem">New item or null to mean mouse out event</param>
		private void SetLastCardFaceItem(CardFaceItem cardFaceItem)
		{
			if (cardFaceItem == _lastCardFaceItem) return;

			if (cardFaceItem == null)
				MouseOutOfCardFaceItem();
			else
				MouseHoverOnCardFaceItem(cardFaceItem);

			_lastCardFaceItem = cardFaceItem;
		}

		/// <summary>
		/// Hides tooltip showing complete data
		/// </summary>
		private void MouseOutOfCardFaceItem()
		{
			if (_cardFaceToolTip == null) return;

			_cardFaceToolTip.Dispose();
			_cardFaceToolTip = null;
			superTooltipStandardViewDisplay.Enabled = (!this.isTemplateWallet() && !Settings.Default.DisableTooltips);
		}

		/// <summary>
		/// Shows the complete value of a card face item whose text was cut off
		/// </summary>
		/// <param name="cardFaceItem">Some kind of data in card</param>
		private void MouseHoverOnCardFaceItem(CardFaceItem cardFaceItem)
		{
			MouseOutOfCardFaceItem();

			// No tool tip required for short data or empty data
			if (!cardFaceItem.HasEllipsis) return;

			// Hide standard-view tooltip
			superTooltipStandardViewDisplay.HideTooltip();
			// Disable standard-view tooltip for some time
			superTooltipStandardViewDisplay.Enabled = false;

			Card card = new Card(Wallet, CardId);
			string val = card.GetFieldValue(cardFaceItem.FieldId);

			Point location = new Point
				((int)(cardFaceItem.Location.Left),
				(int)cardFaceItem.Location.Bottom + 10 + 10);

			_cardFaceToolTip = new System.Windows.Forms.ToolTip();
			_cardFaceToolTip.Show(val, cardPictureBox, location);
		}

		/// <summary>
		/// Simple place indentification of card face item
		/// </summary>
		/// <param name="locationX">X location in cardpicture</param>
		/// <param name="locationY">Y location in cardpicture</param>
		/// <returns></returns>
		private CardFaceItem GetCardFaceItemAtLocation(int locationX, int locationY)
		{
			if (_layoutManager == null) return null;

			return _layoutManager.GetCardFaceItemAtLocation(locationX, locationY);
		}

		private void cardPictureBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				CardFaceItem cardFaceItem = GetCardFaceItemAtLocation(e.X, e.Y);
				if (cardFaceItem == null)
					return;

				Card card = new Card(Wallet, CardId);

				// Clicked on the show/hide button of hidden data
				if ((cardFaceItem.FldKind == FieldKind.Hidden || cardFaceItem.FldKind == FieldKind.Password) &&
					cardFaceItem.Label)
				{
					System.Drawing.Bitmap bmp = CreateAppearance(cardFaceItem.FieldId);
					if (bmp != null)
					{
						Image oldImage = cardPictureBox.Image;
						cardPictureBox.Image = bmp;
						if (oldImage != null)
							oldImage.Dispose();
					}
					bool hidden = !cardFaceItem.Hidden;
					if (!Wallet.Cards.IsHiddenFieldsStateRemembered.HasValue)
					{
						// Change default field state only for card
						if (card.IsHiddenFieldsStateRemembered)
						{
							card.HiddenFields = hidden ? ShowHide.Show : ShowHide.Hide;
							PersistenceExtensions.UpdateCardSafely(card, Wallet);
						}
					}
					else if (Wallet.Cards.IsHiddenFieldsStateRemembered.Value)
					{
						// Change wallet setting for hidden fields state
						Wallet.Cards.HiddenFields = hidden ? ShowHide.Show : ShowHide.Hide;
						Wallet.Commit();
					}
				}
				// Clicked on "Web address(URL)" value. 
				else if ((cardFaceItem.FldKind == FieldKind.URL || cardFaceItem.FldKind == FieldKind.Browser) &&
						 cardFaceItem.Label == false)
				{
					OpenUrl(card.GetFieldValue(cardFaceItem.FieldId), cardFaceItem.FldKind == FieldKind.URL);
				}
				// Clicked on "Email Address" value. 
				else if (cardFaceItem.FldKind == FieldKind.EMail &&
						 cardFaceItem.Label == false)
				{
					OpenEmail(card.GetFieldValue(cardFaceItem.FieldId));
				}
				// clicked on "Phone Number" value, 
				// then make call
				else if (cardFaceItem.FldKind == FieldKind.Phone &&
						 cardFaceItem.Label == false)
				{
					OpenPhone(card.GetFieldValue(cardFaceItem.FieldId));
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				MouseOutOfCardFaceItem(); // Hide values in cardpicture tooltip

				// If not within card then do not show context menu of card
				if (e.X > CardPictureWidth || e.Y > CardPictureHeight)
				{
					ContextMenuBarCardPanel.SetContextMenuEx
						(cardPictureBox, null);
					return;
				}

				DisplayCardContextMenuOnMouse(e.X, e.Y);
			}
		}

		private void cardPictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (_layoutManager == null) return;

			CardFaceItem cardFaceItem = _layoutManager.GetCardFaceItemAtLocation(e.X, e.Y);

			// Set hand cursor for clickable items, for other, cursor will be defaulted
			if (cardFaceItem != null &&
				(cardFaceItem.FldKind == FieldKind.URL ||
				cardFaceItem.FldKind == FieldKind.Browser ||
				cardFaceItem.FldKind == FieldKind.EMail || 
				(cardFaceItem.FldKind == FieldKind.Phone  && PInvoke.IsSkypeInstalled())))
			{
				cardPictureBox.Cursor = Cursors.Hand;
			}
			else
			{
				cardPictureBox.Cursor = Cursors.Arrow;
			}
			
			Point ptCardPictureLocation = cardPictureBox.PointToClient(Control.MousePosition);
			SetLastCardFaceItem(GetCardFaceItemAtLocation(
				ptCardPictureLocation.X, ptCardPictureLocation.Y));
		}

		private void cardPictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			MouseOutOfCardFaceItem();

			// Doubleclick on the card picture edits the card
			if (e.Button == MouseButtons.Left)
			{
				System.Windows.Forms.Form form = cardPictureBox.FindForm();
				MainForm mf = (MainForm)form;
				
				if (isTemplateWallet())
				{
					mf.editCard();
					return;
				}

				mf.editSelectedCard();
			}
		}

		/// <summary>
		/// Build the image that will appear on top of the card panel. Depending on the card's labels, etc.
		/// it can have 2 shapes: normal rectangle or rectangle with round corners.
		/// </summary>
		/// <param name="cardId">Id of the hidden field whose shown state is toggled, -1 for none</param>
		/// <returns></returns>
		private Bitmap CreateAppearance(long cardId)
		{
			Bitmap bmp = new Bitmap(maxBitmapWidth, maxBitmapHeight);
			Graphics g = Graphics.FromImage(bmp);

			Card card = new Card(Wallet, CardId);

			bool useGradient;

			if (!Wallet.Cards.Gradient.HasValue)
			{				
				useGradient = card.Gradient == ShowHide.Show;
			}
			else
			{
				useGradient = Wallet.Cards.Gradient == ShowHide.Show;
			}

			Brush backGroundBrush;
			Color topGradientColor, bottomGradientColor;

			if (useGradient)
			{
				topGradientColor = card.BackgroundColor.HasValue ? card.BackgroundColor.Value : defaultBackgroundColor;
				bottomGradientColor = CardDisplay.GetBottomGradientColor(topGradientColor);
				backGroundBrush = new LinearGradientBrush
					(new Rectangle(0, 0, maxBitmapWidth, maxBitmapHeight), topGradientColor, bottomGradientColor, LinearGradientMode.Vertical);
			}
			else
			{
				backGroundBrush = new SolidBrush(card.BackgroundColor.HasValue ? card.BackgroundColor.Value : defaultBackgroundColor);
			}

			bool border;

			if (!Wallet.Cards.Border.HasValue)
			{
				border = card.Border == ShowHide.Show;
			}
			else
			{
				border = Wallet.Cards.Border == ShowHide.Show;
			}

			bool cornerRounded;

			if (!Wallet.Cards.CornerShape.HasValue)
			{
				cornerRounded = card.CornerShape == CornerShape.Rounded;
			}
			else
			{
				cornerRounded = Wallet.Cards.CornerShape == CornerShape.Rounded;
			}

			if (cornerRounded)
			{
				GraphicsPath path;

				if (border)
				{
					path = RoundedRectangle.Create(maxBitmapWidth - 1, maxBitmapHeight - 1);
				}
				else
				{
					path = RoundedRectangle.Create(maxBitmapWidth, maxBitmapHeight);
				}

				g.SmoothingMode = SmoothingMode.AntiAlias;

				// Fill it
				g.FillPath(backGroundBrush, path);

				// Draw border
				if (border)
				{
					g.DrawPath(Pens.DarkGray, path);
				}

				g.SetClip(path);
				DrawPictureIn(g);
				path.Dispose();
			}
			else
			{
				g.FillRectangle(backGroundBrush, 0, 0, maxBitmapWidth, maxBitmapHeight);
				DrawPictureIn(g);
				if (border)
					ControlPaint.DrawBorder3D(g, 0, 0, maxBitmapWidth, maxBitmapHeight, Border3DStyle.Raised);
			}

			backGroundBrush.Dispose();

			bool displayCardIcon;

			if (!Wallet.Cards.Icon.HasValue)
			{
				displayCardIcon = card.Icon == ShowHide.Show;
			}
			else
			{
				displayCardIcon = Wallet.Cards.Icon == ShowHide.Show;
			}

			if (displayCardIcon)
				DisplayCardIcon(g);

			bmp = DyeWithColor(bmp, cornerRounded);

			_layoutManager.Layout(g, cardId);
			g.Dispose();

			return bmp;
		}

		/// <summary>
		/// Dye image with semitransparent white
		/// </summary>
		/// <param name="origImage">image to dye</param>
		/// <returns></returns>
		private Bitmap DyeWithColor(Bitmap origImage, bool rounded)
		{
			// Can be disabled by user from currentview->view->Gloss effect
			if (Settings.Default.DisableGlossEffect)
				return origImage;

			// Opaque at top and transparent towards bottom
			Color topColor = Color.FromArgb(25, 255, 255, 255);
			Color bottomColor = Color.FromArgb(50, 255, 255, 255);

			// Dye only desired part of photo
			using (Graphics g = Graphics.FromImage(origImage))
			{
				using (Brush xbrush = new LinearGradientBrush(
					new Rectangle(0, 0, maxBitmapWidth, maxBitmapHeight), 
					topColor, bottomColor, LinearGradientMode.Vertical))
				{
					g.SmoothingMode = SmoothingMode.HighQuality;
					g.CompositingQuality = CompositingQuality.HighQuality;

					// Oval that will light 50% of the picture area
					int width = origImage.Width*2;
					int height = origImage.Height*2;
					int x = 0 - (width - origImage.Width) / 2;
					int extraZero = 50;
					double ratio = origImage.Height / 100d;
					int yFraction = 0 - height + (int)(ratio * extraZero);

					// Clip bounds to RoundedRectangle shape for smoothness
					if (rounded)
					{
						using (GraphicsPath path =
							RoundedRectangle.Create(maxBitmapWidth, maxBitmapHeight))
						{
							g.SetClip(path);
						}
					}

					// Light area
					g.FillEllipse(xbrush, x, yFraction, width, height);
				}
			}
			return origImage;
		}


		/// <summary>
		/// Positions the card picture in the card panel.
		/// </summary>
		private void SetCardPictureLocation()
		{
			// Prevent run when presenter calls before actual cardPictureBox creation
			if (cardPictureBox == null || this.CardPictureWidth == 0 || this.CardPictureHeight == 0)
				return;

			int xAbs;

			if (CardPanel.ClientSize.Width - standardViewPictureLeftRightMargin < CardPictureWidth)
			{
				xAbs = standardViewPictureLeftRightMargin;
			}
			else
			{
				xAbs = (int)((CardPanel.ClientSize.Width - CardPictureWidth)*.5);
			}

			cardPictureBox.Location = new System.Drawing.Point
				(xAbs, ApplicationPaddingTop);
		}
		#endregion



		private void SetDetailsAndNotesPanel()
		{
			if (DetailsAndNotesPanel == null) return;
			if (!DetailsAndNotesPanel.Visible)
			{
				return;
			}

			// width
			DetailsAndNotesPanel.Width = DetailsAndNotesPanelWidth;

			// xcoordinate
			int x = (int)((CardPanel.ClientSize.Width - DetailsAndNotesPanel.Width) * 0.5);

			// ycoordinate
			int y = cardPictureBox.Location.Y + cardPictureBox.Size.Height + titleTopMargin;

			DetailsAndNotesPanel.Location = new Point(x, y); 

			// height
			int height = CardPanel.ClientSize.Height - y - titleTopMargin;

			if (height < 100) return;
			DetailsAndNotesPanel.Height = height;

			// detailsPanel has only data grid view inside
			// notesPanel has only notes richtextbox
			int temporaryHeightStore = (DetailsAndNotesPanel.Height - titleTopMargin) / 2;
			DetailsPanel.Height = temporaryHeightStore;
			DetailsPanel.Visible = true;
			NotesPanel.Height = temporaryHeightStore;

			detailsDataGridView.Height = DetailsPanel.Height - detailsDataGridView.Location.Y; // define height so that scrolling will be within the panel
			NotesRichTextbox.Height =  NotesPanel.Height - NotesRichTextbox.Location.Y;
			NotesRichTextbox.Visible = true; // default visible
		}

		private void DrawPictureIn(Graphics g)
		{
			Image img = this.BackgroundImage;
			if (img == null)
				return;

			// Computation of cardpicture width and height
			int widthCardPicture = 0, heightCardPicture = 0;

			if (cardPictureAppearance == CardAppearanceType.MyPicture)
			{
				// Determine image size according to user selection
				Size size = PInvoke.GetFittedCardSize(
					img.Width, img.Height, 
					maxBitmapWidth, maxBitmapHeight, 
					maximumBitmapWidth, maximumBitmapHeight,
					cardPictureDownScaling);
				widthCardPicture = size.Width;
				heightCardPicture = size.Height;
			}
			else
			{
				if (img.Width <= maxBitmapWidth && img.Height <= maxBitmapHeight)
				{
					widthCardPicture = img.Width;
					heightCardPicture = img.Height;
				}
				else
				{
					int w = (maxBitmapHeight * img.Width) / img.Height;
					if (w >= 0 && w <= maxBitmapWidth)
					{					
						widthCardPicture = w;
						heightCardPicture = maxBitmapHeight;
					}
					else
					{
						heightCardPicture = (maxBitmapWidth * img.Height) / img.Width;
						widthCardPicture = maxBitmapWidth;
					}
				}
			}

			// fillMode: this represents the fill control in the DisplayPictureQuery dialog
			ImagePosition fillMode = new Card(Wallet, CardId).ImagePosition;
			switch (fillMode)
			{
				case ImagePosition.BottomLeft:
					g.DrawImage(img, 0, maxBitmapHeight - heightCardPicture, widthCardPicture, heightCardPicture);
					break;
				case ImagePosition.BottomRight:
					g.DrawImage(img, maxBitmapWidth - widthCardPicture, maxBitmapHeight - heightCardPicture, widthCardPicture, heightCardPicture);
					break;
				case ImagePosition.Fill:
					TileImage(g, img, widthCardPicture, heightCardPicture);
					break;
				case ImagePosition.TopLeft:
					g.DrawImage(img, 0, 0, widthCardPicture, heightCardPicture);
					break;
				case ImagePosition.TopRight:
					g.DrawImage(img, maxBitmapWidth - widthCardPicture, 0, widthCardPicture, heightCardPicture);
					break;
				case ImagePosition.None:
					break;
				default:
					g.DrawImage(img, (maxBitmapWidth - widthCardPicture)/2, (maxBitmapHeight - heightCardPicture) / 2, widthCardPicture, heightCardPicture);
					break;
			}
		}

		/// <summary>
		/// Repeats the image over the whole card picture
		/// </summary>
		private static void TileImage(Graphics g, Image img, int width, int height)
		{
			if (width <= 0 || height <= 0)
				return;

			for (int y = 0; y < maxBitmapHeight; y += height)
			{
				for (int x = 0; x < maxBitmapWidth; x += width)
				{
					g.DrawImage(img, x, y, width, height);
				}
			}
		}

		private void DisplayCardIcon(Graphics g)
		{
			Image img = this.GetCardIcon(false);
			if (img == null)
				return;

			int x = maxBitmapWidth - img.Width - CardPictureOffset;
			int y;
			CardDisplayData cdd = CardDisplay.displayData[(int)new Card(Wallet, CardId).Kind.Value];
			if (cdd.CardIconPosition == CardIconPosition.TopRight)
			{
				y = CardPictureOffset;
			}
			else
			{
				y = maxBitmapHeight - img.Height - CardPictureOffset;
			}
			g.DrawImage(img, x, y);
		}

		/// <summary>
		/// Based on user grid display preferences, displays/changes the menu in the MainForm
		/// for CardGrid.
		/// </summary>
		private void DisplayCardContextMenuOnMouse(int x, int y)
		{
			if (this.isTemplateWallet()) // Worlds of difference between regular and template card context menu, so disable here
				return;

			// Show stand alone card for context menu
			ContextMenuBarCardPanel.SetContextMenuEx(
				cardPictureBox, this.ButtonCardContextMenu);

			if (_layoutManager == null)
				return;

			CardFaceItem cardFaceItem = _layoutManager.GetCardFaceItemAtLocation(x, y);

			ButtonItem b = (ButtonItem)
				ButtonCardContextMenu.SubItems[ButtonCardContextMenu.SubItems.IndexOf("buttonCopyField")];
			if (b != null)
			{
				b.Enabled = (cardFaceItem != null);
				if (cardFaceItem != null)
				{
					Card card = new Card(Wallet, CardId);
					string label = card.GetFieldLabel(cardFaceItem.FieldId);
					string val = card.GetFieldValue(cardFaceItem.FieldId);

					// Special case of date fields
					if (cardFaceItem.FldKind == FieldKind.Date)
						val = Card.DateFromFieldValue(val).ToShortDateString();
					// Credit card numbers contain spaces and such to space them out for more
					// readibility. When the actual number is needed, we need to remvoe the
					// spaces and such.
					else if (card.Kind == CardKind.Bank && cardFaceItem.FieldId == 32792 /* credit card number */)
					{
						string valNoSpaces = string.Empty;
						string allowedChars = "0123456789";
						val = val.Trim();
						CharEnumerator enumerator = val.GetEnumerator();
						while (enumerator.MoveNext())
						{
							if (allowedChars.IndexOf(enumerator.Current) >= 0)
							{
								valNoSpaces += enumerator.Current;
							}
						}
						val = valNoSpaces;
					}
					b.Text = string.Format(CultureInfo.CurrentCulture,
						Resources.CopyFieldMenu, label);
					b.Tag = val;
				}
			}
		}

		/// <summary>
		/// Position the balloon to be a few extra pixels below the button its attached to.
		/// This is better that the default action which is to have the arrow appear in the top
		/// left corner of the balloon and the 'arrow' appear translucent.
		/// </summary>
		public void superTooltipStandardViewDisplay_BeforeTooltipDisplay(object sender, SuperTooltipEventArgs e)
		{
			// display tooltip a little lower than mouse position
			e.Location = new Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y + 20);
		}
	}
}
