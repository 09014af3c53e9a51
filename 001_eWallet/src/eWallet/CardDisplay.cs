/*
 * Shows one wallet card inside an expandable panel. It finds the notes box and the detail panels
 * by control name, keeps the wallet and card id passed to ShowCard, and fills DataGridView rows
 * with field labels and values. Password-like values are masked and link-like values are styled.
 * Each grid row is tagged with a CardFieldInfo, which DisplayCardContextMenuOnGrid later reads to
 * rebuild the copy entry from the card itself, so the copy entry gets the real value rather than
 * the masked cell text. The code also opens URLs, mail and Skype links, loads the card's
 * background image and icon, derives a gradient bottom color, and holds static layout tables per
 * card kind; ShowCard must run before any helper that reads Wallet or CardId.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DBWalletDotNet;
using System.IO;
using System.Drawing;
using System.Globalization;
using NAIboCWO2UxrObq9ugb;
using App.Storage;
using App.Licensing;
using BrowserLaunch;
using Persistence;
using GeneralUtilities = NAIboCWO2UxrObq9ugb.Utilities;

namespace eWallet
{
	/// <summary>
	/// Base for card views: ShowCard and RemoveCard are virtual, the base ShowCard only records its
	/// arguments, and RemoveCard does nothing. Fonts, note size constants and the layout tables are
	/// static, so every instance shares the same objects.
	/// </summary>
	[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
	public class CardDisplay
	{
		/// <summary>
		/// These Font objects are created once when the type is initialised and are shared by all
		/// instances; fieldFont and editControlFont are public, so other code uses the very same
		/// objects.
		/// </summary>
		protected static Font primaryHeaderRowFont = new Font("Segoe UI", 14, FontStyle.Regular);
		protected static Font secondaryHeaderRowFont = new Font("Segoe UI", 12, FontStyle.Regular);
		public static Font fieldFont = new Font("Tahoma", 9, FontStyle.Regular);
		protected static Font linkFieldFont = new Font("Tahoma", 9, FontStyle.Underline);
		public static Font editControlFont = new Font("Tahoma", 8, FontStyle.Regular);
		/// <summary>
		/// Starts null and is replaced by each constructor call that finds a usable font family.
		/// Both field-adding methods leave the value cell's default font in place while it is still
		/// null.
		/// </summary>
		private static Font numericFont = null;

		/// <summary>
		/// Row Tag strings for header and note rows; DisplayCardContextMenuOnGrid treats a row as a
		/// note row only when its Tag equals noteFieldRowTag.
		/// </summary>
		public const string primaryHeaderRowTag = "primaryHeaderRow";
		public const string detailsHeaderRowTag = "detailsHeaderRow";
		public const string notesHeaderRowTag = "notesHeaderRow";
		public const string noteFieldRowTag = "noteFieldRow";

		/// <summary>
		/// Note font sizes exist in a stored form and a display form: GetNoteFontDisplaySize maps
		/// stored 14 to 13 and stored 10 to 9, and shows any other stored size unchanged.
		/// </summary>
		public const short NoteCardLargeFontDisplaySize = 13;
		public const short NoteCardSmallFontDisplaySize = 9;
		public const short NoteCardLargeFontStoredSize = 14;
		public const short NoteCardSmallFontStoredSize = 10;
		/// <summary>
		/// Computed once at type initialisation from a base width of 420, scaled by screen DPI
		/// through the utilities helper, so the value does not follow a DPI change made after
		/// startup.
		/// </summary>
		public static int DetailsAndNotesPanelWidth = GeneralUtilities.ScaleWidthByDpi(420);

		private ExpandablePanel cardPanel;
		/// <summary>
		/// A plain public delegate field rather than an event, so any holder of the instance can
		/// assign or invoke it directly.
		/// </summary>
		public SetCardPanelTitleEventHandler OnSetCardPanelTitle;
		private ContextMenuBar contextMenuBarCardPanel;
		private ButtonItem buttonCardContextMenu;
		private ButtonItem buttonNoteContextMenu;
		private Wallet wallet;
		/// <summary>
		/// Both the wallet and the card id hold their defaults until ShowCard runs; every helper
		/// that builds a Card from them depends on that call having happened first.
		/// </summary>
		private long cardId;
		private bool templateWallet;
		/// <summary>
		/// Set from the readOnly argument of ShowCard and exposed through the DesignMode property.
		/// </summary>
		private bool designMode = false;

		public bool DesignMode
		{
			get { return designMode; }
		}

		private PanelEx detailsAndNotesPanel;
		private RichTextBoxEx notesRichTextBox;
		private PanelEx detailsPanel;
		private PanelEx notesPanel;

		public PanelEx DetailsAndNotesPanel
		{
			get { return detailsAndNotesPanel; }
		}

		public RichTextBoxEx NotesRichTextbox
		{
			get { return notesRichTextBox; }
		}

		public PanelEx DetailsPanel
		{
			get { return detailsPanel; }
		}

		public PanelEx NotesPanel
		{
			get { return notesPanel; }
		}

		/// <summary>
		/// Looks up four child controls by Name anywhere under cardPanel. A name that is not found
		/// yields null, and the matching property is then null. buttonNoteContextMenu is optional;
		/// it is used only when the notes right-click menu is built.
		/// </summary>
		public CardDisplay(ExpandablePanel cardPanel, ContextMenuBar contextMenuBarCardPanel, ButtonItem buttonCardContextMenu, ButtonItem buttonNoteContextMenu = null)
		{
			this.cardPanel = cardPanel;
			this.contextMenuBarCardPanel = contextMenuBarCardPanel;
			this.buttonCardContextMenu = buttonCardContextMenu;
			this.buttonNoteContextMenu = buttonNoteContextMenu;
			this.notesRichTextBox = (RichTextBoxEx)getControlInCardPanel("notesRichTextbox");
			this.detailsAndNotesPanel = (PanelEx)getControlInCardPanel("detailsAndNotesPanel");
			this.detailsPanel = (PanelEx)getControlInCardPanel("detailsPanel");
			this.notesPanel = (PanelEx)getControlInCardPanel("notesPanel");
			// Requires at least one installed family whose first entry supports a regular style
			// before building the 10-point numeric font, because the Font constructor rejects a
			// style the family lacks. The shared static field is overwritten on every construction
			// that passes this check.
			if (Program.FontService.InstalledFonts.Families.Length > 0 && Program.FontService.InstalledFonts.Families[0].IsStyleAvailable (FontStyle.Regular))
		    	numericFont = new Font(Program.FontService.InstalledFonts.Families[0], 10, FontStyle.Regular);
		}

		protected ExpandablePanel CardPanel
		{
			get { return cardPanel; }
		}

		protected ContextMenuBar ContextMenuBarCardPanel
		{
			get { return contextMenuBarCardPanel; }
		}

		protected ButtonItem ButtonCardContextMenu
		{
			get { return buttonCardContextMenu; }
		}

		protected ButtonItem ButtonNoteContextMenu
		{
			get { return buttonNoteContextMenu; }
		}

		protected Wallet Wallet
		{
			get { return wallet; }
		}
		protected long CardId
		{
			get { return cardId; }
		}

		#region Event Handlers

		/// <summary>
		/// register the event handlers for notes rich text box
		/// especially for right click 
		/// </summary>
		protected void registerNotesRichTextbox()
		{
			// Pairs with unregisterNotesRichTextbox. Each call adds another handler, so calling it
			// twice without unregistering makes link clicks and right clicks run their handlers
			// twice. The mouse handler is attached to the inner RichTextBox, not to the wrapper.
			NotesRichTextbox.LinkClicked +=	new LinkClickedEventHandler(notesRichTextBox_LinkClicked);
			NotesRichTextbox.RichTextBox.MouseUp += new MouseEventHandler(notesRichTextBox_MouseUp);
		}

		/// <summary>
		/// Only a right-button release opens the notes menu; left and middle clicks fall through
		/// untouched.
		/// </summary>
		void notesRichTextBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				displayCardNotesContextMenu(e.X, e.Y);
			}
		}

		protected void unregisterNotesRichTextbox()
		{
			// Removing with freshly created delegates works because C# delegates compare equal
			// when their target and method match, so each call undoes one earlier registration.
			NotesRichTextbox.LinkClicked -=
				new LinkClickedEventHandler(notesRichTextBox_LinkClicked);
			NotesRichTextbox.RichTextBox.MouseUp -= new MouseEventHandler(notesRichTextBox_MouseUp);
		}
		/// <summary>
		/// Binds the note menu to the notes box each time it is requested, then enables the copy
		/// entry only when text is selected. For a template wallet it returns before binding, so
		/// this call attaches nothing.
		/// </summary>
		private void displayCardNotesContextMenu(int x, int y)
		{
			// Context menu should not be displayed for template wallet
			if(isTemplateWallet())
				return;

			ContextMenuBarCardPanel.SetContextMenuEx(NotesRichTextbox, ButtonNoteContextMenu);
			// The copy entry is found by its item name among the note menu's subitems and cast to
			// ButtonItem.
			ButtonItem copyButton = (ButtonItem)ButtonNoteContextMenu.SubItems[ButtonNoteContextMenu.SubItems.IndexOf("buttonCopyText")];
			if (copyButton != null)
			{
				copyButton.Enabled = !string.IsNullOrEmpty(notesRichTextBox.SelectedText);
			}
		}
		
		private void notesRichTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
		{
            if (string.IsNullOrWhiteSpace(e.LinkText)) // to preclude empty (whitespace) link text.
            {
                return;
            }

            string linkText = e.LinkText.Trim();
            Uri linkUri;
            if (!Uri.TryCreate(linkText, UriKind.Absolute, out linkUri))
            {
                // When the prefixed retry also fails, linkUri stays null and the check below
                // returns without launching anything.
                Uri.TryCreate("http://" + linkText, UriKind.Absolute, out linkUri);
            }
            // A path such as C:\notes.txt parses as an absolute file URI, so it is caught by the
            // IsFile test and ignored.
            if (linkUri == null || linkUri.IsFile) // links open in the browser or mail client, never as local files or programs
            {
                return;
            }

            // AbsoluteUri is the escaped form of the address, so characters such as spaces arrive
            // percent-encoded.
            Process.Start(linkUri.AbsoluteUri);
		}
		#endregion

		/// <summary>
		/// Searches all nested child controls by Name and returns the first match; it returns null
		/// when nothing matches.
		/// </summary>
		protected Control getControlInCardPanel(string name)
		{
			Control[] controls = this.CardPanel.Controls.Find(name, true);
			if (controls == null || controls.Length == 0) return null;
			return controls[0];
		}

		/// <summary>
		/// Null becomes 13. A negative value is made positive before mapping. Then 14 becomes 13
		/// and 10 becomes 9. Example: -10 turns into 10 and then 9, while 12 is returned as 12.
		/// </summary>
		public short? GetNoteFontDisplaySize(short? storedSize)
		{
			if (storedSize == null)
				storedSize = NoteCardLargeFontDisplaySize;
			if (storedSize < 0)
				storedSize = (short?)(storedSize * -1);
			if (storedSize == NoteCardLargeFontStoredSize)
				storedSize = NoteCardLargeFontDisplaySize;
			else if (storedSize == NoteCardSmallFontStoredSize)
				storedSize = NoteCardSmallFontDisplaySize;
			return storedSize;
		}

		#region Abstract Interface
		/// <summary>
		/// Records the wallet, card id and template flag, and stores readOnly as design mode. An
		/// override that skips this base call leaves Wallet and CardId unset for the helpers. The
		/// base version returns true in every case.
		/// </summary>
		public virtual bool ShowCard(Wallet wallet, long cardId, bool readOnly, bool templateWallet)
		{
			this.wallet = wallet;
			this.cardId = cardId;
			this.templateWallet = templateWallet;
			this.designMode = readOnly;

			return true;
		}

		/// <summary>
		/// Empty in the base class; derived views put their own cleanup here.
		/// </summary>
		public virtual void RemoveCard()
		{
		}

		#endregion

		#region Helper Functions

		// Add value and label pair to data view rows
		protected bool addFieldToDataView(Card card, int fieldId, DataGridView dataGridView, bool suppressEmptyFields)
		{
			// Adds one label-and-value row and tags it with a CardFieldInfo. It returns false only
			// when suppressEmptyFields is set and the value is empty; in every other case it adds
			// exactly one row and returns true. It reads the wallet field, so ShowCard must have
			// run.
			string fieldValue = "";
			try
			{
				// A failure while reading the value is shown in a message box and leaves the text
				// Error. That text is not empty, so it is never suppressed by the check below.
				fieldValue = card.GetFieldValue(fieldId);
			}
			catch (Exception ex)
			{
				fieldValue = "Error";
				MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
				MessageBoxEx.Show(ex.Message, "Unable to display field value", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Program.IgnoreException(ex);
			}

			if (suppressEmptyFields && string.IsNullOrEmpty(fieldValue))
				return false;

			try
			{
				// Date fields hold the card's stored date form and are converted to the local
				// short date. A conversion failure likewise shows a message and leaves Error in
				// the cell.
				if (card.GetFieldKind(fieldId) == Wallet.FieldKindDate)
				{
					fieldValue = DBWalletDotNet.Card.DateFromFieldValue(fieldValue).ToShortDateString();
				}
			}
			catch (Exception ex)
			{
				fieldValue = "Error";
				MessageBoxEx.DefaultStartPosition = FormStartPosition.CenterParent;
				MessageBoxEx.Show(ex.Message, "Error with date field", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Program.IgnoreException(ex);
			}

			// A colon is added only when the label lacks one: Name becomes Name:, and Name: stays
			// as it is.
			string fieldLabel = card.GetFieldLabel(fieldId);
			if (!fieldLabel.EndsWith(":"))
				fieldLabel += ":";	// Add colon to end of label

			// Add the value to a data view row and capture the row number
			int rowNo;
			FieldKind fieldKind = card.GetFieldKind(fieldId);
			// Rows.Add returns the new row's index, which the tag and the styling below use. The
			// CardFieldInfo tag is how DisplayCardContextMenuOnGrid later finds the field id for
			// this row.
			rowNo = dataGridView.Rows.Add(fieldLabel, fieldValue);
			dataGridView.Rows[rowNo].Tag = new CardFieldInfo(fieldId, fieldKind);

			// Email, URL and filename values are drawn as blue underlined links. Skype values get
			// the link style only when Skype is installed; otherwise they keep the plain style.
			if (fieldKind == Wallet.FieldKindEMail || fieldKind == Wallet.FieldKindUrl || fieldKind == Wallet.FieldKindFilename || (fieldKind == Wallet.FieldKindSkype && GeneralUtilities.IsSkypeInstalled()))
			{
				DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)dataGridView.Rows[rowNo].Cells[1];
				cell.Style.ForeColor = Color.Blue;
				cell.Style.Font = linkFieldFont;
			}
			else if (fieldKind == Wallet.FieldKindHideable || fieldKind == Wallet.FieldKindPassword)
			{
				// Password and hideable fields get a blue underlined label, which works as the
				// show/hide toggle text. The value uses the numeric font when one was loaded.
				DataGridViewTextBoxCell labelCell = (DataGridViewTextBoxCell)dataGridView.Rows[rowNo].Cells[0];
				DataGridViewTextBoxCell valueCell = (DataGridViewTextBoxCell)dataGridView.Rows[rowNo].Cells[1];
				labelCell.Style.ForeColor = Color.Blue;
				labelCell.Style.Font = linkFieldFont;
				if (numericFont != null)
					valueCell.Style.Font = numericFont;
				// A wallet-wide HiddenFields value overrides the card's own setting whenever it is
				// present; the card decides only when the wallet has none. With ShowFieldValue the
				// label gets the Hide prefix and keeps the real value. Otherwise the label gets
				// the Show prefix and the cell shows five asterisks, while the card's stored value
				// is unchanged.
				if ((!wallet.Cards.HiddenFields.HasValue && card.HiddenFields == Wallet.ShowFieldValue) ||
					(wallet.Cards.HiddenFields.HasValue && wallet.Cards.HiddenFields.Value == Wallet.ShowFieldValue))
				{
					labelCell.Value = Properties.Resources.Hide + " " + labelCell.Value;
				}
				else
				{
					labelCell.Value = Properties.Resources.Show + " " + labelCell.Value;
					valueCell.Value = "*****";
				}
			}
			return true;
		}
		#endregion


		#region WAL Functions adapted from CardEditForm.cs
		
		/// <summary>
		/// Builds one grid row for a field of the current card, in display or edit mode. It returns
		/// true on every path, including when no row is added, so a caller cannot tell a skipped
		/// field from an added one. It creates its Card from Wallet and CardId, which ShowCard
		/// sets.
		/// </summary>
		protected bool AddFieldToGrid(int nFieldId, DataGridView dgvFieldValues, bool fDisplayMode, bool fSuppressEmptyFields, bool fShowInsertPasswordButton, bool fDisplayEmptyCustomValues = false)
		{
			Card card = new Card(wallet, cardId);
			FieldKind fldKind = card.GetFieldKind(nFieldId);
			// Field id 32868 takes its label from the Notes resource instead of from the card.
			string sLabel = nFieldId == 32868 ? Properties.Resources.Notes : card.GetFieldLabel(nFieldId);
			string sValue = card.GetFieldValue(nFieldId);
			// With suppression on, an empty value adds nothing, so the custom-field check below
			// can only act when suppression is off.
			if(fSuppressEmptyFields && string.IsNullOrEmpty(sValue))
				return true;

			int newRow;
			DataGridViewRow dgvr;
			DataGridViewTextBoxCell dgvLabelCell;
			DataGridViewTextBoxCell dgvValueCell;

			// An empty custom detail field is shown only when its kind or its label differs from
			// the defaults; an untouched empty custom field is skipped.
			if(fDisplayEmptyCustomValues && card.IsCustomDetailField(nFieldId) && string.IsNullOrEmpty(sValue))
			{
				FieldKind fldKindDefault = card.GetDefaultFieldKind(nFieldId);
				bool dataTypeChanged = (fldKind != fldKindDefault);
				bool labelChanged = !card.IsDefaultFieldLabel(nFieldId);
				if(!dataTypeChanged && !labelChanged) return true;
			}

			// The date conversion runs only for a non-empty value, so an empty date field shows as
			// an empty cell.
			if(!string.IsNullOrEmpty(sValue) && fldKind == Wallet.FieldKindDate)
				sValue = DBWalletDotNet.Card.DateFromFieldValue(sValue).ToShortDateString();

			if(!sLabel.EndsWith(":"))
				sLabel += ":";	// Add colon to end of label

			// The two-element string array is passed as the params object array of Rows.Add,
			// giving the label cell and then the value cell.
			object[] rowArray = new string[] {sLabel, sValue};
			newRow = dgvFieldValues.Rows.Add(rowArray);
			dgvr = dgvFieldValues.Rows[newRow];
			dgvLabelCell = (DataGridViewTextBoxCell)(dgvFieldValues.Rows[newRow].Cells[0]);
			dgvValueCell = (DataGridViewTextBoxCell)(dgvFieldValues.Rows[newRow].Cells[1]);
			// The minimum height of 20 and the input limit of 30000 characters apply to both cells
			// of every row added here.
			dgvr.MinimumHeight = 20;
			dgvLabelCell.MaxInputLength = 30000;
			dgvValueCell.MaxInputLength = 30000;
			if(dgvFieldValues.ShowCellToolTips)
			{
				dgvLabelCell.ToolTipText = Properties.Resources.EditFieldLabelTooltip;
				dgvValueCell.ToolTipText = Properties.Resources.EditFieldValueTooltip;
			}
			dgvr.Tag = new CardFieldInfo(nFieldId, fldKind);
			// The password generator image goes into the third cell, so the grid needs a third
			// column when this flag is set and the wallet is writable. Only password and hideable
			// fields get it.
			if(fShowInsertPasswordButton && !((WalletBase)wallet).IsReadOnly)
			{
				if (fldKind == Wallet.FieldKindPassword || fldKind == Wallet.FieldKindHideable)
				{
					DataGridViewImageCell dgvPasswordButton = new DataGridViewImageCell();
					dgvPasswordButton.Value = (Image)Properties.Resources.ResourceLookup.GetObject("PasswordGenerator16");
					dgvPasswordButton.ToolTipText = Properties.Resources.EditFieldInsertPasswordTooltip;
					dgvFieldValues.Rows[newRow].Cells[2] = dgvPasswordButton;
				}
			}
			// In edit mode the real value and the plain label stay in place. Only the numeric font
			// is applied, and the link styling and masking below are skipped.
			if(!fDisplayMode)   // Edit Mode
			{
				if (fldKind == Wallet.FieldKindPassword || fldKind == Wallet.FieldKindHideable)
				{
					if (numericFont != null)
						dgvValueCell.Style.Font = numericFont;
				}
				return true;
			}

			// Color links/email to blue
			if(fldKind == Wallet.FieldKindEMail || fldKind == Wallet.FieldKindUrl || fldKind == Wallet.FieldKindFilename)
			{
				dgvValueCell.Style.ForeColor = Color.Blue;
				dgvValueCell.Style.Font = linkFieldFont;
			}
			else if(fldKind == Wallet.FieldKindSkype && GeneralUtilities.IsSkypeInstalled())
			{
				dgvValueCell.Style.ForeColor = Color.Blue;
				dgvValueCell.Style.Font = linkFieldFont;
			}
			else if(fldKind == Wallet.FieldKindHideable || fldKind == Wallet.FieldKindPassword)
			{
				dgvLabelCell.Style.Font = linkFieldFont;
				if (numericFont != null)
					dgvValueCell.Style.Font = numericFont;
				// Same rule as in addFieldToDataView: the wallet's HiddenFields setting wins when
				// present, otherwise the card's own setting decides whether the value is masked.
				if((!wallet.Cards.HiddenFields.HasValue && card.HiddenFields == Wallet.ShowFieldValue) ||
					(wallet.Cards.HiddenFields.HasValue && wallet.Cards.HiddenFields.Value == Wallet.ShowFieldValue))
				{
					dgvLabelCell.Value = Properties.Resources.Hide + " " + dgvLabelCell.Value;
				}
				else
				{
					dgvLabelCell.Value = Properties.Resources.Show + " " + dgvLabelCell.Value;
					dgvValueCell.Value = "*****";
				}
			}

			return true;
		}

		#endregion


		#region Protected Card Display Functions

		protected void OpenUrl(string requestedURL, bool isHyperlink)
		{
			if (!requestedURL.Contains(":")) requestedURL = "http://" + requestedURL;
			if (isHyperlink)
			{
				DBWalletDotNet.Card card = new DBWalletDotNet.Card(Wallet, CardId);
				string userName = card.GetFieldValue(card.FindFirstFieldWithKind(Wallet.FieldKindUsername));
				string password = card.GetFieldValue(card.FindFirstFieldWithKind(Wallet.FieldKindPassword));
				if (!Properties.Settings.Default.DisableAutoPass && !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
				{
					BrowserLauncher.Open(requestedURL, userName, password);
					return;
				}
			}
			// Otherwise the shell opens the URL. Only Win32Exception is caught and turned into a
			// warning message; any other exception reaches the caller.
			try
			{
				Process.Start(requestedURL);
			}
			catch (Win32Exception)
			{
				MessageBoxEx.Show(Properties.Resources.UnableToOpenLink, Properties.Resources.UnableToOpenLinkCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		protected void OpenEmail(string request)
		{
			if (!request.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))	// The method is case-insensitive
				request = "mailto:" + request;
			try
			{
				Process.Start(request);
			}
			catch (Win32Exception)
			{
				MessageBoxEx.Show(Properties.Resources.MailtoFailed, Properties.Resources.MailtoFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning); ;
			}
		}

		/// <summary>
		/// Returns silently when Skype is not installed. Otherwise it trims the text and removes
		/// inner spaces, so " 12 34 " becomes skype:1234?call, and starts it; a Win32Exception
		/// shows a warning.
		/// </summary>
		protected void OpenPhone(string field)
		{
			if (!GeneralUtilities.IsSkypeInstalled())
			{
				return;
			}
			field = field.Trim();
			field = field.Replace(" ", "");
			string request = string.Format("skype:{0}?call", field);
			try
			{
				Process.Start(request);
			}
			catch (Win32Exception)
			{
				MessageBoxEx.Show(Properties.Resources.SkypeCallFailed, Properties.Resources.SkypeCallFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Attaches the card menu only when the point hits a cell whose row Tag is a CardFieldInfo
		/// or the note row tag; in every other case the grid's menu is cleared. For a valid row,
		/// the copy entry is renamed with the field label and its Tag receives the value to copy.
		/// </summary>
		protected void DisplayCardContextMenuOnGrid(DataGridView dgv, int x, int y)
		{
			ButtonItem bi = ButtonCardContextMenu;
			DataGridViewRow dgvr = null;
			DataGridView.HitTestInfo hti = dgv.HitTest(x, y);
			if(hti != null && hti.Type == DataGridViewHitTestType.Cell)
			{
				dgvr = dgv.Rows[hti.RowIndex];
			}
			// The type test uses exact type equality, so an instance of a class derived from
			// CardFieldInfo would not qualify.
			if(dgvr == null || dgvr.Tag == null)
				bi = null;
			else if(!(dgvr.Tag.GetType() == typeof(CardFieldInfo) || object.Equals(dgvr.Tag, noteFieldRowTag)))
				bi = null;

			// Passing null detaches any menu set on an earlier click, so right-clicking a header,
			// empty space or an untagged row shows no card menu.
			ContextMenuBarCardPanel.SetContextMenuEx(dgv, bi);
			if(bi == null)
				return;

			bool isNoteField = false;
			if(object.Equals(dgvr.Tag, noteFieldRowTag))
				isNoteField = true;

			// Template wallets use a different copy entry name; either one is looked up by name
			// among the card menu's subitems.
			string subMenuName = isTemplateWallet() ? "buttonCopyTemplateCardField" : "buttonCopyField";
			ButtonItem subMenu = (ButtonItem)ButtonCardContextMenu.SubItems[ButtonCardContextMenu.SubItems.IndexOf(subMenuName)];
			// On every path that reaches this line dgvr is non-null, so the entry ends up enabled.
			subMenu.Enabled = (dgvr != null);
			if(dgvr != null)
			{
				string fieldLabel;
				string fieldValue;
				if(isNoteField)
				{
					// A note row keeps its text in its first cell, and that cell text is what the
					// copy entry carries.
					fieldLabel = Properties.Resources.Notes;
					fieldValue = dgvr.Cells[0].Value.ToString();
				}
				else
				{
					// Field rows reread the label and value from the card rather than from the
					// cells. A masked password therefore copies its real value, and the label
					// comes without the added colon or the Show/Hide prefix.
					CardFieldInfo cfi = (CardFieldInfo)dgvr.Tag;
					Card card = new Card(Wallet, CardId);
					fieldLabel = card.GetFieldLabel(cfi.FieldId);
					fieldValue = card.GetFieldValue(cfi.FieldId);
					// Dates are converted to the short date form here too, so the copied text
					// matches what the grid shows.
					if(cfi.FieldKind == Wallet.FieldKindDate)
						fieldValue = DBWalletDotNet.Card.DateFromFieldValue(fieldValue).ToShortDateString();
					else if(card.Kind == Wallet.CardKindCreditCard && cfi.FieldId == 32792)
					{
						// Credit Card number
						string fvs = string.Empty;
						const string digits = "0123456789";
						// For field 32792 on a credit card kind card, the value is trimmed and
						// every non-digit is dropped, so "12 34-56" is copied as "123456".
						fieldValue = fieldValue.Trim();	// Special for copy command
						CharEnumerator chEnum = fieldValue.GetEnumerator();
						while(chEnum.MoveNext())
						{
							if(digits.IndexOf(chEnum.Current) >= 0)
								fvs += chEnum.Current;
						}
						fieldValue = fvs;
					}
				}
				// The menu text combines the resource pattern and the label using the current
				// culture; the Tag carries the value for the copy entry.
				subMenu.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.CopyFieldMenu, fieldLabel);
				subMenu.Tag = fieldValue;
			}
		}

		/// <summary>
		/// Rebuilds a Card and loads a new Image on each get, so repeated reads return separate
		/// objects. Linked files are resolved under the default attached-file folder, and embedded
		/// data is decoded from memory. The result is null when there is no image, and the
		/// BrokenImage resource when a file or its data is not a readable image.
		/// </summary>
		protected Image BackgroundImage
		{
			get
			{
				Image image = null;
				DBWalletDotNet.Card card = new DBWalletDotNet.Card(Wallet, CardId);
				if (card.GetAttachedFileType(Wallet.FileAttachmentSlotBackgroundImage) == Wallet.FileAttachmentKindAttachedPath)
				{
					string path = card.GetAttachedPath(Wallet.FileAttachmentSlotBackgroundImage);
					if (!string.IsNullOrEmpty(path))
					{
						// Path.Combine returns the stored path unchanged when it is already
						// rooted, so an absolute link bypasses the default folder.
						path = Path.Combine(AppFolders.DefaultAttachedFileFolder(true), path);
						if (!string.IsNullOrEmpty(path) && File.Exists(path))
						{
							try
							{
								// GDI+ reports an unreadable image file as OutOfMemoryException,
								// which is why that exception maps to the broken-image picture.
								image = Image.FromFile(path);
							}
							catch (OutOfMemoryException)
							{
								image = (Image)Properties.Resources.ResourceLookup.GetObject("BrokenImage");
							}
						}
					}
				}
				else
				{
					byte[] data = null;
					try
					{
						// When reading the embedded data throws DBWalletException, the attachment
						// is removed from the card and the card is saved. Data then stays null and
						// the getter returns null.
						data = card.GetEmbeddedFileData(Wallet.FileAttachmentSlotBackgroundImage);
					}
					catch (DBWalletDotNet.DBWalletException)
					{
						// might be an old-style attached file delete it
						card.DeleteAttachedFile(Wallet.FileAttachmentSlotBackgroundImage);
						PersistenceExtensions.UpdateCardSafely(card, wallet);
					}
					if (data != null)
					{
						try
						{
							// The MemoryStream is left open, as GDI+ needs it for the image's
							// lifetime. Bytes that cannot be decoded raise ArgumentException and
							// give the broken-image picture.
							image = Image.FromStream(new MemoryStream(data));
						}
						catch (ArgumentException)
						{
							image = (Image)Properties.Resources.ResourceLookup.GetObject("BrokenImage");
						}
					}
				}
				return image;
			}
		}
		/// <summary>
		/// Picks an icon index, then takes that image from the small or large list. Example: a
		/// standard icon of 52 exceeds 47 and becomes 20, while a missing custom icon with standard
		/// icon 3 yields 3. A negative final index returns null. An index past the end of the
		/// chosen list falls back to 20, so both lists must hold more than 20 images.
		/// </summary>
		public Image GetCardIcon(bool forSmallIcon)
		{
			int cardIconNumber = -1;
			DBWalletDotNet.Card card = new DBWalletDotNet.Card(Wallet, CardId);
			if (card.IconKind == Wallet.IconKindIndex)
			{
				// StandardIcon is nullable and its Value is read directly, so index-kind cards and
				// cards whose custom icon is missing need a standard icon set.
				cardIconNumber = (int)card.StandardIcon.Value;
				if (cardIconNumber > 47)
					cardIconNumber = 20;	// show the new as a card icon
			}
			else
			{
				// The custom lookup gives a negative index when the icon is not in the list, which
				// sends control to the standard icon.
				cardIconNumber = CardIcons.GetCustomIconIndex(card.CustomIcon);
				if (cardIconNumber < 0)
				{
					// if we can't find the custom icon, display the standard icon
					cardIconNumber = (int)card.StandardIcon.Value;
				}
			}

			if (cardIconNumber < 0)
				return null;

			Image cardIcon = null;
			if (cardIconNumber >= 0)
			{
				if (forSmallIcon)
				{
					if (cardIconNumber < CardIcons.SmallCardIconImageList.Images.Count)
						cardIcon = CardIcons.SmallCardIconImageList.Images[cardIconNumber];
				}
				else
				{
					if (cardIconNumber < CardIcons.LargeCardIconImageList.Images.Count)
						cardIcon = CardIcons.LargeCardIconImageList.Images[cardIconNumber];
				}
			}
			// Reached when the chosen index lies past the end of the selected list; index 20 is
			// then read without a bounds check.
			if (cardIcon == null)
			{
				cardIconNumber = 20;		// Show a card, not a question icon
				cardIcon = forSmallIcon ?
					CardIcons.SmallCardIconImageList.Images[cardIconNumber] :
					CardIcons.LargeCardIconImageList.Images[cardIconNumber];
			}
			return cardIcon;
		}

		/// <summary>
		/// Create a bottom color 
		/// </summary>
		/// <param name="topColor">Top color</param>
		/// <returns>Bottom color</returns>
		protected static Color GetBottomGradientColor(Color topColor)
		{

			// Derives the lower gradient color from the top color; alpha is ignored by the tests.
			// Pure white becomes 216,216,216, because 255 * 0.85 truncates to 216. Pure black
			// becomes 153,153,153, since 255 * 0.6 is 153. Other colors go through HSL, with
			// thresholds on a 0 to 240 scale.
			Color bottomColor = topColor;
			if (topColor.R == 255 && topColor.G == 255 && topColor.B == 255)
			{
				// white color
				int red = (int)(topColor.R * 0.85);
				int green = (int)(topColor.G * 0.85);
				int blue = (int)(topColor.B * 0.85);
				bottomColor = Color.FromArgb(red, green, blue);
			}
			else if (topColor.R == 0 && topColor.G == 0 && topColor.B == 0)
			{
				int red = (int)((255 - topColor.R) * 0.6);
				int green = (int)((255 - topColor.G) * 0.6);
				int blue = (int)((255 - topColor.B) * 0.6);
				bottomColor = Color.FromArgb(red, green, blue);
			}
			else
			{
				double h,s,v;
				GeneralUtilities.ColorToHsl(topColor,out h, out s, out v);
				// Saturation and lightness both above 220 of 240: lightness is scaled by 0.8, for
				// example 0.95 becomes 0.76.
				if ((s * 240 > 220) && (v *240 > 220))
				{	// too bright, make it darken
					v *= 0.8;
					bottomColor = GeneralUtilities.HslToColor(h, s, v);
				}
				else if ((v * 240 <= 60) || 
					(s * 240 > 220))
				{	// too dark, or too saturated, make it brighten
					// Moves each channel 60 percent of the way toward 255, so a channel of 100
					// becomes 155 * 0.6 + 100 = 193 and a channel of 0 becomes 153.
					int red = (int)((255 - topColor.R) * 0.6 + topColor.R);
					int green = (int)((255 - topColor.G) * 0.6 + topColor.G);
					int blue = (int)((255 - topColor.B) * 0.6 + topColor.B);
					bottomColor = Color.FromArgb(red, green, blue);
				}
				else if ((v * 240) > 120)
				{	// a brighten color, make it darken and saturated little bit
					// Lightness above 120 of 240 is cut to 60 percent, for example 0.7 becomes
					// 0.42.
					v *= 0.6;
					bottomColor = GeneralUtilities.HslToColor(h, s, v);
				}
				else
				{	// a darken color, bring it to middle and saturated. 
					// The remaining colors have lightness between 60 and 120 of 240 and gain 60
					// percent more, for example 0.4 becomes 0.64, staying at or below 0.8.
					v += v * 0.6;
					bottomColor = GeneralUtilities.HslToColor(h, s, v);
				}
			}
			return bottomColor;
		}

		#endregion

		/// <summary>
		/// Returns false when no wallet is set or its path is empty; otherwise the template helper
		/// checks the wallet path. A true result suppresses the notes menu and switches the card
		/// menu's copy entry name.
		/// </summary>
		protected bool isTemplateWallet()
		{
			if (wallet == null || string.IsNullOrEmpty (wallet.Path))
				return false;
			return DBWalletDotNet.Templates.IsTemplateWallet(wallet.Path); 
		}

		/// <summary>
		/// Pairs a credit card type name with the resource name of its logo image; both values are
		/// set in the constructor and exposed read-only.
		/// </summary>
		protected struct CreditCardLogo
		{
			private string creditCardType;
			private string resource;
			public CreditCardLogo(string cardType, string logo) 
			{
				creditCardType = cardType;
				resource = logo;
			}
			public string CreditCardType
			{
				get { return creditCardType; }
			}
			public string Resource
			{
				get { return resource; }
			}
		}

		/// <summary>
		/// Maps card type names to logo resource names; Optima reuses the American Express logo
		/// resource.
		/// </summary>
		protected static CreditCardLogo[] creditCardLogos = 
		{
			new CreditCardLogo("Visa", "VisaLogo"),
			new CreditCardLogo("MasterCard", "MasterCardLogo"),
			new CreditCardLogo("American Express", "AmericanExpressLogo"),
			new CreditCardLogo("Discover", "DiscoverLogo"),
			new CreditCardLogo("Diners Club", "DinersClubLogo"),
			new CreditCardLogo("Optima", "AmericanExpressLogo"),
			new CreditCardLogo("Maestro", "MaestroLogo")

		};

		// data used when displaying a card
		public static CardDisplayData[] displayData = 
		{
			// Credit Card
			new CardDisplayData(CardIconPosition.BottomRight, 
				CreditCard.FieldData, 
				Color.FromArgb(31, 73, 125), Color.White),
			// Bank Account
			new CardDisplayData(CardIconPosition.BottomRight,
				BankAccount.FieldData, 
				Color.FromArgb(151, 199, 247), Color.Black),
			// Freeform
			new CardDisplayData(CardIconPosition.BottomRight, 
				Freeform.FieldData, 
				Color.Blue, Color.Black),
			// Contact Card
			new CardDisplayData(CardIconPosition.TopRight, 
				Contact.FieldData,
				Color.FromArgb(195, 214, 155), Color.Black),
			// Password
			new CardDisplayData(CardIconPosition.BottomRight, 
				Password.FieldData,
				Color.FromArgb(0, 129, 129), Color.Black),
			// Passport
			new CardDisplayData(CardIconPosition.BottomRight, 
				Passport.FieldData, 
				Color.FromArgb(54, 96, 146), Color.White),
			// Car Information
			new CardDisplayData(CardIconPosition.TopRight, 
				CarInfo.FieldData, 
				Color.FromArgb(29, 174, 101), Color.Black),
			// Health Insurance
			new CardDisplayData(CardIconPosition.BottomRight, 
				Health.FieldData, 
				Color.FromArgb(124, 16, 16), Color.FromArgb(255, 255, 255)),
			// Social Security
			new CardDisplayData(CardIconPosition.BottomRight, 
				SocialSecurity.FieldData,
				Color.FromArgb(82, 168, 255), Color.Black),
			// Drivers License
			new CardDisplayData(CardIconPosition.BottomRight, 
				DriversLicense.FieldData,
				Color.FromArgb(151, 199, 247), Color.Black),
			// Library Card
			new CardDisplayData(CardIconPosition.BottomRight, 
				Library.FieldData,
				Color.FromArgb(247, 150, 70), Color.Black),
			// Membership Card
			new CardDisplayData(CardIconPosition.BottomRight, 
				MembershipInfo.FieldData,
				Color.FromArgb(255, 205, 55), Color.Black),
			// Calling Card
			new CardDisplayData(CardIconPosition.TopRight, 
				CallingCard.FieldData,
				Color.FromArgb(255, 205, 55), Color.Black),
			// Voter Card
			new CardDisplayData(CardIconPosition.BottomRight, 
				Voter.FieldData,
				Color.FromArgb(75, 172, 198), Color.Black),
			// Insurance Card
			new CardDisplayData(CardIconPosition.BottomRight, 
				Insurance.FieldData,
				Color.FromArgb(0, 172, 85), Color.Black),
			// Voicemail
			new CardDisplayData(CardIconPosition.BottomRight, 
				Voicemail.FieldData,
				Color.FromArgb(0, 112, 192), Color.Black),
			// Clothes
			new CardDisplayData(CardIconPosition.BottomRight, 
				Clothes.FieldData,
				Color.FromArgb(127, 127, 127), Color.Black),
			// General Purpose
			new CardDisplayData(CardIconPosition.BottomRight, 
				GeneralPurpose.FieldData,
				Color.FromArgb(216, 216, 216), Color.Black),
			// not used
			new CardDisplayData(CardIconPosition.None, null,
				Color.White, Color.Black),
			// Serial Number
			new CardDisplayData(CardIconPosition.BottomRight,
				SerialNumber.FieldData,
				Color.FromArgb(0, 150, 113), Color.Black),
			// not used
			new CardDisplayData(CardIconPosition.None, null,
				Color.White, Color.Black),
			// Combination Lock
			new CardDisplayData(CardIconPosition.BottomRight, 
				CombinationLock.FieldData,
				Color.FromArgb(173, 34, 34), Color.White),
			// Software Serial Number
			new CardDisplayData(CardIconPosition.BottomRight, 
				SoftwareSerialNumber.FieldData,
				Color.FromArgb(254, 202, 46), Color.Black),
			// Web Site
			new CardDisplayData(CardIconPosition.BottomRight, 
				Website.FieldData,
				Color.FromArgb(149, 184, 196), Color.Black),
			// Prescription
			new CardDisplayData(CardIconPosition.BottomRight, 
				Prescription.FieldData,
				Color.FromArgb(227, 108, 9), Color.Black),
			// Identification
			new CardDisplayData(CardIconPosition.BottomRight, 
				Identification.FieldData,
				Color.FromArgb(49, 133, 155), Color.Black),
			// Emergency
			new CardDisplayData(CardIconPosition.BottomRight, 
				Emergency.FieldData,
				Color.FromArgb(177, 0, 0), Color.White),
			// Lens Prescriptions
			new CardDisplayData(CardIconPosition.BottomRight, 
				LensPrescription.FieldData,
				Color.FromArgb(147, 137, 83), Color.Black),
			// Contact Lens Prescription
			new CardDisplayData(CardIconPosition.BottomRight, 
				ContactLensPrescription.FieldData,
				Color.FromArgb(147, 137, 83), Color.Black),
			// Cellphone
			new CardDisplayData(CardIconPosition.BottomRight, 
				Cellular.FieldData,
				Color.FromArgb(0, 176, 235), Color.FromArgb(0, 0, 168)),
			// Email
			new CardDisplayData(CardIconPosition.TopRight, 
				Email.FieldData,
				Color.FromArgb(0, 146, 0), Color.White),
			// Internet Service Provider
			new CardDisplayData(CardIconPosition.BottomRight, 
				InternetServiceProvider.FieldData,
				Color.FromArgb(255, 205, 55), Color.Black)

		};


		#region Fields for Builtin Cards

		/// <summary>
		/// Fields for Standard Cards
		/// definitions are in increasing order by Standard Card ID
		/// </summary>

		public static class CreditCard
		{
			/// <summary>
			/// Each entry starts with one of this card kind's field ids, followed by its layout
			/// settings. The ids are listed out of numeric order, for example 32796 before 32794.
			/// </summary>
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32791, 1, true, FieldAlignment.Left, false, false, string.Empty),	//card number
				 new FieldDisplayData(32790, 1, true, FieldAlignment.Right, false, true, string.Empty),	//name on Card
				 new FieldDisplayData(32792, 2, false, FieldAlignment.Center, false, true, string.Empty),	//Issuing Bank
				 new FieldDisplayData(32793, 1, false, FieldAlignment.Left, true, false, Properties.Resources.FieldDisplayLabelExpires),	// expires
				 new FieldDisplayData(32796, 1, false, FieldAlignment.Right, true, true, string.Empty),	//pin
				 new FieldDisplayData(32794, 1, false, FieldAlignment.Left, false, true, string.Empty),	//email
				 new FieldDisplayData(32795, 0, false, FieldAlignment.Left, true, true, Properties.Resources.FieldDisplayLabelLost),	//lost or stolen phone number
			};
		}

		/// <summary>
		/// Bank account layout with six entries; 32794 and 32791 come between 32790 and 32792 in
		/// the list.
		/// </summary>
		public static class BankAccount
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, false, FieldAlignment.Center, false, true, string.Empty),	// bank name
				 new FieldDisplayData(32794, 0, false, FieldAlignment.Left, false, false, string.Empty),	// routing no or IFSC code
				 new FieldDisplayData(32791, 0, false, FieldAlignment.Right, false, true, string.Empty),	//Bank customer ID
				 new FieldDisplayData(32792, 1, false, FieldAlignment.Center, false, true, string.Empty),	//Bank account number
				 new FieldDisplayData(32795, 1, false, FieldAlignment.Left, true, true, string.Empty),	// Swift Code
				 new FieldDisplayData(32793, 0, true, FieldAlignment.Left, false, true, string.Empty),	// IBAN	
			};
		}

		/// <summary>
		/// Freeform cards have a single entry, for field 32790.
		/// </summary>
		public static class Freeform
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 0, true, FieldAlignment.Left, false, true, string.Empty) //notes
			};
		}

		/// <summary>
		/// Contact layout lists 32793 last, after 32796.
		/// </summary>
		public static class Contact
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, false, FieldAlignment.Left, false, true, string.Empty),	//company
				 new FieldDisplayData(32791, 0, false, FieldAlignment.Left, false, true, string.Empty),	//Contact name
				 new FieldDisplayData(32792, 0, false, FieldAlignment.Left, true, true, string.Empty),	//Emergency Phone
				 new FieldDisplayData(32794, 0, false, FieldAlignment.Left, true, true, string.Empty),	//Fax
				 new FieldDisplayData(32795, 0, false, FieldAlignment.Left, true, true, string.Empty),	//phone
				 new FieldDisplayData(32796, 0, false, FieldAlignment.Left, true, true, string.Empty),	//Cell phone
				 new FieldDisplayData(32793, 0, true, FieldAlignment.Left, false, true, string.Empty)	//notes
			};
		}

		/// <summary>
		/// Five entries, one for each id from 32790 to 32794 in sequence.
		/// </summary>
		public static class Password
		{
			public static FieldDisplayData[] FieldData = 
			{
					new FieldDisplayData(32790, 1, true, FieldAlignment.Justify, true, true, string.Empty),	//Username
					new FieldDisplayData(32791, 1, false, FieldAlignment.Justify, true, true, string.Empty),	//password
					new FieldDisplayData(32792, 1, false, FieldAlignment.Justify, true, true, string.Empty),	//access code
					new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty),	//Url
					new FieldDisplayData(32794, 0, true, FieldAlignment.Left, false, true, string.Empty)	//notes
			};
		}

		/// <summary>
		/// Passport layout with twelve entries; 32797 is listed before 32794 and 32796, and several
		/// entries carry label text from resources.
		/// </summary>
		public static class Passport
		{
			public static FieldDisplayData[] FieldData = 			
			{
					new FieldDisplayData(32790, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty),	//Passport No
					new FieldDisplayData(32791, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty),	//Type/Country
					new FieldDisplayData(32792, 1, false, FieldAlignment.CenterLabelOverCenterValue, true, true, string.Empty),	//Authority
					new FieldDisplayData(32793, 1, false, FieldAlignment.Left, true, false, string.Empty),	//Surname
					new FieldDisplayData(32797, 0, false, FieldAlignment.Right, true, true, string.Empty),	//Male/Female Sex
					new FieldDisplayData(32794, 1, false, FieldAlignment.Left, true, true, Properties.Resources.FieldDisplayLabelGivenNames),	//Given Names
					new FieldDisplayData(32796, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelBirthDate),	//Date of Birth
					new FieldDisplayData(32798, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelBirthPlace),	//Place of Birth
					new FieldDisplayData(32795, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, string.Empty),	//Date/Place of Issue
					new FieldDisplayData(32799, 0, false, FieldAlignment.Left, true, false, Properties.Resources.FieldDisplayLabelIssued),	// Issued
					new FieldDisplayData(32800, 0, false, FieldAlignment.Right, true, true, Properties.Resources.FieldDisplayLabelExpires),	//Expiry Date
					new FieldDisplayData(32801, 0, false, FieldAlignment.Center, true, true, string.Empty)	//notes
			};
		}

		/// <summary>
		/// Eleven entries for car information; from 32793 on, all but one share the
		/// LeftLabelOverIndentValue alignment.
		/// </summary>
		public static class CarInfo
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, false, FieldAlignment.Left, false, false, string.Empty),	//license
				 new FieldDisplayData(32791, 1, false, FieldAlignment.Left, false, false, string.Empty),	//VIN
				 new FieldDisplayData(32792, 1, false, FieldAlignment.Left, false, true, string.Empty),		//Car Owner
				 new FieldDisplayData(32793, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty),	// Issued on
				 new FieldDisplayData(32795, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty),	// Expires On
				 new FieldDisplayData(32794, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty),	//Make
				 new FieldDisplayData(32796, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty),	//Model
				 new FieldDisplayData(32797, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty) ,	//License Plate
				 new FieldDisplayData(32798, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty),	//Insurer
				 new FieldDisplayData(32799, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty),	//Insurer Telephone
				 new FieldDisplayData(32800, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty)	//Policy Number
			};
		}

		/// <summary>
		/// Health layout lists 32799 first and places 32790 near the end.
		/// </summary>
		public static class Health
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32799, 1, true, FieldAlignment.Center, false, true, string.Empty),	//member name
				 new FieldDisplayData(32791, 1, false, FieldAlignment.Justify, true, true, string.Empty),	//Insurer
				 new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, false, string.Empty),	//Insurer Telephone
				 new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Emergency Phone
				 new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Email
				 new FieldDisplayData(32790, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Hospital Phone
				 new FieldDisplayData(32795, 0, true, FieldAlignment.Left, false, true, string.Empty) // notes	
			};
		}

		/// <summary>
		/// Three entries, with 32792 listed ahead of 32790 and 32791.
		/// </summary>
		public static class SocialSecurity
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32792, 1, true, FieldAlignment.Center, false, true, string.Empty), // SSN
				new FieldDisplayData(32790, 2, false, FieldAlignment.Center, false, true, string.Empty), // Name
				new FieldDisplayData(32791, 1, false, FieldAlignment.Center, false, true, string.Empty), //Date of Issue
			};
		}

		/// <summary>
		/// Five entries, one for each id from 32790 to 32794; the first takes its label from the
		/// license number resource.
		/// </summary>
		public static class DriversLicense
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 2, false, FieldAlignment.CenterLabelOverCenterValue, true, true, Properties.Resources.FieldDisplayLabelLicenseNumber), //License Number
				new FieldDisplayData(32791, 1, false, FieldAlignment.Left, true, true, string.Empty), //State
				new FieldDisplayData(32792, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty), // SSN
				new FieldDisplayData(32793, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, string.Empty), // Issued
				new FieldDisplayData(32794, 0, true, FieldAlignment.Left, false, true, string.Empty), // expires
			};
		}

		/// <summary>
		/// Library layout skips 32793 and lists 32792 last.
		/// </summary>
		public static class Library
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, true, FieldAlignment.Center, false, true, string.Empty), // reader number
				new FieldDisplayData(32791, 2, true, FieldAlignment.Center, false, true, string.Empty), // Library
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), //Email
				new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), //TelInfo
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // name
				new FieldDisplayData(32792, 0, true, FieldAlignment.Left, false, true, string.Empty) // notes	
		};
		}

		/// <summary>
		/// Membership layout lists 32794 before 32793, and two entries take labels from resources.
		/// </summary>
		public static class MembershipInfo
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, true, FieldAlignment.Center, false, true, string.Empty), // Card no
				new FieldDisplayData(32791, 1, false, FieldAlignment.Left, true, true, string.Empty), // organization name, 
				new FieldDisplayData(32792, 0, false, FieldAlignment.Left, true, true, Properties.Resources.FieldDisplayLabelTelephone), //Tel
				new FieldDisplayData(32794, 0, false, FieldAlignment.Left, true, true, Properties.Resources.FieldDisplayLabelExpiresOn), //Expires On
				new FieldDisplayData(32793, 0, true, FieldAlignment.Left, false, true, string.Empty) // notes
			};
		}

		/// <summary>
		/// Calling card layout ends with 32795 and then 32793.
		/// </summary>
		public static class CallingCard
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, false, FieldAlignment.Center, false, true, string.Empty), // card number
				new FieldDisplayData(32791, 1, false, FieldAlignment.CenterLabelOverCenterValue, true, true, string.Empty), //PIN
				new FieldDisplayData(32792, 1, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), // local alcall access number	
				new FieldDisplayData(32794, 1, false, FieldAlignment.Right, true, true, string.Empty), //Help Number
				new FieldDisplayData(32795, 0, true, FieldAlignment.Left, false, true, string.Empty), // vendor name
				new FieldDisplayData(32793, 0, false, FieldAlignment.Center, true, true, Properties.Resources.FieldDisplayLabelLost) // lost or stolen
			};
		}

		/// <summary>
		/// Nine entries, from 32790 to 32798, with 32795 placed before 32794.
		/// </summary>
		public static class Voter
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, true, FieldAlignment.Left, false, true, string.Empty), // Registration No
				 new FieldDisplayData(32791, 0, false, FieldAlignment.Left, true, true, string.Empty), // member of
				 new FieldDisplayData(32792, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty), //polling place
				 new FieldDisplayData(32793, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty), // District
				 new FieldDisplayData(32795, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, string.Empty), //Ballot type
				 new FieldDisplayData(32794, 0, false, FieldAlignment.Left, true, true, string.Empty), // precinct
				 new FieldDisplayData(32796, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty), //precinct split
				 new FieldDisplayData(32797, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, string.Empty), //precenct part
				 new FieldDisplayData(32798, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, Properties.Resources.FieldDisplayLabelStateRepresentative) // state represenatative
			};
		}


		/// <summary>
		/// Insurance layout places 32794 before 32793; three entries take their labels from
		/// resources.
		/// </summary>
		public static class Insurance
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, true, FieldAlignment.Center, false, true, string.Empty), // policy number
				 new FieldDisplayData(32791, 1, false, FieldAlignment.Justify, true, true, string.Empty), // agency
				 new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelInsuranceType), // insurance type
				 new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelExpiresOn), // expires on
				 new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelTelephoneNumber), //phone number
				 new FieldDisplayData(32795, 0, true, FieldAlignment.Left, false, true, string.Empty) // notes
			};
		}

		/// <summary>
		/// Twelve entries, from 32790 to 32801 in sequence.
		/// </summary>
		public static class Voicemail
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelVoiceMailAccessNumber), //voice mail access number
				 new FieldDisplayData(32791, 1, false, FieldAlignment.CenterLabelOverCenterValue, true, true, string.Empty), //Vendor
				 new FieldDisplayData(32792, 1, false, FieldAlignment.Justify, true, false, string.Empty), //your Phone number
				 new FieldDisplayData(32793, 1, false, FieldAlignment.Justify, true, false, string.Empty), // personal voicemail pin
				 new FieldDisplayData(32794, 1, false, FieldAlignment.Justify, true, true, string.Empty), // vendor
				 new FieldDisplayData(32795, 1, false, FieldAlignment.Justify, true, false, string.Empty), // v-mail service phone number
				 new FieldDisplayData(32796, 1, false, FieldAlignment.Justify, true, false, string.Empty), // v-mail service password
				 new FieldDisplayData(32797, 1, false, FieldAlignment.Justify, true, true, string.Empty), // v-mail pin change number
				 new FieldDisplayData(32798, 1, false, FieldAlignment.Justify, true, false, string.Empty), // v-mail access email
				 new FieldDisplayData(32799, 1, false, FieldAlignment.Justify, true, false, string.Empty), // v-mail access pin
				 new FieldDisplayData(32800, 1, false, FieldAlignment.Justify, true, true, string.Empty), // v-mail access url
				 new FieldDisplayData(32801, 0, true, FieldAlignment.Left, false, true, string.Empty) // notes	
			};
		}

		/// <summary>
		/// Eleven entries, from 32790 to 32800 in sequence.
		/// </summary>
		public static class Clothes
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, true, FieldAlignment.Center, false, true, string.Empty), //vendor
				 new FieldDisplayData(32791, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), // purchase
				 new FieldDisplayData(32792, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), //fabric
				 new FieldDisplayData(32793, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty), // color
				 new FieldDisplayData(32794, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), //Waist
				 new FieldDisplayData(32795, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), // inseam
				 new FieldDisplayData(32796, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty), // Shoe
				 new FieldDisplayData(32797, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), //Hem
				 new FieldDisplayData(32798, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, false, string.Empty), //Button
				 new FieldDisplayData(32799, 0, false, FieldAlignment.LeftLabelOverIndentValue, true, true, string.Empty), //Sleeve
				 new FieldDisplayData(32800, 0, true, FieldAlignment.Left, false, true, string.Empty) // Notes
			};
		}

		/// <summary>
		/// Seven entries, from 32790 to 32796 in sequence.
		/// </summary>
		public static class GeneralPurpose
		{
			public static FieldDisplayData[] FieldData = 
			{
				 new FieldDisplayData(32790, 1, false, FieldAlignment.Center, false, true, string.Empty), // Card No
				 new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Account no
				 new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // membership number
				 new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // member id
				 new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // SSN
				 new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), // confrmation number 
				 new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty) // order number
			};
		}

		/// <summary>
		/// Serial number layout orders its ids 32790, 32793, 32791, 32792, 32796, 32794 and 32795.
		/// </summary>
		public static class SerialNumber
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, false, FieldAlignment.Center, false, true, string.Empty), // serial number
				new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // make
				new FieldDisplayData(32791, 0, true, FieldAlignment.Justify, true, true, string.Empty), // model
				new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // email
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // order
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // phone
				new FieldDisplayData(32795, 0, true, FieldAlignment.Left, false, true, string.Empty)  // notes
			};
		}

		/// <summary>
		/// Four entries; 32793 does not appear.
		/// </summary>
		public static class CombinationLock
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, false, FieldAlignment.Justify, true, true, string.Empty), // combination
				new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // reset code
				new FieldDisplayData(32792, 1, false, FieldAlignment.Left, true, true, string.Empty), // vendor
				new FieldDisplayData(32794, 0, true, FieldAlignment.Left, false, true, string.Empty)  // notes

			};
		}

		/// <summary>
		/// Ten entries; 32805 and 32804 sit between 32795 and 32796.
		/// </summary>
		public static class SoftwareSerialNumber
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, true, FieldAlignment.Center, false, true, string.Empty), // serial number
				new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Software Title
				new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // purchase date
				new FieldDisplayData(32794, 0, false, FieldAlignment.Left, false, false, string.Empty), // Electronic or Media format
				new FieldDisplayData(32795, 0, true, FieldAlignment.Left, false, true, string.Empty), // registration key
				new FieldDisplayData(32805, 0, false, FieldAlignment.Justify, true, true, string.Empty), //email
				new FieldDisplayData(32804, 0, true, FieldAlignment.Justify, true, true, string.Empty), //Support URL
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Customer Notes
				new FieldDisplayData(32797, 0, false, FieldAlignment.Justify, true, true, string.Empty), // order number
				new FieldDisplayData(32798, 0, true, FieldAlignment.Left, true, true, Properties.Resources.FieldDisplayLabelSupport)  // notes


			};
		}
		/// <summary>
		/// Five entries, from 32790 to 32794 in sequence.
		/// </summary>
		public static class Website
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, true, FieldAlignment.Justify, true, true, string.Empty), // userid
				new FieldDisplayData(32791, 1, false, FieldAlignment.Justify, true, true, string.Empty), // web address
				new FieldDisplayData(32792, 1, false, FieldAlignment.Justify, true, true, string.Empty), //Password
				new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Access Code
				new FieldDisplayData(32794, 0, true, FieldAlignment.Left, false, true, string.Empty)  // notes
			};
		}

		/// <summary>
		/// Prescription layout lists 32791 fourth, after 32793.
		/// </summary>
		public static class Prescription
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 0, false, FieldAlignment.Justify, true, true, string.Empty), //Drug Name
				new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Prescription Number
				new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Refills
				new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Ordering Dr
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelDate), //date
				new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), // PIN/Account No
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // CCV security number
				new FieldDisplayData(32797, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelPhoneNo) // Phone number
			};
		}

		/// <summary>
		/// Four entries ordered 32792, 32793, 32790, 32791.
		/// </summary>
		public static class Identification
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32792, 1, false, FieldAlignment.Center, false, true, string.Empty), //Account Name
				new FieldDisplayData(32793, 1, false, FieldAlignment.Center, false, true, string.Empty), // medical diagnosis
				new FieldDisplayData(32790, 1, false, FieldAlignment.Center, false, true, string.Empty), // blood type
				new FieldDisplayData(32791, 1, false, FieldAlignment.Center, false, true, string.Empty) // name

			};
		}

		/// <summary>
		/// Nine entries, from 32790 to 32798 in sequence.
		/// </summary>
		public static class Emergency
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 0, false, FieldAlignment.Center, false, true, string.Empty), //Full Name
				new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Reference Name
				new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Reference E-Mail
				new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Primary Phone No
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Mobile Phone No
				new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Friends/Relatives
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Emergency Name
				new FieldDisplayData(32797, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Emergency Phone No
				new FieldDisplayData(32798, 0, false, FieldAlignment.Justify, true, true, string.Empty)  // notes

			};
		}

		/// <summary>
		/// Ten entries, from 32790 to 32799, including 32796.
		/// </summary>
		public static class LensPrescription
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelRightPower), //Right power
				new FieldDisplayData(32791, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelBaseCurve), //Right base curve
				new FieldDisplayData(32792, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, Properties.Resources.FieldDisplayLabelDiameter), //Right diameter
				new FieldDisplayData(32793, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelLeftPower), //Left power
				new FieldDisplayData(32794, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelBaseCurve), //Left base curve
				new FieldDisplayData(32795, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, Properties.Resources.FieldDisplayLabelDiameter), //Left diameter
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Refering dr
				new FieldDisplayData(32797, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Expires
				new FieldDisplayData(32798, 0, false, FieldAlignment.Justify, true, true, string.Empty),
				new FieldDisplayData(32799, 0, true, FieldAlignment.Left, false, true, string.Empty) // Note
				};
		}
		/// <summary>
		/// Same entries as LensPrescription except that 32796 is absent.
		/// </summary>
		public static class ContactLensPrescription
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelRightPower), //Right power
				new FieldDisplayData(32791, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelBaseCurve), //Right base curve
				new FieldDisplayData(32792, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, Properties.Resources.FieldDisplayLabelDiameter), //Right diameter
				new FieldDisplayData(32793, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelLeftPower), //Left power
				new FieldDisplayData(32794, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, false, Properties.Resources.FieldDisplayLabelBaseCurve), //Left base curve
				new FieldDisplayData(32795, 0, false, FieldAlignment.CenterLabelOverCenterValue, true, true, Properties.Resources.FieldDisplayLabelDiameter), //Left diameter
				new FieldDisplayData(32797, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Expires
				new FieldDisplayData(32798, 0, false, FieldAlignment.Justify, true, true, string.Empty),
				new FieldDisplayData(32799, 0, true, FieldAlignment.Left, false, true, string.Empty) // Note
			};
		}

		/// <summary>
		/// Cellular layout jumps from 32791 to 32798, then 32794 to 32796, and ends with 32802.
		/// </summary>
		public static class Cellular
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, false, FieldAlignment.Left, false, false, string.Empty), // phone
				new FieldDisplayData(32791, 1, false, FieldAlignment.Left, false, true, string.Empty), // phone PUK
				new FieldDisplayData(32798, 1, false, FieldAlignment.Center, false, true, string.Empty), // Customer support
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // Sim card number
				new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), // activation date
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, string.Empty), // expiration date
				new FieldDisplayData(32802, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelHelpPhoneNumber) //Tech Support No
			};
		}
		/// <summary>
		/// Email layout lists 32797 first, ahead of 32790.
		/// </summary>
		public static class Email
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32797, 1, true, FieldAlignment.Justify, true, true, string.Empty), // userid
				new FieldDisplayData(32790, 1, true, FieldAlignment.Center, false, true, string.Empty), // user name
				new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // pop3
				new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // pop3 port
				new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // pop3 password
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // smtp
				new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), // smtp port
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelSupportPhone) // SMTP password
			};
		}
		/// <summary>
		/// Internet service provider layout lists 32793 second, before 32791 and 32792.
		/// </summary>
		public static class InternetServiceProvider
		{
			public static FieldDisplayData[] FieldData = 
			{
				new FieldDisplayData(32790, 1, false, FieldAlignment.Center, false, true, string.Empty), // vendor
				new FieldDisplayData(32793, 0, false, FieldAlignment.Justify, true, true, string.Empty), // lost/stolen phone
				new FieldDisplayData(32791, 0, false, FieldAlignment.Justify, true, true, string.Empty), // username
				new FieldDisplayData(32792, 0, false, FieldAlignment.Justify, true, true, string.Empty), // package
				new FieldDisplayData(32794, 0, false, FieldAlignment.Justify, true, true, string.Empty), // phone (which)
				new FieldDisplayData(32795, 0, false, FieldAlignment.Justify, true, true, string.Empty), // pppoe password
				new FieldDisplayData(32796, 0, false, FieldAlignment.Justify, true, true, Properties.Resources.FieldDisplayLabelHostName), // host name
				new FieldDisplayData(32797, 0, false, FieldAlignment.Justify, true, true, string.Empty) // web site

			};
		}
		#endregion

		/// <summary>
		/// The signature stored in the OnSetCardPanelTitle field: a sender object plus a
		/// SetCardPanelTitleEventArgs.
		/// </summary>
		public delegate void SetCardPanelTitleEventHandler(object sender, SetCardPanelTitleEventArgs setCardPanelTitleEventArgs);

	}
}
