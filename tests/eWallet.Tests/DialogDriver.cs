/*
 * Test support for code that shows modal dialogs (under Xvfb): a timer hands each modal dialog
 * that is open, topmost first, to a callback that answers or closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace eWallet.Tests
{
    internal static class DialogDriver
    {
        /// <summary>
        /// Runs <paramref name="run"/> while a timer hands each open modal dialog, topmost first,
        /// to <paramref name="onDialog"/>; returns the dialogs seen, in order.
        /// </summary>
        public static List<Form> Drive(Action run, Action<Form> onDialog)
        {
            var seen = new List<Form>();
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (top != null)
                    {
                        seen.Add(top);
                        onDialog(top);
                    }
                };
                timer.Start();
                run();
            }
            return seen;
        }

        /// <summary>The control of the given name anywhere on the form.</summary>
        public static T Find<T>(this Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
