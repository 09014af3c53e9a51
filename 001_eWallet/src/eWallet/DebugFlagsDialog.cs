/*
 * Edits the debugging flags kept in the registry (Diagnostics.DebugFlags): the on/off flags on the
 * first tab and the numeric settings on the second. The controls start from the stored values; OK
 * writes every one back, Cancel writes nothing. The tab last shown is remembered. It runs as its
 * own small application (the debugflags argument), so a second start brings this window forward
 * through the single-instance helper passed in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalterioDotNetLibrary;
using DevComponents.DotNetBar;
using Diagnostics;

namespace eWallet
{
    /// <summary>
    /// Each flag is read from DebugFlags when the form opens and written back only by OK. The
    /// numeric settings follow the same rule.
    /// </summary>
    public class DebugFlagsDialog : OfficeForm
    {
        private TabControl tabControl;
        /// <summary>
        /// Item i of this list belongs to flags[i]. The constructor adds the items in array order,
        /// and OK relies on that order when it writes them back.
        /// </summary>
        private CheckedListBox checkedListFlags;
        private NumericUpDown numericLogSync;
        private NumericUpDown numericOverrideAutoPass;
        private ButtonX buttonOK;
        private ButtonX buttonCancel;

        /// <summary>
        /// The on/off flags by name, with how each is read and written.
        /// </summary>
        private static readonly Tuple<string, Func<bool>, Action<bool>>[] flags =
        {
            Flag("SkipLongUnitTests", () => DebugFlags.SkipLongUnitTests, v => DebugFlags.SkipLongUnitTests = v),
            Flag("EnableClipboardUnitTests", () => DebugFlags.EnableClipboardUnitTests, v => DebugFlags.EnableClipboardUnitTests = v),
            Flag("ExceptionOutsideApplicationRun", () => DebugFlags.ExceptionOutsideApplicationRun, v => DebugFlags.ExceptionOutsideApplicationRun = v),
            Flag("ExceptionMainThread", () => DebugFlags.ExceptionMainThread, v => DebugFlags.ExceptionMainThread = v),
            Flag("ExceptionOtherThread", () => DebugFlags.ExceptionOtherThread, v => DebugFlags.ExceptionOtherThread = v),
            Flag("ExceptionBonjourThread", () => DebugFlags.ExceptionBonjourThread, v => DebugFlags.ExceptionBonjourThread = v),
            Flag("ExceptionInExceptionHandler", () => DebugFlags.ExceptionInExceptionHandler, v => DebugFlags.ExceptionInExceptionHandler = v),
            Flag("CRuntimeErrorPureVirtual", () => DebugFlags.CRuntimeErrorPureVirtual, v => DebugFlags.CRuntimeErrorPureVirtual = v),
            Flag("CRuntimeErrorInvalidParameter", () => DebugFlags.CRuntimeErrorInvalidParameter, v => DebugFlags.CRuntimeErrorInvalidParameter = v),
            Flag("FixCardErrors", () => DebugFlags.FixCardErrors, v => DebugFlags.FixCardErrors = v),
            Flag("VersionOnTitleBar", () => DebugFlags.VersionOnTitleBar, v => DebugFlags.VersionOnTitleBar = v),
            Flag("IgnoreBonjour", () => DebugFlags.IgnoreBonjour, v => DebugFlags.IgnoreBonjour = v),
            Flag("TimeoutAutoPassInfo", () => DebugFlags.TimeoutAutoPassInfo, v => DebugFlags.TimeoutAutoPassInfo = v),
            Flag("ForceOrdinalComparisonForSorting", () => DebugFlags.ForceOrdinalComparisonForSorting, v => DebugFlags.ForceOrdinalComparisonForSorting = v)
        };

        /// <summary>
        /// The BringToForeground subscription lasts as long as the helper passed in. Each flag item
        /// starts checked or unchecked from its read delegate.
        /// </summary>
        public DebugFlagsDialog(OneApplicationInstance applicationInstance)
        {
            InitializeComponent();
            applicationInstance.BringToForeground += new BringToForegroundEventHandler(OnBringToForeground);
            for (int i = 0; i < flags.Length; i++)
                checkedListFlags.Items.Add(flags[i].Item1, flags[i].Item2());
            // The stored value is raised to 0 first. NumericUpDown's Minimum is 0, and Value
            // rejects anything below it. For example, a stored -5 shows as 0, and OK would then
            // save 0.
            numericLogSync.Value = Math.Max(0, DebugFlags.LogSync);
            numericOverrideAutoPass.Value = Math.Max(0, DebugFlags.OverrideAutoPass);
            // The stored tab index is clamped to the tabs that exist. With two tabs, a stored 7
            // selects 1 and a stored -2 selects 0.
            tabControl.SelectedIndex = Math.Min(Math.Max(DebugFlags.DebugFlagsActiveTab, 0), tabControl.TabCount - 1);
        }

        /// <summary>
        /// Packs a flag's name, reader and writer so the flags array can be written as one short
        /// line per flag.
        /// </summary>
        private static Tuple<string, Func<bool>, Action<bool>> Flag(string name, Func<bool> read, Action<bool> write)
        {
            return Tuple.Create(name, read, write);
        }

        /// <summary>
        /// Raised by a later start of the dialog, possibly on another thread.
        /// </summary>
        private void OnBringToForeground(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, so a request that arrives before the handle
            // exists is dropped. BeginInvoke moves the work to the form's own thread and does not
            // wait for it.
            if (IsHandleCreated)
                BeginInvoke(new Action(() => OneApplicationInstance.BringFormToFront(this)));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Index i of the list and of flags line up, because the items were added in array
            // order and the list is not sorted.
            for (int i = 0; i < flags.Length; i++)
                flags[i].Item3(checkedListFlags.GetItemChecked(i));
            // The casts fit in an int, because both controls run from 0 to int.MaxValue with whole
            // steps.
            DebugFlags.LogSync = (int)numericLogSync.Value;
            DebugFlags.OverrideAutoPass = (int)numericOverrideAutoPass.Value;
            // Close raises FormClosed, which saves the selected tab after the values.
            Close();
        }

        private void DebugFlagsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This runs however the window closes (OK, Cancel or the title bar), so the tab is
            // remembered even when the values are not saved.
            DebugFlags.DebugFlagsActiveTab = tabControl.SelectedIndex;
        }

        private void InitializeComponent()
        {
            tabControl = new TabControl { Name = "tabControl", Location = new Point(12, 12), Size = new Size(336, 300) };
            TabPage tabFlags = new TabPage("Flags");
            TabPage tabValues = new TabPage("Values");
            checkedListFlags = new CheckedListBox { Name = "checkedListFlags", Dock = DockStyle.Fill, CheckOnClick = true };
            numericLogSync = new NumericUpDown { Name = "numericLogSync", Location = new Point(160, 12), Size = new Size(80, 20), Maximum = int.MaxValue };
            numericOverrideAutoPass = new NumericUpDown { Name = "numericOverrideAutoPass", Location = new Point(160, 42), Size = new Size(80, 20), Maximum = int.MaxValue };
            tabFlags.Controls.Add(checkedListFlags);
            tabValues.Controls.Add(new LabelX { Text = "LogSync:", Location = new Point(12, 12), Size = new Size(140, 20) });
            tabValues.Controls.Add(new LabelX { Text = "OverrideAutoPass:", Location = new Point(12, 42), Size = new Size(140, 20) });
            tabValues.Controls.AddRange(new Control[] { numericLogSync, numericOverrideAutoPass });
            tabControl.TabPages.AddRange(new TabPage[] { tabFlags, tabValues });
            buttonOK = new ButtonX { Name = "buttonOK", Text = "OK", Location = new Point(192, 322), Size = new Size(75, 24) };
            buttonCancel = new ButtonX { Name = "buttonCancel", Text = "Cancel", Location = new Point(273, 322), Size = new Size(75, 24) };
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.Click += (sender, e) => Close();
            FormClosed += new FormClosedEventHandler(DebugFlagsDialog_FormClosed);

            Controls.AddRange(new Control[] { tabControl, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(360, 358);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "DebugFlagsDialog";
            Text = "eWallet Debug Flags";
        }
    }
}
