/*
 * Runs a dialog that builds a random password, with an optional memory aid, from options the user
 * picks, and hands the result back to the caller. Load fills the controls from saved settings, or
 * locks them to a fixed set when the form is opened for editing. Generate checks the options,
 * calls PasswordGenerator and shows the result. Showing or hiding the memory aid panel and
 * expanding the options panel each resize the form, using positions captured once at load. On
 * close the options are written back to settings only if "save as default" is ticked, and the
 * caller then reads the password, memory aid and copy flag.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using PasswordGeneratorDotNet;
using InstalledFonts = App.Licensing.Program.FontService.InstalledFonts;

namespace eWallet
{
    public class GeneratePasswordForm : DevComponents.DotNetBar.Office2007Form
    {
        private const int kPixelsToScrollAdvancedOptions = 1;
        /// <summary>
        /// Upper bound for any password length; the designer also uses it as the length input's
        /// MaxValue, and GeneratePassword checks against it again.
        /// </summary>
        private const int kMaximumPasswordLength = 100;

        /// <summary>
        /// Set from the constructor argument; when true, Load locks the character options instead
        /// of loading them from settings.
        /// </summary>
        private bool _editingPassword;
        /// <summary>
        /// Stays false until Load has finished, so ShowHideMemoryAidVisibility ignores the
        /// SelectedIndexChanged events raised while Load is still filling the controls.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Design-time Y positions and full panel height, captured in Load while the memory aid
        /// panel is still in its design layout; ShowHideMemoryAidVisibility and the expand handler
        /// compute every shift from them.
        /// </summary>
        private int _advancedOptionsLineLocation;
        private int _advancedOptionsPanelHeight;
        private int _advancedOptionsExpandablePanelLocation;

        /// <summary>
        /// Fonts this form creates and owns; each stays null when the installed family lacks the
        /// style, and Dispose releases them.
        /// </summary>
        private Font _generatedPasswordFont;
        private Font _memoryAidExclusionsFonts;

        /// <summary>
        /// Static, so the warm-up in PreheatPasswordGenerator is shared by every instance of this
        /// form rather than repeated per dialog.
        /// </summary>
        private static bool _passwordGeneratorPreheated;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX generatedPasswordLabel;
        private DevComponents.DotNetBar.ButtonX generatePasswordButton;
        private DevComponents.DotNetBar.ButtonX insertPasswordButton;
        private DevComponents.DotNetBar.ExpandablePanel advancedOptionsExpandablePanel;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.Editors.IntegerInput passwordLengthInput;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.Line advancedOptionsLine;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.Controls.TextBoxX punctuationTextbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX punctuationCheckbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX numbersCheckbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX uppercaseCheckbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX lowercaseCheckbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX saveAsDefaultCheckbox;
        private DevComponents.DotNetBar.PanelEx memoryAidPanel;
        private DevComponents.DotNetBar.Controls.CheckBoxX copyMemoryAidCheckbox;
        private DevComponents.DotNetBar.LabelX generatedMemoryAidLabel;
        private DevComponents.DotNetBar.LabelX memoryAidLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX exclusionsTextbox;
        private DevComponents.DotNetBar.Controls.CheckBoxX exclusionsCheckbox;
        private DevComponents.DotNetBar.Controls.ComboBoxEx memoryAidComboBox;
        private DevComponents.Editors.ComboItem noMemoryAidItem;
        private DevComponents.Editors.ComboItem mnemonicMemoryAidItem;
        private DevComponents.Editors.ComboItem pronounceableMemoryAidItem;
        private DevComponents.Editors.ComboItem dictionaryMemoryAidItem;
        private DevComponents.Editors.ComboItem dictionaryWarpedMemoryAidItem;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.ButtonX helpButton;
        private DevComponents.DotNetBar.ButtonX resetButton;

        /// <summary>
        /// Only the first family of InstalledFonts is used, and each font is created only if that
        /// family has the needed style; otherwise the designer's font stays in place. Load applies
        /// these fonts.
        /// </summary>
        public GeneratePasswordForm(bool constrainOptions)
        {
            InitializeComponent();

            if (InstalledFonts.Families.Length > 0)
            {
                if (InstalledFonts.Families[0].IsStyleAvailable(FontStyle.Bold))
                {
                    _generatedPasswordFont = new Font(InstalledFonts.Families[0], 12, FontStyle.Bold);    
                }

                if (InstalledFonts.Families[0].IsStyleAvailable(FontStyle.Regular))
                {
                    _memoryAidExclusionsFonts = new Font(InstalledFonts.Families[0], 9.75F, FontStyle.Regular);                    
                }                
            }

            // The flag only takes effect in Load, after the designer values and settings are in
            // place.
            _editingPassword = constrainOptions;               
        }
        			
        #region Public Methods

        /// <summary>
        /// Text of the password label; empty until a generation succeeds, and cleared at the start
        /// of every attempt.
        /// </summary>
        public string GeneratedPassword
        {
            get { return generatedPasswordLabel.Text; }
        }

        /// <summary>
        /// Empty when no memory aid is selected, and cleared whenever the memory aid panel is shown
        /// or hidden.
        /// </summary>
        public string GeneratedMemoryAid
        {
            get { return generatedMemoryAidLabel.Text; }
        }

        public bool CopyMemoryAidToNotes
        {
            get { return copyMemoryAidCheckbox.Checked; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Ordering matters here: layout positions are read before anything can move the controls,
        /// the memory aid selection is set before the state helpers run, and _isLoaded is set just
        /// before the final ShowHideMemoryAidVisibility call so that call is the only one that
        /// resizes the form during load.
        /// </summary>
        private void GeneratePasswordForm_Load(object sender, EventArgs e)
        {
            // set the fonts --don't want to have a mixed panel and a mixed dialog box
            if (_generatedPasswordFont != null)
            {
                generatedPasswordLabel.Font = _generatedPasswordFont;    
            }

            if (_memoryAidExclusionsFonts != null)
            {
                exclusionsTextbox.Font = _memoryAidExclusionsFonts;    
            }

            // Captured before the panel is collapsed below, so _advancedOptionsPanelHeight holds
            // the full expanded height.
            _advancedOptionsLineLocation = advancedOptionsLine.Location.Y;
            _advancedOptionsPanelHeight = advancedOptionsExpandablePanel.Height;
            _advancedOptionsExpandablePanelLocation = advancedOptionsExpandablePanel.Location.Y;

            // Length is restored in both modes; only the character and memory aid options differ.
            passwordLengthInput.Value = Properties.Settings.Default.PassBuilderLength;
            
            if(_editingPassword)
            {
                ConfigureEditingPasswordJustInCase();
            }
            else
            {
                lowercaseCheckbox.Checked = Properties.Settings.Default.PassBuilderAllowLowercase;
                uppercaseCheckbox.Checked = Properties.Settings.Default.PassBuilderAllowUppercase;
                numbersCheckbox.Checked = Properties.Settings.Default.PassBuilderAllowNumbers;
                punctuationCheckbox.Checked = Properties.Settings.Default.PassBuilderAllowPunctuation;

                punctuationTextbox.Text = Properties.Settings.Default.PassBuilderPunctuation;
                punctuationTextbox.Enabled = punctuationCheckbox.Checked;

                exclusionsCheckbox.Checked = Properties.Settings.Default.PassBuilderAllowExclusions;
                exclusionsTextbox.Text = Properties.Settings.Default.PassBuilderExclusions;

                MemoryAid ma = Properties.Settings.Default.PassBuilderMemoryAid;
                // Casting the setting to an index assumes the combo items are in the same order as
                // MemoryAid's numeric values.
                memoryAidComboBox.SelectedIndex = (int)ma;
                // A stored Dictionary value with the warped flag set is shown as the warped
                // choice. SaveSettings instead stores the selected index directly and clears the
                // flag.
                if(ma == MemoryAid.Dictionary && Properties.Settings.Default.PassBuilderWarped)
                {
                    memoryAidComboBox.SelectedIndex = (int)MemoryAid.DictionaryWarped;
                }

                copyMemoryAidCheckbox.Checked = Properties.Settings.Default.PassBuilderCopyMemoryAid;

                // Called explicitly because SelectedIndexChanged does not fire when the stored
                // index equals the current one, so its handler may never have run.
                SetExclusionsState();
                SetPunctuationState();                
            }           
   
            //Need to make we err on the side of collapsed
            advancedOptionsExpandablePanel.Expanded = false;
            // Insert stays disabled until OnGeneratePassword succeeds, so the caller never gets OK
            // with an empty password through this button.
            insertPasswordButton.Enabled = false;           
            _isLoaded = true;
            // Now that _isLoaded is true, this call moves the controls and resizes the form to
            // match the final selection.
            ShowHideMemoryAidVisibility(memoryAidComboBox.SelectedIndex != (int)MemoryAid.None);   
        }

        private void GeneratePasswordForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // SaveSettings checks the same box again, so this guard only skips the call.
            if(saveAsDefaultCheckbox.Checked)
            {
                SaveSettings();
            }           
        }

        private void OnGeneratePassword(object sender, EventArgs e)
        {
            // Both labels are cleared first, so a failed validation leaves no stale result on
            // screen.
            generatedPasswordLabel.Text = string.Empty;
            generatedMemoryAidLabel.Text = string.Empty;

            if(!GeneratePassword())
            {
                return;
            }

            insertPasswordButton.Enabled = true;
        }

        /// <summary>
        /// Wired to the insert button. Setting DialogResult closes the modal dialog, and the caller
        /// then reads GeneratedPassword, GeneratedMemoryAid and CopyMemoryAidToNotes.
        /// </summary>
        private void buttonX2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            // Opens the HTML help page through the shell, so it is shown by whatever program
            // handles .html files.
            System.Diagnostics.Process.Start(Path.Combine(NAIboCWO2UxrObq9ugb.Utilities.GetHelpFolderPath(), @"ewallet_passbuilder.html"));
        }

        /// <summary>
        /// Defaults come from each setting's DefaultValue string and are parsed here, so a missing
        /// or malformed default makes int.Parse or bool.Parse throw. Setting the selection and
        /// check states fires their handlers, which update which controls are enabled. SaveSettings
        /// writes nothing unless "save as default" is ticked.
        /// </summary>
        private void resetButton_Click(object sender, EventArgs e)
        {
            passwordLengthInput.Value = int.Parse(Properties.Settings.Default.Properties["PassBuilderLength"].DefaultValue as string);
            memoryAidComboBox.SelectedIndex = (int) MemoryAid.None;
            lowercaseCheckbox.Checked = bool.Parse(Properties.Settings.Default.Properties["PassBuilderAllowLowercase"].DefaultValue as string);
            uppercaseCheckbox.Checked = bool.Parse(Properties.Settings.Default.Properties["PassBuilderAllowUppercase"].DefaultValue as string);
            numbersCheckbox.Checked = bool.Parse(Properties.Settings.Default.Properties["PassBuilderAllowNumbers"].DefaultValue as string);
            punctuationCheckbox.Checked = bool.Parse(Properties.Settings.Default.Properties["PassBuilderAllowPunctuation"].DefaultValue as string);
            exclusionsCheckbox.Checked = bool.Parse(Properties.Settings.Default.Properties["PassBuilderAllowExclusions"].DefaultValue as string);
            copyMemoryAidCheckbox.Checked = bool.Parse(Properties.Settings.Default.Properties["PassBuilderCopyMemoryAid"].DefaultValue as string);       
            punctuationTextbox.Text = Properties.Settings.Default.Properties["PassBuilderPunctuation"].DefaultValue as string;
            exclusionsTextbox.Text = Properties.Settings.Default.Properties["PassBuilderExclusions"].DefaultValue as string;

            SaveSettings();           
        }

        /// <summary>
        /// The form grows or shrinks by the panel's body height, which is the full height minus the
        /// title that stays visible. With TitleHeight 34 and a captured height of 200, expanding
        /// adds 166 pixels and collapsing removes them.
        /// </summary>
        private void advancedOptionsExpandablePanel_ExpandedChanging(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            if(e.NewExpandedValue)
            {
                Height = Height + _advancedOptionsPanelHeight - advancedOptionsExpandablePanel.TitleHeight;
                advancedOptionsExpandablePanel.TitleText = string.Format(Properties.Resources.ShowHidePasswordOptions, Properties.Resources.Hide.ToLower());
            }
            else
            {
                Height = Height - _advancedOptionsPanelHeight + advancedOptionsExpandablePanel.TitleHeight;
                advancedOptionsExpandablePanel.TitleText = string.Format(Properties.Resources.ShowHidePasswordOptions, Properties.Resources.Show.ToLower());
            }
            // Forces a fully transparent background so the form's background image shows through
            // the panel.
            advancedOptionsExpandablePanel.BackColor = Color.FromArgb(0,0,0,0);
        }       

        private void punctuationCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            punctuationTextbox.Enabled = punctuationCheckbox.Checked;
        }

        /// <summary>
        /// The state helpers run first so that the exclusions, numbers and punctuation controls
        /// match the new aid before the panel is shown or hidden.
        /// </summary>
        private void memoryAidComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetExclusionsState();
            SetPunctuationState();

            MemoryAid ma = (MemoryAid)memoryAidComboBox.SelectedIndex;
            string memoryAid = Properties.Resources.MemoryAid;
            switch (ma)
            {
                case MemoryAid.Mnemonic:
                    memoryAid = Properties.Resources.MnemonicAid;
                    break;
                case MemoryAid.Pronounceable:
                    memoryAid = Properties.Resources.PronunciationAid;
                    break;
                case MemoryAid.Dictionary:
                case MemoryAid.DictionaryWarped:
                    memoryAid = Properties.Resources.DictionaryAid;
                    break;                      
                default:
                    memoryAid = Properties.Resources.MemoryAid;
                    break;
            }

            memoryAidLabel.Text = memoryAid;
            // Hides the memory aid panel only for None; every other aid shows it.
            ShowHideMemoryAidVisibility(memoryAidComboBox.SelectedIndex != (int)MemoryAid.None);           
        }

        /// <summary>
        /// Exclusions are offered only with no memory aid; otherwise both the box and its textbox
        /// are disabled whatever their checked state.
        /// </summary>
        private void SetExclusionsState()
        {
            if (memoryAidComboBox.SelectedIndex == (int)MemoryAid.None)
            {
                exclusionsCheckbox.Enabled = true;
                exclusionsTextbox.Enabled = exclusionsCheckbox.Checked;
            }
            else
            {
                exclusionsCheckbox.Enabled = false;
                exclusionsTextbox.Enabled = false;              
            }
        }

        /// <summary>
        /// The warped dictionary aid locks numbers and punctuation off in the UI because
        /// GeneratePassword supplies them itself for that aid. Other aids restore them, and the
        /// textbox follows the checkbox.
        /// </summary>
        private void SetPunctuationState()
        {
            if(memoryAidComboBox.SelectedIndex == (int)MemoryAid.DictionaryWarped)
            {
                numbersCheckbox.Enabled = false;
                punctuationCheckbox.Enabled = false;
                punctuationTextbox.Enabled = false;
            }
            else
            {
                numbersCheckbox.Enabled = true;
                punctuationCheckbox.Enabled = true;
                punctuationTextbox.Enabled = punctuationCheckbox.Checked;
            }
        }

        private void exclusionsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            exclusionsTextbox.Enabled = exclusionsCheckbox.Checked;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes every option back to the default settings, but only while "save as default" is
        /// ticked; otherwise it returns without changes. PassBuilderMemoryAid gets the raw combo
        /// index, and PassBuilderWarped is always cleared.
        /// </summary>
        private void SaveSettings()
        {
            if(!saveAsDefaultCheckbox.Checked)
            {
                return;
            }

            Properties.Settings.Default.PassBuilderLength = passwordLengthInput.Value;
            Properties.Settings.Default.PassBuilderAllowLowercase = lowercaseCheckbox.Checked;
            Properties.Settings.Default.PassBuilderAllowUppercase = uppercaseCheckbox.Checked;
            Properties.Settings.Default.PassBuilderAllowNumbers = numbersCheckbox.Checked;
            Properties.Settings.Default.PassBuilderAllowPunctuation = punctuationCheckbox.Checked;
            
            Properties.Settings.Default.PassBuilderPunctuation = punctuationTextbox.Text;
           
            int memoryAidSelection = memoryAidComboBox.SelectedIndex;
            
            Properties.Settings.Default.PassBuilderMemoryAid = (MemoryAid) memoryAidSelection;
            Properties.Settings.Default.PassBuilderWarped = false;

            Properties.Settings.Default.PassBuilderCopyMemoryAid = copyMemoryAidCheckbox.Checked;
            Properties.Settings.Default.PassBuilderAllowExclusions = exclusionsCheckbox.Checked;
            Properties.Settings.Default.PassBuilderExclusions = exclusionsTextbox.Text;

            Persistence.PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);            
        }

        /// <summary>
        /// Forces numbers on, no memory aid and no exclusions, then disables those controls so the
        /// user cannot change them. Lowercase, uppercase and punctuation keep whatever checked
        /// state they already have.
        /// </summary>
        private void ConfigureEditingPasswordJustInCase()
        {
            numbersCheckbox.Checked = true;
            // Selecting None fires SelectedIndexChanged, whose SetPunctuationState re-enables
            // numbers and punctuation, so the disabling lines must come after it.
            memoryAidComboBox.SelectedIndex = (int)MemoryAid.None;

            lowercaseCheckbox.Enabled = false;
            uppercaseCheckbox.Enabled = false;
            numbersCheckbox.Enabled = false;
            punctuationCheckbox.Enabled = false;
            punctuationTextbox.Enabled = false;
            exclusionsCheckbox.Checked = false;

            memoryAidComboBox.SelectedIndex = (int)MemoryAid.None;
            memoryAidComboBox.Enabled = false;

            exclusionsCheckbox.Enabled = false;
            exclusionsTextbox.Enabled = false;
        }

        /// <summary>
        /// Removes or restores the memory aid panel's vertical space by moving the options line and
        /// the expandable panel. Hiding with the line at 200 and the panel at 120 moves the line to
        /// 120, shrinks the form by 80, and keeps the expandable panel at the same offset below the
        /// line. Showing restores the captured positions.
        /// </summary>
        private void ShowHideMemoryAidVisibility(bool isVisible)
        {
            if (!_isLoaded)
            {
                return;
            }

            // Makes repeated calls with the same value do nothing, so the height is never shifted
            // twice.
            if (memoryAidPanel.Visible == isVisible)
            {
                return;
            }

            if (isVisible)
            {
                Height = Height + (_advancedOptionsLineLocation - memoryAidPanel.Location.Y);
                advancedOptionsExpandablePanel.Location = new Point(advancedOptionsExpandablePanel.Location.X, _advancedOptionsExpandablePanelLocation);
                advancedOptionsLine.Location = new Point(advancedOptionsLine.Location.X, _advancedOptionsLineLocation);
                memoryAidPanel.Visible = true;
            }
            else
            {
                memoryAidPanel.Visible = false;
                advancedOptionsLine.Location = new Point(advancedOptionsLine.Location.X, memoryAidPanel.Location.Y);
                advancedOptionsExpandablePanel.Location = new Point(advancedOptionsExpandablePanel.Location.X, memoryAidPanel.Location.Y + (_advancedOptionsExpandablePanelLocation - _advancedOptionsLineLocation) );
                Height = Height - (_advancedOptionsLineLocation - memoryAidPanel.Location.Y);

            }

            // Any previous aid no longer matches the new selection, so it is cleared either way.
            generatedMemoryAidLabel.Text = string.Empty;
        }

        /// <summary>
        /// The generated value is discarded; the call only pays the generator's first-use delay
        /// once. After the static flag is set, later calls return at once.
        /// </summary>
        private static void PreheatPasswordGenerator()
        {
            // if this is the first time password has been attempted to be generated, "preheat" the generator (which has a slight delay to
            // generate passwrds) by generatinga password in the background..
            if(!_passwordGeneratorPreheated)
            {
                PasswordGenerator.Generate(10, MemoryAid.Dictionary, AllowedCharacters.Lowercase, "regasm.wlt");
                _passwordGeneratorPreheated = true;
            }
        }
        
        /// <summary>
        /// Builds the allowed character flags from the checkboxes, then runs each validation in
        /// turn. The first failure shows a message, focuses the offending input where there is one,
        /// and returns false without generating. Only after all checks pass is the generator called
        /// and the labels filled.
        /// </summary>
        private bool GeneratePassword()
        {
            PreheatPasswordGenerator();

            int passwordLength = passwordLengthInput.Value;
            // Starts with no flags; each ticked box adds its bit, so zero later means nothing was
            // selected.
            AllowedCharacters characters = 0;
            string punctation = string.Empty;

            if (lowercaseCheckbox.Checked)
            {
                characters |= AllowedCharacters.Lowercase;
            }
            if (uppercaseCheckbox.Checked)
            {
                characters |= AllowedCharacters.Uppercase;
            }
            if (numbersCheckbox.Checked)
            {
                characters |= AllowedCharacters.Numbers;
            }
            if (punctuationCheckbox.Checked)
            {
                characters |= AllowedCharacters.Punctuation;
                punctation = punctuationTextbox.Text;
            }

            string exclusions = string.Empty;
            if (exclusionsCheckbox.Checked)
            {
                characters |= AllowedCharacters.Exclusions;
                exclusions = exclusionsTextbox.Text;
            }

            MemoryAid memoryAid = (MemoryAid)memoryAidComboBox.SelectedIndex;
            // Every memory aid is built from words, so it needs letters. This check runs before
            // the empty set check, so an aid with only numbers ticked reports missing letters.
            if(memoryAid != MemoryAid.None && !lowercaseCheckbox.Checked && !uppercaseCheckbox.Checked)
            {
                string memoryAidName = string.Empty;
                if(memoryAid == MemoryAid.Mnemonic)
                {
                    memoryAidName = Properties.Resources.MnemonicSentence;
                }
                else if (memoryAid == MemoryAid.Pronounceable)
                {
                    memoryAidName = Properties.Resources.Pronounceable;
                }
                else if(memoryAid == MemoryAid.Dictionary || memoryAid == MemoryAid.DictionaryWarped)
                {
                    memoryAidName = Properties.Resources.Dictionary;
                }

                MessageBoxEx.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.LowercaseOrUppercaseLettersRequired, memoryAidName), Properties.Resources.LowercaseOrUppercaseLettersRequiredCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // Reached only when letters aren't required or are present; for example, no aid with
            // every box unticked.
            if (characters == 0)
            {
                MessageBoxEx.Show(Properties.Resources.NoAllowedCharactersSelected, Properties.Resources.NoAllowedCharactersSelectedCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            if (punctuationCheckbox.Checked && string.IsNullOrWhiteSpace(punctuationTextbox.Text))
            {
                MessageBoxEx.Show(Properties.Resources.PunctuationNotSet, Properties.Resources.PunctuationNotSetCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                
                punctuationTextbox.Focus();
                return false;
            }

            if (exclusionsCheckbox.Checked && string.IsNullOrWhiteSpace(exclusionsTextbox.Text))
            {
                MessageBoxEx.Show(Properties.Resources.ExclusionsNotSet, Properties.Resources.ExclusionsNotSetCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                exclusionsTextbox.Focus();
                return false;
            }

            // Exclusions must be ASCII letters and digits only. An empty string would match, but
            // the check above has already rejected it.
            Regex regEx = new Regex("^[a-zA-Z0-9]*$");
            
            if(exclusionsCheckbox.Checked && !regEx.IsMatch(exclusionsTextbox.Text))
            {
                MessageBoxEx.Show(Properties.Resources.ExclusionsNotAlphanumeric, Properties.Resources.ExclusionsNotAlphanumericCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                exclusionsTextbox.Focus();
                return false;
            }


            // We are going to allow users to exclude 1234567890 and include numbers.  It doesn't always work, but 10 chars or longer
            // with 1,5,6,00000000001 will probably exclude all the numbers and then it will falsely report that it is a pass. 			
            if (memoryAid == MemoryAid.None && numbersCheckbox.Checked && exclusionsCheckbox.Checked && 
                exclusionsTextbox.Text.Length >= 10)
            {
                Regex numRegEx = new Regex("^(?=.*0)(?=.*1)(?=.*2)(?=.*3)(?=.*4)(?=.*5)(?=.*6)(?=.*7)(?=.*8)(?=.*9).*$");

                if(numRegEx.IsMatch(exclusionsTextbox.Text))
                {
                    MessageBoxEx.Show(Properties.Resources.ExclusionsConflict, Properties.Resources.ExclusionsConflictCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    exclusionsTextbox.Focus();
                    return false;
                }
            }

            // Memory aid passwords have their own range from PasswordGenerator and are checked
            // first. The general 1 to 100 check below still applies to every password.
            if(memoryAid != MemoryAid.None)
            {
                if(passwordLength > PasswordGenerator.MaximumMemoryAidPasswordLength 
                    || passwordLength < PasswordGenerator.MinimumMemoryAidPasswordLength)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.PasswordLengthForMemoryAidInvalid, PasswordGenerator.MinimumMemoryAidPasswordLength.ToString(CultureInfo.CurrentCulture), PasswordGenerator.MaximumMemoryAidPasswordLength.ToString(CultureInfo.CurrentCulture));
                    MessageBoxEx.Show(message, Properties.Resources.PasswordLengthInvalidCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    passwordLengthInput.Focus();
                    return false;
                }     
            }
            if (passwordLength < 1 || passwordLength > kMaximumPasswordLength)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.PasswordLengthInvalid, (1).ToString(CultureInfo.CurrentCulture), kMaximumPasswordLength.ToString(CultureInfo.CurrentCulture));
                MessageBoxEx.Show(message, Properties.Resources.PasswordLengthInvalidCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                passwordLengthInput.Focus();
                return false;
            }            

            // Mitigate the 26 char punctation issue for warped passwords by adding additional punctuation chars in this scenario
            if(memoryAid == MemoryAid.DictionaryWarped)
            {
                // Added after validation, so the user's numbers and punctuation choices, which the
                // UI disables for this aid, are overridden. The user's punctuation text is
                // replaced by the generator's own set.
                characters |= AllowedCharacters.Numbers;
                characters |= AllowedCharacters.Punctuation;
                punctation = PasswordGenerator.WarpedDictionaryPunctuation; 
            }


            // The input value is the same as passwordLength, which has just passed both length
            // checks.
            PasswordAndMemoryAid generatedValues = PasswordGenerator.Generate(passwordLengthInput.Value, memoryAid, characters, punctation, exclusions);
            generatedPasswordLabel.Text = generatedValues.Password;
            // Index 0 is MemoryAid.None, so no aid text is shown when no aid was requested.
            generatedMemoryAidLabel.Text = memoryAidComboBox.SelectedIndex == 0 ? string.Empty : generatedValues.MemoryAid;

            return true;
        }
        #endregion      

        #region Designer

        /// <summary>
        /// The fonts are disposed after base.Dispose, once the controls using them have been
        /// disposed, and the fields are nulled so a second call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                if (_generatedPasswordFont != null)
                {
                    _generatedPasswordFont.Dispose();
                    _generatedPasswordFont = null;
                }
                if (_memoryAidExclusionsFonts != null)
                {
                    _memoryAidExclusionsFonts.Dispose();
                    _memoryAidExclusionsFonts = null;
                }
            }
        }

        /// <summary>
        /// Builds the control tree, with most sizes, positions and text taken from the form's
        /// resources. The combo items are added in MemoryAid order, which every index cast in this
        /// form relies on. The length input is bounded to 1 through kMaximumPasswordLength. The
        /// generate button is the AcceptButton, and all event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneratePasswordForm));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.generatedPasswordLabel = new DevComponents.DotNetBar.LabelX();
            this.generatePasswordButton = new DevComponents.DotNetBar.ButtonX();
            this.insertPasswordButton = new DevComponents.DotNetBar.ButtonX();
            this.advancedOptionsExpandablePanel = new DevComponents.DotNetBar.ExpandablePanel();
            this.resetButton = new DevComponents.DotNetBar.ButtonX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.memoryAidComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.noMemoryAidItem = new DevComponents.Editors.ComboItem();
            this.mnemonicMemoryAidItem = new DevComponents.Editors.ComboItem();
            this.pronounceableMemoryAidItem = new DevComponents.Editors.ComboItem();
            this.dictionaryMemoryAidItem = new DevComponents.Editors.ComboItem();
            this.dictionaryWarpedMemoryAidItem = new DevComponents.Editors.ComboItem();
            this.exclusionsTextbox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.exclusionsCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.saveAsDefaultCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.punctuationTextbox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.punctuationCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.numbersCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.uppercaseCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lowercaseCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.passwordLengthInput = new DevComponents.Editors.IntegerInput();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.advancedOptionsLine = new DevComponents.DotNetBar.Controls.Line();
            this.memoryAidPanel = new DevComponents.DotNetBar.PanelEx();
            this.copyMemoryAidCheckbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.generatedMemoryAidLabel = new DevComponents.DotNetBar.LabelX();
            this.memoryAidLabel = new DevComponents.DotNetBar.LabelX();
            this.helpButton = new DevComponents.DotNetBar.ButtonX();
            this.advancedOptionsExpandablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.passwordLengthInput)).BeginInit();
            this.memoryAidPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            // 
            // generatedPasswordLabel
            // 
            this.generatedPasswordLabel.BackColor = System.Drawing.Color.Transparent;
            this.generatedPasswordLabel.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedPasswordLabel.BackgroundStyle.BorderBottomWidth = 1;
            this.generatedPasswordLabel.BackgroundStyle.BorderColor = System.Drawing.Color.FromArgb(132, 130, 132);
            this.generatedPasswordLabel.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedPasswordLabel.BackgroundStyle.BorderLeftWidth = 1;
            this.generatedPasswordLabel.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedPasswordLabel.BackgroundStyle.BorderRightWidth = 1;
            this.generatedPasswordLabel.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedPasswordLabel.BackgroundStyle.BorderTopWidth = 1;
            this.generatedPasswordLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.generatedPasswordLabel, "generatedPasswordLabel");
            this.generatedPasswordLabel.Name = "generatedPasswordLabel";
            this.generatedPasswordLabel.PaddingLeft = 2;
            this.generatedPasswordLabel.UseMnemonic = false;
            this.generatedPasswordLabel.WordWrap = true;
            // 
            // generatePasswordButton
            // 
            this.generatePasswordButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.generatePasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.generatePasswordButton, "generatePasswordButton");
            this.generatePasswordButton.Name = "generatePasswordButton";
            this.generatePasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.generatePasswordButton.Click += new System.EventHandler(this.OnGeneratePassword);
            // 
            // insertPasswordButton
            // 
            this.insertPasswordButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.insertPasswordButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.insertPasswordButton, "insertPasswordButton");
            this.insertPasswordButton.Name = "insertPasswordButton";
            this.insertPasswordButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.insertPasswordButton.Click += new System.EventHandler(this.buttonX2_Click);
            // 
            // advancedOptionsExpandablePanel
            // 
            resources.ApplyResources(this.advancedOptionsExpandablePanel, "advancedOptionsExpandablePanel");
            this.advancedOptionsExpandablePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.advancedOptionsExpandablePanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.advancedOptionsExpandablePanel.Controls.Add(this.resetButton);
            this.advancedOptionsExpandablePanel.Controls.Add(this.labelX5);
            this.advancedOptionsExpandablePanel.Controls.Add(this.memoryAidComboBox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.exclusionsTextbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.exclusionsCheckbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.saveAsDefaultCheckbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.labelX4);
            this.advancedOptionsExpandablePanel.Controls.Add(this.punctuationTextbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.punctuationCheckbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.numbersCheckbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.uppercaseCheckbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.lowercaseCheckbox);
            this.advancedOptionsExpandablePanel.Controls.Add(this.labelX3);
            this.advancedOptionsExpandablePanel.Controls.Add(this.passwordLengthInput);
            this.advancedOptionsExpandablePanel.Controls.Add(this.labelX2);
            this.advancedOptionsExpandablePanel.DisabledBackColor = System.Drawing.Color.Empty;
            this.advancedOptionsExpandablePanel.ExpandButtonAlignment = DevComponents.DotNetBar.eTitleButtonAlignment.Left;
            this.advancedOptionsExpandablePanel.ExpandOnTitleClick = true;
            this.advancedOptionsExpandablePanel.HideControlsWhenCollapsed = true;
            this.advancedOptionsExpandablePanel.Name = "advancedOptionsExpandablePanel";
            this.advancedOptionsExpandablePanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.advancedOptionsExpandablePanel.Style.BackColor1.Alpha = 0;
            this.advancedOptionsExpandablePanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.advancedOptionsExpandablePanel.Style.BackColor2.Alpha = 0;
            this.advancedOptionsExpandablePanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.advancedOptionsExpandablePanel.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.advancedOptionsExpandablePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.advancedOptionsExpandablePanel.Style.GradientAngle = 90;
            this.advancedOptionsExpandablePanel.TitleHeight = 34;
            this.advancedOptionsExpandablePanel.TitleStyle.BackColor1.Alpha = 0;
            this.advancedOptionsExpandablePanel.TitleStyle.BackColor1.Color = System.Drawing.Color.Transparent;
            this.advancedOptionsExpandablePanel.TitleStyle.BackColor2.Alpha = 0;
            this.advancedOptionsExpandablePanel.TitleStyle.BackColor2.Color = System.Drawing.Color.Transparent;
            this.advancedOptionsExpandablePanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.advancedOptionsExpandablePanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.advancedOptionsExpandablePanel.TitleStyle.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.advancedOptionsExpandablePanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.advancedOptionsExpandablePanel.TitleStyle.GradientAngle = 90;
            this.advancedOptionsExpandablePanel.ExpandedChanging += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.advancedOptionsExpandablePanel_ExpandedChanging);
            // 
            // resetButton
            // 
            this.resetButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.resetButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // labelX5
            // 
            this.labelX5.BackColor = System.Drawing.Color.Transparent;
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX5, "labelX5");
            this.labelX5.Name = "labelX5";
            // 
            // memoryAidComboBox
            // 
            this.memoryAidComboBox.DisplayMember = "Text";
            this.memoryAidComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.memoryAidComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.memoryAidComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.memoryAidComboBox, "memoryAidComboBox");
            this.memoryAidComboBox.Items.AddRange(new object[] {
            this.noMemoryAidItem,
            this.mnemonicMemoryAidItem,
            this.pronounceableMemoryAidItem,
            this.dictionaryMemoryAidItem,
            this.dictionaryWarpedMemoryAidItem});
            this.memoryAidComboBox.Name = "memoryAidComboBox";
            this.memoryAidComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.memoryAidComboBox.SelectedIndexChanged += new System.EventHandler(this.memoryAidComboBox_SelectedIndexChanged);
            // 
            // noMemoryAidItem
            // 
            resources.ApplyResources(this.noMemoryAidItem, "NoMemoryAid");
            // 
            // mnemonicMemoryAidItem
            // 
            resources.ApplyResources(this.mnemonicMemoryAidItem, "MnemonicMemoryAid");
            // 
            // pronounceableMemoryAidItem
            // 
            resources.ApplyResources(this.pronounceableMemoryAidItem, "PronounceableMemoryAid");
            // 
            // dictionaryMemoryAidItem
            // 
            resources.ApplyResources(this.dictionaryMemoryAidItem, "DictionaryMemoryAid");
            // 
            // dictionaryWarpedMemoryAidItem
            // 
            resources.ApplyResources(this.dictionaryWarpedMemoryAidItem, "DictionaryWarpedMemoryAid");
            // 
            // exclusionsTextbox
            // 
            this.exclusionsTextbox.Border.Class = "TextBoxBorder";
            this.exclusionsTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.exclusionsTextbox, "exclusionsTextbox");
            this.exclusionsTextbox.Name = "exclusionsTextbox";
            this.exclusionsTextbox.PreventEnterBeep = true;
            // 
            // exclusionsCheckbox
            // 
            this.exclusionsCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.exclusionsCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.exclusionsCheckbox, "exclusionsCheckbox");
            this.exclusionsCheckbox.Name = "exclusionsCheckbox";
            this.exclusionsCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.exclusionsCheckbox.CheckedChanged += new System.EventHandler(this.exclusionsCheckbox_CheckedChanged);
            // 
            // saveAsDefaultCheckbox
            // 
            this.saveAsDefaultCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.saveAsDefaultCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.saveAsDefaultCheckbox, "saveAsDefaultCheckbox");
            this.saveAsDefaultCheckbox.Name = "saveAsDefaultCheckbox";
            this.saveAsDefaultCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // labelX4
            // 
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.Name = "labelX4";
            // 
            // punctuationTextbox
            // 
            this.punctuationTextbox.Border.Class = "TextBoxBorder";
            this.punctuationTextbox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.punctuationTextbox, "punctuationTextbox");
            this.punctuationTextbox.Name = "punctuationTextbox";
            this.punctuationTextbox.PreventEnterBeep = true;
            // 
            // punctuationCheckbox
            // 
            this.punctuationCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.punctuationCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.punctuationCheckbox, "punctuationCheckbox");
            this.punctuationCheckbox.Name = "punctuationCheckbox";
            this.punctuationCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.punctuationCheckbox.CheckedChanged += new System.EventHandler(this.punctuationCheckbox_CheckedChanged);
            // 
            // numbersCheckbox
            // 
            this.numbersCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.numbersCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.numbersCheckbox, "numbersCheckbox");
            this.numbersCheckbox.Name = "numbersCheckbox";
            this.numbersCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // uppercaseCheckbox
            // 
            this.uppercaseCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.uppercaseCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.uppercaseCheckbox, "uppercaseCheckbox");
            this.uppercaseCheckbox.Name = "uppercaseCheckbox";
            this.uppercaseCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // lowercaseCheckbox
            // 
            this.lowercaseCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.lowercaseCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.lowercaseCheckbox, "lowercaseCheckbox");
            this.lowercaseCheckbox.Name = "lowercaseCheckbox";
            this.lowercaseCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // labelX3
            // 
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            // 
            // passwordLengthInput
            // 
            this.passwordLengthInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.passwordLengthInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.passwordLengthInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            resources.ApplyResources(this.passwordLengthInput, "passwordLengthInput");
            this.passwordLengthInput.MaxValue = kMaximumPasswordLength;
            this.passwordLengthInput.MinValue = 1;
            this.passwordLengthInput.Name = "passwordLengthInput";
            this.passwordLengthInput.ShowUpDown = true;
            this.passwordLengthInput.Value = 1;
            // 
            // labelX2
            // 
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // advancedOptionsLine
            // 
            this.advancedOptionsLine.BackColor = System.Drawing.Color.Transparent;
            this.advancedOptionsLine.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.advancedOptionsLine, "advancedOptionsLine");
            this.advancedOptionsLine.Name = "advancedOptionsLine";
            // 
            // memoryAidPanel
            // 
            this.memoryAidPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.memoryAidPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.memoryAidPanel.Controls.Add(this.copyMemoryAidCheckbox);
            this.memoryAidPanel.Controls.Add(this.generatedMemoryAidLabel);
            this.memoryAidPanel.Controls.Add(this.memoryAidLabel);
            this.memoryAidPanel.DisabledBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.memoryAidPanel, "memoryAidPanel");
            this.memoryAidPanel.Name = "memoryAidPanel";
            this.memoryAidPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.memoryAidPanel.Style.BackColor1.Alpha = 0;
            this.memoryAidPanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.memoryAidPanel.Style.BackColor2.Alpha = 0;
            this.memoryAidPanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.memoryAidPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.memoryAidPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.memoryAidPanel.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.memoryAidPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.memoryAidPanel.Style.GradientAngle = 90;
            // 
            // copyMemoryAidCheckbox
            // 
            this.copyMemoryAidCheckbox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.copyMemoryAidCheckbox, "copyMemoryAidCheckbox");
            this.copyMemoryAidCheckbox.Name = "copyMemoryAidCheckbox";
            this.copyMemoryAidCheckbox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // generatedMemoryAidLabel
            // 
            this.generatedMemoryAidLabel.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderBottomWidth = 1;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderColor = System.Drawing.Color.FromArgb(132, 130, 132);
            this.generatedMemoryAidLabel.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderLeftWidth = 1;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderRightWidth = 1;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.generatedMemoryAidLabel.BackgroundStyle.BorderTopWidth = 1;
            this.generatedMemoryAidLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.generatedMemoryAidLabel, "generatedMemoryAidLabel");
            this.generatedMemoryAidLabel.Name = "generatedMemoryAidLabel";
            this.generatedMemoryAidLabel.PaddingLeft = 2;
            this.generatedMemoryAidLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.generatedMemoryAidLabel.UseMnemonic = false;
            this.generatedMemoryAidLabel.WordWrap = true;
            // 
            // memoryAidLabel
            // 
            this.memoryAidLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.memoryAidLabel, "memoryAidLabel");
            this.memoryAidLabel.Name = "memoryAidLabel";
            // 
            // helpButton
            // 
            this.helpButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.helpButton.BackColor = System.Drawing.Color.Transparent;
            this.helpButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Blue;
            this.helpButton.Image = Properties.Resources.HelpCenter16;
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.helpButton.TabStop = false;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // GeneratePasswordForm
            // 
            this.AcceptButton = this.generatePasswordButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(212, 228, 234);
            this.BackgroundImage = Properties.Resources.BlueBackgroundLarge;
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.advancedOptionsExpandablePanel);
            this.Controls.Add(this.memoryAidPanel);
            this.Controls.Add(this.advancedOptionsLine);
            this.Controls.Add(this.insertPasswordButton);
            this.Controls.Add(this.generatePasswordButton);
            this.Controls.Add(this.generatedPasswordLabel);
            this.Controls.Add(this.labelX1);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GeneratePasswordForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GeneratePasswordForm_FormClosing);
            this.Load += new System.EventHandler(this.GeneratePasswordForm_Load);
            this.advancedOptionsExpandablePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.passwordLengthInput)).EndInit();
            this.memoryAidPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
