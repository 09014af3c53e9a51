/*
 * Keeps the ribbon window's look in the application settings and paints it from there. The Apply
 * methods write numeric codes into Properties.Settings.Default, save them through
 * PersistenceExtensions.SaveSettingsSafely, and then call RefreshRibbonStyle, RefreshPanelColor or
 * RestoreRibbonState. Those methods push the stored values onto the DotNetBar StyleManager, the
 * ribbon, its start button and the card panel. The settings are the shared state: the refresh
 * methods read only what was saved, not the arguments given to the Apply methods.
 * RestoreRibbonState is the full path, setting ribbon expansion and QAT layout before restyling.
 * The enums at the end give the meaning of each stored number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Metro.ColorTables;
using App.Licensing;
using Persistence;
using NAIboCWO2UxrObq9ugb;
using Properties = eWallet.Properties;
using TextUtilities = NAIboCWO2UxrObq9ugb.Utilities;

namespace App.Ribbon
{
    /// <summary>
    /// Works on the four controls passed to the constructor and on StyleManager, whose Style,
    /// ColorTint and Metro colour properties are static. A style change made here therefore reaches
    /// every control that follows the global style, not only this ribbon.
    /// </summary>
    internal class RibbonThemeManager
    {

        #region Private

        /// <summary>
        /// These are the styles used when a scheme needs its base style or a custom colour:
        /// RefreshRibbonStyle passes them with a colour, and ApplyBaseStyle assigns them directly.
        /// Office2007 and Office2010 pick their named Blue, Black or Silver variants inline
        /// instead.
        /// </summary>
        eStyle office2007Style;
        eStyle office2010Style;
        eStyle vistaGlassStyle;
        eStyle windows7Style;
        eStyle office2013Style;
        eStyle office2016Style;

        /// <summary>
        /// ApplyWindowsStyle stores this as the custom card-panel colour for the Simply preset,
        /// together with CardPanelColor code 4.
        /// </summary>
        Color simplyCardPanelColor = Color.FromArgb(255, 56, 129, 148); // Icy Blue

        /// <summary>
        /// The three presets in ApplyWindowsStyle write these QAT layouts to settings, and
        /// RestoreRibbonState hands them to RibbonControl.QatLayout. The entries after the leading
        /// 0 are ribbon item names.
        /// </summary>
        string simplyQatLayout = "0,appButtonNew,appButtonOpen,buttonHomeLockWallet,buttonHomeNewCategory,buttonHomeNewCard,buttonDelete,buttonCut,buttonCopy,buttonPaste,securityManagerButton,buttonSyncNow";
        string professionalQatLayout = "0,buttonHomeLockWallet,buttonSyncNow";
        string completeQatLayout = "0,buttonHomeLockWallet,buttonSyncNow";

        /// <summary>
        /// Resource names for the ribbon background images. An array position equals the
        /// RibbonImageKind value (0 to 7), and -1 means no image. Both ApplyWindowsScheme and
        /// ApplyRibbonImage clamp stored indexes against this length.
        /// </summary>
        string[] ribbonImageNames = new string[] { "RibbonCalligraphy1", "RibbonCalligraphy2", "RibbonCircleAndStripes", "RibbonCircuit", "RibbonGeometry", "RibbonSpring", "RibbonStraws", "RibbonTreeRings" };

        /// <summary>
        /// These controls are handed in by the constructor and none is checked for null, so every
        /// method that touches them needs them set.
        /// </summary>
        RibbonControl ribbonControl;
        ExpandablePanel cardPanel;
        QatCustomizeItem qatCustomizeItem;
        Office2007StartButton startButton;


        #endregion
        #region Settings

        /// <summary>
        /// Returns true only while RestoreRibbonState runs; that method raises the flag at its
        /// start and lowers it at its end.
        /// </summary>
        public bool IsRefreshing()
        {
            return isRefreshing;
        }

        private bool isRefreshing;

        /// <summary>
        /// Settings hold schemes as ints and this cast does no range check. A stored value outside
        /// the enum comes back as an unnamed WindowsSchemeKind, which the switches in this class
        /// then pass over.
        /// </summary>
        public WindowsSchemeKind WindowsScheme()
        {
            return (WindowsSchemeKind)Properties.Settings.Default.WindowsScheme;
        }

        /// <summary>
        /// The scheme in use; the same as WindowsScheme(), under the names the main window calls.
        /// </summary>
        public WindowsSchemeKind CurrentWindowsScheme()
        {
            return WindowsScheme();
        }

        /// <summary>
        /// Same as WindowsScheme().
        /// </summary>
        public WindowsSchemeKind GetWindowsScheme()
        {
            return WindowsScheme();
        }

        /// <summary>
        /// Same as WindowsScheme().
        /// </summary>
        public WindowsSchemeKind GetWindowsSchemeKind()
        {
            return WindowsScheme();
        }

        /// <summary>
        /// Same as WindowsScheme().
        /// </summary>
        public WindowsSchemeKind TZIAgilvSL()
        {
            return WindowsScheme();
        }

        /// <summary>
        /// The value is read back from settings on every call, so it reflects any write made
        /// earlier in the same Apply method. ApplyWindowsScheme relies on this when it tests for
        /// Glass.
        /// </summary>
        public WindowsColorKind WindowsColorScheme()
        {
            return (WindowsColorKind)Properties.Settings.Default.WindowsColorScheme;
        }

        /// <summary>
        /// May be -1 (None) or an index into ribbonImageNames. Values outside that range are not
        /// filtered here; ApplyRibbonImage filters them.
        /// </summary>
        public RibbonImageKind RibbonImage()
        {
            return (RibbonImageKind)Properties.Settings.Default.RibbonImage;
        }

        public CardPanelColorKind CardPanelColor()
        {
            return (CardPanelColorKind)Properties.Settings.Default.CardPanelColor;
        }

        /// <summary>
        /// Meaningful only when CardPanelColor() is Custom. Under the other codes it may still hold
        /// an older custom colour, because ApplyCardPanelColor writes it only for Custom.
        /// </summary>
        public Color CardPanelCustomColor()
        {
            return Properties.Settings.Default.CardPanelCustomColor;
        }

        /// <summary>
        /// Most individual Apply choices write code 3 (Custom) to this setting, so changing one
        /// part of the theme marks the style as custom. Only the presets in ApplyWindowsStyle write
        /// 0 to 2.
        /// </summary>
        public WindowsStyleKind WindowsStyle()
        {
            return (WindowsStyleKind)Properties.Settings.Default.WindowsStyle;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Only stores the control references. Nothing is read from settings or applied until
        /// RestoreRibbonState or a Refresh method is called.
        /// </summary>
        public RibbonThemeManager(RibbonControl ribbon, ExpandablePanel panel, QatCustomizeItem qatCustomize, Office2007StartButton appButton)
        {

            // Office2007 and Office2010 fall back to their Silver variants when a custom colour or
            // the base style is needed.
            office2007Style = eStyle.Office2007Silver;
            office2010Style = eStyle.Office2010Silver;
            vistaGlassStyle = eStyle.Office2007VistaGlass;
            windows7Style = eStyle.Windows7Blue;
            office2013Style = eStyle.Office2013;
            office2016Style = eStyle.Office2016;

            simplyCardPanelColor = Color.FromArgb(255, 56, 129, 148); // Icy Blue
            simplyQatLayout = "0,appButtonNew,appButtonOpen,buttonHomeLockWallet,buttonHomeNewCategory,buttonHomeNewCard,buttonDelete,buttonCut,buttonCopy,buttonPaste,securityManagerButton,buttonSyncNow";
            professionalQatLayout = "0,buttonHomeLockWallet,buttonSyncNow";
            completeQatLayout = "0,buttonHomeLockWallet,buttonSyncNow";
            ribbonImageNames = new string[] { "RibbonCalligraphy1", "RibbonCalligraphy2", "RibbonCircleAndStripes", "RibbonCircuit", "RibbonGeometry", "RibbonSpring", "RibbonStraws", "RibbonTreeRings" };

            ribbonControl = ribbon;
            cardPanel = panel;
            qatCustomizeItem = qatCustomize;
            startButton = appButton;
        }

        #region Themes

        /// <summary>
        /// Writes the scheme code and its companion settings, then saves and restyles. The
        /// ribbonImage argument is kept only for Office2007, Office2013 and Office2016; the other
        /// visual schemes force -1. Example: ApplyWindowsScheme(Office2013, 9) stores scheme 4 and,
        /// because 9 is not below 8 (the number of image names), stores image -1.
        /// </summary>
        public void ApplyWindowsScheme(WindowsSchemeKind scheme, int ribbonImage)
        {
            switch (scheme)
            {
                case WindowsSchemeKind.Office2007:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsScheme = 1;
                    // Indexes outside -1..7 fall back to no image, so RibbonImage never stores a
                    // position past the end of ribbonImageNames.
                    if (ribbonImage < -1 || ribbonImage >= ribbonImageNames.Length)
                    {
                        ribbonImage = -1;
                    }
                    Properties.Settings.Default.RibbonImage = ribbonImage;
                    // Glass is a VistaGlass-only colour, so choosing this scheme while Glass is
                    // stored switches the colour to Silver (2).
                    if (WindowsColorScheme() == WindowsColorKind.Glass)
                    {
                        Properties.Settings.Default.WindowsColorScheme = 2;
                    }
                    break;

                case WindowsSchemeKind.Office2010:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsScheme = 2;
                    // Office2010 never shows a background image; RefreshRibbonStyle also clears it
                    // for this scheme.
                    Properties.Settings.Default.RibbonImage = -1;
                    if (WindowsColorScheme() == WindowsColorKind.Glass)
                    {
                        Properties.Settings.Default.WindowsColorScheme = 2;
                    }
                    break;

                case WindowsSchemeKind.Office2013:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsScheme = 4;
                    if (WindowsColorScheme() == WindowsColorKind.Glass)
                    {
                        Properties.Settings.Default.WindowsColorScheme = 2;
                    }
                    if (ribbonImage < -1 || ribbonImage >= ribbonImageNames.Length)
                    {
                        ribbonImage = -1;
                    }
                    Properties.Settings.Default.RibbonImage = ribbonImage;
                    break;

                case WindowsSchemeKind.Office2016:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsScheme = 5;
                    if (ribbonImage < -1 || ribbonImage >= ribbonImageNames.Length)
                    {
                        ribbonImage = -1;
                    }
                    Properties.Settings.Default.RibbonImage = ribbonImage;
                    break;

                // VistaGlass keeps whatever colour code is stored, Glass included, and never shows
                // a background image.
                case WindowsSchemeKind.VistaGlass:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsScheme = 0;
                    Properties.Settings.Default.RibbonImage = -1;
                    break;

                case WindowsSchemeKind.Windows7:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsScheme = 3;
                    if (WindowsColorScheme() == WindowsColorKind.Glass)
                    {
                        Properties.Settings.Default.WindowsColorScheme = 2;
                    }
                    Properties.Settings.Default.RibbonImage = -1;
                    break;

                // Density choices overwrite only the scheme code and leave the style code alone.
                // RefreshRibbonStyle matches none of its scheme cases for these values, so the
                // StyleManager style in use is kept while its text and font passes still run.
                case WindowsSchemeKind.Automatic:
                case WindowsSchemeKind.Compact:
                case WindowsSchemeKind.Normal:
                case WindowsSchemeKind.Comfortable:
                case WindowsSchemeKind.Spacious:
                case WindowsSchemeKind.Touch:
                    Properties.Settings.Default.WindowsScheme = (int)scheme;
                    break;
            }

            // Saving must come before the refresh, because RefreshRibbonStyle reads the settings,
            // not this method's arguments.
            PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
            RefreshRibbonStyle();
        }

        // Windows Color Scheme
        public void ApplyWindowsColorScheme(WindowsColorKind colorScheme, Color customColor)
        {
            // Each accepted choice writes the colour code and the custom colour together, so
            // switching back to a named colour leaves no custom colour behind. A refused choice
            // changes nothing but is still saved and refreshed. The refused choices are Glass
            // outside VistaGlass and Custom with an empty colour.
            switch (colorScheme)
            {
                case WindowsColorKind.Black:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsColorScheme = 0;
                    Properties.Settings.Default.WindowsColorSchemeCustomColor = Color.Empty;
                    break;

                case WindowsColorKind.Blue:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsColorScheme = 1;
                    Properties.Settings.Default.WindowsColorSchemeCustomColor = Color.Empty;
                    break;

                case WindowsColorKind.Glass:
                    // Glass is accepted only while the stored scheme is VistaGlass.
                    // ApplyWindowsScheme converts Glass to Silver when most other schemes are
                    // chosen.
                    if (WindowsScheme() == WindowsSchemeKind.VistaGlass)
                    {
                        Properties.Settings.Default.WindowsStyle = 3;
                        Properties.Settings.Default.WindowsColorScheme = 3;
                        Properties.Settings.Default.WindowsColorSchemeCustomColor = Color.Empty;
                    }
                    break;

                case WindowsColorKind.Silver:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.WindowsColorScheme = 2;
                    Properties.Settings.Default.WindowsColorSchemeCustomColor = Color.Empty;
                    break;

                case WindowsColorKind.Custom:
                    if (!customColor.IsEmpty)
                    {
                        Properties.Settings.Default.WindowsStyle = 3;
                        Properties.Settings.Default.WindowsColorScheme = 4;
                        Properties.Settings.Default.WindowsColorSchemeCustomColor = customColor;
                    }
                    break;
            }

            PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
            RefreshRibbonStyle();
        }



        #endregion

        // Card Panel Color Scheme
        public void ApplyCardPanelColor(CardPanelColorKind panelColor, Color customColor)
        {
            // Maps the kind to the stored card-panel code (Default 0, Black 1, Blue 2, Silver 3,
            // Custom 4), then repaints only the panel and leaves the ribbon style as it is. Custom
            // with an empty colour changes nothing and only saves and repaints.
            switch (panelColor)
            {
                case CardPanelColorKind.Black:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.CardPanelColor = 1;
                    break;

                case CardPanelColorKind.Blue:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.CardPanelColor = 2;
                    break;

                case CardPanelColorKind.Silver:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.CardPanelColor = 3;
                    break;

                case CardPanelColorKind.Default:
                    Properties.Settings.Default.WindowsStyle = 3;
                    Properties.Settings.Default.CardPanelColor = 0;
                    break;

                case CardPanelColorKind.Custom:
                    if (!customColor.IsEmpty)
                    {
                        Properties.Settings.Default.WindowsStyle = 3;
                        Properties.Settings.Default.CardPanelColor = 4;
                        Properties.Settings.Default.CardPanelCustomColor = customColor;
                    }
                    break;
            }

            PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
            RefreshPanelColor();
        }

        // Windows Styles
        public void ApplyWindowsStyle(WindowsStyleKind style)
        {

            // Leaving the Custom style overwrites the user's own scheme, colour, image, panel and
            // QAT settings, so the user is asked first. Answering No returns before any setting
            // changes. Choosing Custom itself never asks.
            if (style != WindowsStyleKind.Custom)
            {
                if (WindowsStyle() == WindowsStyleKind.Custom)
                {
                    if (MessageBoxEx.Show(Properties.Resources.OverwriteCustomStyleChanges, Properties.Resources.ContinueWithQuestionMark, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            switch (style)
            {
                // Each preset writes the full set of look settings, so nothing from the previous
                // style survives. It then saves and replays them through RestoreRibbonState, which
                // also applies the ribbon expansion and QAT layout that RefreshRibbonStyle alone
                // would not.
                case WindowsStyleKind.Simply:
                    Properties.Settings.Default.WindowsStyle = 2;
                    Properties.Settings.Default.RibbonExpanded = false;
                    Properties.Settings.Default.QatLayout = simplyQatLayout;
                    Properties.Settings.Default.QatBelowRibbon = true;
                    Properties.Settings.Default.WindowsScheme = 1;
                    Properties.Settings.Default.WindowsColorScheme = 2;
                    Properties.Settings.Default.WindowsColorSchemeCustomColor = Color.Empty;
                    Properties.Settings.Default.RibbonImage = -1;
                    // Code 4 makes RefreshPanelColor use the CardPanelCustomColor written on the
                    // next line.
                    Properties.Settings.Default.CardPanelColor = 4;
                    Properties.Settings.Default.CardPanelCustomColor = simplyCardPanelColor;
                    PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
                    RestoreRibbonState();
                    break;

                case WindowsStyleKind.Professional:
                    Properties.Settings.Default.WindowsStyle = 1;
                    Properties.Settings.Default.RibbonExpanded = false;
                    Properties.Settings.Default.QatLayout = professionalQatLayout;
                    Properties.Settings.Default.QatBelowRibbon = false;
                    // Professional pairs the VistaGlass scheme (0) with colour code 4 and White.
                    // RefreshRibbonStyle therefore calls ChangeStyle with vistaGlassStyle and
                    // White.
                    Properties.Settings.Default.WindowsScheme = 0;
                    Properties.Settings.Default.WindowsColorScheme = 4;
                    Properties.Settings.Default.WindowsColorSchemeCustomColor = System.Drawing.Color.White;
                    Properties.Settings.Default.RibbonImage = -1;
                    Properties.Settings.Default.CardPanelColor = 0;
                    Properties.Settings.Default.CardPanelCustomColor = Color.Empty;
                    PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
                    RestoreRibbonState();
                    break;

                case WindowsStyleKind.Complete:
                    // Complete is the only preset that leaves the ribbon expanded. It pairs
                    // Office2016 (5) with the Blue colour code (1).
                    Properties.Settings.Default.WindowsStyle = 0;
                    Properties.Settings.Default.RibbonExpanded = true;
                    Properties.Settings.Default.QatLayout = completeQatLayout;
                    Properties.Settings.Default.QatBelowRibbon = false;
                    Properties.Settings.Default.WindowsScheme = 5;
                    Properties.Settings.Default.WindowsColorScheme = 1;
                    Properties.Settings.Default.WindowsColorSchemeCustomColor = Color.Empty;
                    Properties.Settings.Default.RibbonImage = -1;
                    Properties.Settings.Default.CardPanelColor = 0;
                    Properties.Settings.Default.CardPanelCustomColor = Color.Empty;
                    PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
                    RestoreRibbonState();
                    break;

                case WindowsStyleKind.Custom:
                    // Custom only records the style code and saves. No refresh is run, and the
                    // stored look settings stay as they are.
                    Properties.Settings.Default.WindowsStyle = 3;
                    PersistenceExtensions.SaveSettingsSafely(Properties.Settings.Default);
                    break;

            }

        }

        /// <summary>
        /// Applies an accent over the current scheme's base style without writing any setting. The
        /// next RefreshRibbonStyle or RestoreRibbonState replaces it with the stored colours. An
        /// empty colour is ignored.
        /// </summary>
        public void ApplyAccentColor(Color accent)
        {
            if (accent.IsEmpty)
            {
                return;
            }

            // StyleManager.Style is set first so that the IsMetro test below sees this scheme's
            // style, not one left over from an earlier change.
            ApplyBaseStyle();

            if (StyleManager.IsMetro(StyleManager.Style))
            {
                // Metro styles take their colours from generator parameters: the DarkBlue canvas
                // colour is kept and the accent becomes the base colour. Other styles receive the
                // accent as a tint.
                StyleManager.MetroColorGeneratorParameters = new MetroColorGeneratorParameters(MetroColorGeneratorParameters.DarkBlue.CanvasColor, accent, "DarkBlue");
            }
            else
            {
                StyleManager.ColorTint = accent;
            }

        }

        /// <summary>
        /// Paints both gradient stops the same colour, giving a flat panel. The colour is not
        /// saved, so the next RefreshPanelColor puts the stored colour back.
        /// </summary>
        public void SetPanelBackColor(Color backColor)
        {
            if (backColor.IsEmpty)
            {
                return;
            }

            cardPanel.Style.BackColor1.Color = backColor;
            cardPanel.Style.BackColor2.Color = backColor;

        }


        #region Apply Settings

        /// <summary>
        /// Turns the stored scheme, colour code, custom colour and image into StyleManager calls in
        /// three passes. The first picks the style and colour for the scheme. The second adjusts
        /// Metro colour parameters or the colour tint. The third recases ribbon texts and sets the
        /// strip font. Scheme values with no case in the first switch skip that pass and keep the
        /// current style.
        /// </summary>
        public void RefreshRibbonStyle()
        {
            Program.MainWindow.SuspendLayout();

            WindowsSchemeKind scheme = (WindowsSchemeKind)Properties.Settings.Default.WindowsScheme;
            WindowsColorKind colorScheme = (WindowsColorKind)Properties.Settings.Default.WindowsColorScheme;
            Color customColor = Properties.Settings.Default.WindowsColorSchemeCustomColor;
            RibbonImageKind ribbonImage = (RibbonImageKind)Properties.Settings.Default.RibbonImage;

            switch (scheme)
            {
                // VistaGlass accepts every colour code and turns each named one into a fixed
                // colour for ChangeStyle; Glass passes Color.Empty and takes the style's own
                // colours.
                case WindowsSchemeKind.VistaGlass:
                    if (colorScheme == WindowsColorKind.Glass)
                    {
                        StyleManager.ChangeStyle(vistaGlassStyle, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Black)
                    {
                        StyleManager.ChangeStyle(vistaGlassStyle, Color.Black);
                    }
                    else if (colorScheme == WindowsColorKind.Blue)
                    {
                        StyleManager.ChangeStyle(vistaGlassStyle, Color.LightBlue);
                    }
                    else if (colorScheme == WindowsColorKind.Silver)
                    {
                        StyleManager.ChangeStyle(vistaGlassStyle, Color.Silver);
                    }
                    else if (colorScheme == WindowsColorKind.Custom)
                    {
                        StyleManager.ChangeStyle(vistaGlassStyle, customColor);
                    }
                    ribbonControl.BackgroundImage = null;
                    break;

                // Example: with Office2007 and Custom, ChangeStyle gets office2007Style
                // (Office2007Silver) and the stored colour. The tint pass below then also sets
                // ColorTint to that colour through its final Custom branch.
                case WindowsSchemeKind.Office2007:
                    if (colorScheme == WindowsColorKind.Blue)
                    {
                        StyleManager.ChangeStyle(eStyle.Office2007Blue, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Black)
                    {
                        StyleManager.ChangeStyle(eStyle.Office2007Black, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Silver)
                    {
                        StyleManager.ChangeStyle(eStyle.Office2007Silver, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Custom)
                    {
                        StyleManager.ChangeStyle(office2007Style, customColor);
                    }
                    ApplyRibbonImage(ribbonImage);
                    break;

                case WindowsSchemeKind.Office2010:
                    if (colorScheme == WindowsColorKind.Blue)
                    {
                        StyleManager.ChangeStyle(eStyle.Office2010Blue, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Black)
                    {
                        StyleManager.ChangeStyle(eStyle.Office2010Black, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Silver)
                    {
                        StyleManager.ChangeStyle(eStyle.Office2010Silver, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Custom)
                    {
                        StyleManager.ChangeStyle(office2010Style, customColor);
                    }
                    ribbonControl.BackgroundImage = null;
                    break;

                case WindowsSchemeKind.Windows7:
                    if (colorScheme == WindowsColorKind.Blue)
                    {
                        StyleManager.ChangeStyle(windows7Style, Color.Empty);
                    }
                    else if (colorScheme == WindowsColorKind.Black)
                    {
                        StyleManager.ChangeStyle(windows7Style, Color.Black);
                    }
                    else if (colorScheme == WindowsColorKind.Silver)
                    {
                        StyleManager.ChangeStyle(windows7Style, Color.Silver);
                    }
                    else if (colorScheme == WindowsColorKind.Custom)
                    {
                        StyleManager.ChangeStyle(windows7Style, customColor);
                    }
                    ribbonControl.BackgroundImage = null;
                    break;

                // Office2013 and Office2016 pass no colour here. Their colours come from the Metro
                // pass below, and they keep the optional background image.
                case WindowsSchemeKind.Office2013:
                    StyleManager.ChangeStyle(office2013Style, Color.Empty);
                    ApplyRibbonImage(ribbonImage);
                    break;

                case WindowsSchemeKind.Office2016:
                    StyleManager.ChangeStyle(office2016Style, Color.Empty);
                    ApplyRibbonImage(ribbonImage);
                    break;
            }

            // Black is built on the SimplyBlue canvas with a dark grey (50, 50, 50) base, and
            // Silver on the SilverGreen canvas with SlateGray. A Glass code matches no branch, so
            // the generator parameters stay as they were.
            if (StyleManager.IsMetro(StyleManager.Style))
            {
                if (colorScheme == WindowsColorKind.Blue)
                {
                    StyleManager.MetroColorGeneratorParameters = MetroColorGeneratorParameters.DarkBlue;
                }
                else if (colorScheme == WindowsColorKind.Black)
                {
                    MetroColorGeneratorParameters baseParameters = MetroColorGeneratorParameters.SimplyBlue;
                    StyleManager.MetroColorGeneratorParameters = new MetroColorGeneratorParameters(baseParameters.CanvasColor, Color.FromArgb(255, 50, 50, 50), "SimplyBlue");
                }
                else if (colorScheme == WindowsColorKind.Silver)
                {
                    MetroColorGeneratorParameters baseParameters = MetroColorGeneratorParameters.SilverGreen;
                    StyleManager.MetroColorGeneratorParameters = new MetroColorGeneratorParameters(baseParameters.CanvasColor, Color.SlateGray, "SilverGreen");
                }
                else if (colorScheme == WindowsColorKind.Custom)
                {
                    MetroColorGeneratorParameters baseParameters = MetroColorGeneratorParameters.DarkBlue;
                    StyleManager.MetroColorGeneratorParameters = new MetroColorGeneratorParameters(baseParameters.CanvasColor, customColor, "DarkBlue");
                }
            }
            else if (scheme == WindowsSchemeKind.VistaGlass || scheme == WindowsSchemeKind.Windows7)
            {
                if (colorScheme == WindowsColorKind.Blue)
                {
                    StyleManager.ColorTint = Color.DarkBlue;
                }
                else if (colorScheme == WindowsColorKind.Black)
                {
                    StyleManager.ColorTint = Color.Black;
                }
                else if (colorScheme == WindowsColorKind.Silver)
                {
                    StyleManager.ColorTint = Color.Silver;
                }
            }
            else if (colorScheme == WindowsColorKind.Custom)
            {
                StyleManager.ColorTint = customColor;
            }

            // Ribbon texts are recased to suit the style. Office2013 under Metro gets upper case,
            // any non-Metro style goes through TextUtilities.ToTitleCaseWithAccelerator, and other
            // Metro schemes keep their texts unchanged. Texts are rewritten in place, so each pass
            // works on whatever casing the last one left.
            if (StyleManager.IsMetro(StyleManager.Style))
            {
                if (scheme == WindowsSchemeKind.Office2013)
                {
                    startButton.Text = startButton.Text.ToUpper();
                    foreach (BaseItem item in ribbonControl.Items)
                    {
                        // The exact type test means a subclass of ButtonItem is not handled as a
                        // button here. It can still be caught by the RibbonTabItem cast in the
                        // else branch.
                        if (item.GetType() == typeof(ButtonItem))
                        {
                            ButtonItem button = (ButtonItem)item;
                            button.Text = button.Text.ToUpper();
                        }
                        else
                        {
                            RibbonTabItem tab = item as RibbonTabItem;
                            if (tab != null)
                            {
                                tab.Text = tab.Text.ToUpper();
                            }
                        }
                    }
                }
                // Metro styles get a 9.25 pt Segoe UI strip font; the non-Metro branch sets the
                // font to null instead.
                ribbonControl.RibbonStripFont = new Font("Segoe UI", 9.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            }
            else
            {
                startButton.Text = TextUtilities.ToTitleCaseWithAccelerator(startButton.Text);
                foreach (BaseItem item in ribbonControl.Items)
                {
                    if (item.GetType() == typeof(ButtonItem))
                    {
                        ButtonItem button = (ButtonItem)item;
                        button.Text = TextUtilities.ToTitleCaseWithAccelerator(button.Text);
                    }
                    else
                    {
                        RibbonTabItem tab = item as RibbonTabItem;
                        if (tab != null)
                        {
                            tab.Text = TextUtilities.ToTitleCaseWithAccelerator(tab.Text);
                        }
                    }
                }
                ribbonControl.RibbonStripFont = null;
            }

            // Office2010 is the only scheme whose start button uses the orange colour table.
            startButton.ColorTable = scheme == WindowsSchemeKind.Office2010 ? eButtonColor.Orange : eButtonColor.Blue;

            Program.MainWindow.ResumeLayout();
        }

        /// <summary>
        /// Repaints the card panel from the stored code only; codes outside 0 to 4 leave the panel
        /// as it was. Named colours set both gradient stops to one fixed colour. Default binds the
        /// stops to the colour scheme's panel background parts, so the panel follows the theme.
        /// Custom reads CardPanelCustomColor.
        /// </summary>
        public void RefreshPanelColor()
        {

            CardPanelColorKind color = CardPanelColor();


            switch (color)
            {
                case CardPanelColorKind.Black:
                    cardPanel.Style.BackColor1.Color = System.Drawing.Color.Black;
                    cardPanel.Style.BackColor2.Color = System.Drawing.Color.Black;
                    break;

                case CardPanelColorKind.Blue:
                    Color blue = Color.FromArgb(255, 87, 118, 157);
                    cardPanel.Style.BackColor1.Color = blue;
                    cardPanel.Style.BackColor2.Color = blue;
                    break;

                case CardPanelColorKind.Silver:
                    Color silver = Color.FromArgb(255, 216, 216, 216);
                    cardPanel.Style.BackColor1.Color = silver;
                    cardPanel.Style.BackColor2.Color = silver;
                    break;

                case CardPanelColorKind.Default:
                    cardPanel.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
                    cardPanel.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
                    break;

                case CardPanelColorKind.Custom:
                    Color accentColor = CardPanelCustomColor();
                    cardPanel.Style.BackColor1.Color = accentColor;
                    cardPanel.Style.BackColor2.Color = accentColor;
                    break;
            }

        }

        // Performs all the adjustments needed to display a QAT, Style and image properly on startup.
        public void RestoreRibbonState()
        {
            // isRefreshing is raised before any control changes and lowered only at the end. Code
            // that reads IsRefreshing while these changes are being made therefore sees true.
            isRefreshing = true;
            Program.MainWindow.SuspendLayout();
            // Expansion, QAT layout and QAT position are applied first, then the style and panel
            // passes. The SuspendLayout inside RefreshRibbonStyle nests within this one, so the
            // window lays out once after all of them.
            ribbonControl.Expanded = Properties.Settings.Default.RibbonExpanded;
            ribbonControl.QatLayout = Properties.Settings.Default.QatLayout;
            ribbonControl.QatPositionedBelowRibbon = Properties.Settings.Default.QatBelowRibbon;
            RefreshRibbonStyle();
            RefreshPanelColor();
            // This class only ever shows the QAT customize item, and only for the Custom style; it
            // never hides it.
            if (WindowsStyle() == WindowsStyleKind.Custom)
            {
                qatCustomizeItem.Visible = true;
            }
            Program.MainWindow.ResumeLayout();
            isRefreshing = false;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Sets StyleManager.Style to the scheme's base style without a colour. For scheme values
        /// with no case, such as the density codes, the current style stays.
        /// </summary>
        private void ApplyBaseStyle()
        {

            switch (WindowsScheme())
            {
                case WindowsSchemeKind.Office2007:
                    StyleManager.Style = office2007Style;
                    break;

                case WindowsSchemeKind.Office2010:
                    StyleManager.Style = office2010Style;
                    break;

                case WindowsSchemeKind.Office2013:
                    StyleManager.Style = office2013Style;
                    break;

                case WindowsSchemeKind.Office2016:
                    StyleManager.Style = office2016Style;
                    break;

                case WindowsSchemeKind.VistaGlass:
                    StyleManager.Style = vistaGlassStyle;
                    break;

                case WindowsSchemeKind.Windows7:
                    StyleManager.Style = windows7Style;
                    break;
                
            }

        }

        /// <summary>
        /// Clamps the index the same way ApplyWindowsScheme does, then loads the image by name from
        /// Properties.Resources.ResourceLookup. Example: Circuit (3) loads "RibbonCircuit", while a
        /// stored 8 is clamped to -1 and clears the image.
        /// </summary>
        private void ApplyRibbonImage(RibbonImageKind ribbonImage)
        {
            int index = (int)ribbonImage;
            if (index < -1 || index >= ribbonImageNames.Length)
            {
                index = -1;
            }

            if (index == -1)
            {
                ribbonControl.BackgroundImage = null;
            }
            else
            {
                string imageName = ribbonImageNames[index];
                ribbonControl.BackgroundImage = (Image)Properties.Resources.ResourceLookup.GetObject(imageName);
            }
        }

        #endregion

        #endregion

        #region Enums

        /// <summary>
        /// Values are the ints stored in the WindowsScheme setting, so they must stay fixed. The
        /// aliases Windows, Classic and Metro compare equal to VistaGlass, Office2010 and
        /// Office2013 in every switch.
        /// </summary>
        public enum WindowsSchemeKind
        {
            VistaGlass = 0,
            Office2007 = 1,
            Office2010 = 2,
            Windows7 = 3,
            Office2013 = 4,
            Office2016 = 5,
            // Names of the newer theme menus for the schemes above.
            Windows = VistaGlass,
            Classic = Office2010,
            Metro = Office2013,
            // Schemes of the newer theme menus that no item sets.
            Native = 9,
            Dark = 10,
            // The density choices, kept in the same setting; ApplyWindowsScheme stores them and keeps the current look.
            Automatic = 11,
            Compact = 12,
            Normal = 13,
            Comfortable = 14,
            Spacious = 15,
            Touch = 16
        }

        /// <summary>
        /// Numbers are the stored WindowsColorScheme codes. Codes 5 and 8 match none of the
        /// branches in RefreshRibbonStyle, so they pick no style variant or tint there.
        /// </summary>
        public enum WindowsColorKind
        {
            Black = 0,
            Blue = 1,
            Silver = 2,
            Glass = 3,
            Custom = 4,
            // Colours of earlier versions, read only when their settings are migrated; the
            // Windows 7 ones are the black and blue of today.
            Windows7Black = Black,
            Windows7Blue = Blue,
            Office2007 = 5,
            Office2007InkBlue = 8,
            // Accent choices of the newer theme menus, by the colours above that they stand for.
            Default = Blue,
            Light = Silver,
            Dark = Black,
            WindowsAccent = Glass
        }

        /// <summary>
        /// Stored WindowsStyle codes. Code 3 (Custom) is what most Apply methods write to mark a
        /// hand-tuned look, and ApplyWindowsStyle checks for it before overwriting.
        /// </summary>
        public enum WindowsStyleKind
        {
            Complete = 0,
            Professional = 1,
            Simply = 2,
            Custom = 3,
            // Names of the newer theme menu for the styles above.
            Blend = Complete,
            Glass7and8 = Professional,
            Onyx = Simply,
            MostRecentlyUsed = Custom
        }

        /// <summary>
        /// Stored CardPanelColor codes, matched by ApplyCardPanelColor and RefreshPanelColor.
        /// Default is 0 and Black is 1, which differs from the numbering of WindowsColorKind.
        /// </summary>
        public enum CardPanelColorKind
        {
            Default = 0,
            Black = 1,
            Blue = 2,
            Silver = 3,
            Custom = 4,
            // Backgrounds of the newer background menu, by the colours above that they stand for.
            Light = Silver,
            Medium = Blue,
            Dark = Black
        }

        /// <summary>
        /// Values double as indexes into ribbonImageNames, in the same order, so adding an image
        /// means extending both lists together.
        /// </summary>
        public enum RibbonImageKind
        {
            None = -1,
            Calligraphy1 = 0,
            Calligraphy2 = 1,
            CircleAndStripes = 2,
            Circuit = 3,
            Geometry = 4,
            Spring = 5,
            Straws = 6,
            TreeRings = 7
        }

        #endregion

    }

}
