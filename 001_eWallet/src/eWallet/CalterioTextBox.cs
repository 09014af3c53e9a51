using System;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar.Controls;

namespace eWallet
{
    public class CalterioTextBox : TextBoxX
    {
        private bool _AllowNumbersOnly;
        private bool _Initializing;

        private const int WM_LBUTTONDBLCLK = 0x0203;


        private void WmLButtonDblClk(ref Message m)
        {
            if (String.IsNullOrEmpty(Text))
                return;

            if (Text.Trim().Length == 0)
                return;

            int x = NAIboCWO2UxrObq9ugb.Utilities.GetLowWord(m.LParam.ToInt32());
            int y = NAIboCWO2UxrObq9ugb.Utilities.GetHighWord(m.LParam.ToInt32());

            int start = GetCharIndexFromPosition(new Point(x, y));
            for (; start >= 0 && IsDelimiter(Text[start]); start--) ;
            int end = start;
            for (; start >= 0 && !IsDelimiter(Text[start]); start--) ;
            SelectionStart = start + 1;
            start = end + 1;
            for (; start < Text.Length && !IsDelimiter(Text[start]); start++) ;
            SelectionLength = start - SelectionStart;
        }


        private bool IsDelimiter(char p)
        {
            return p == ' ' || p == '\r' || p == '\n' || p == '\t';
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                WmLButtonDblClk(ref m);
                return;
            }

            base.WndProc(ref m);
        }

        public CalterioTextBox()
        {
        }

        public CalterioTextBox(bool fNumbersOnly)
        {
            _AllowNumbersOnly = fNumbersOnly;
        }

        public bool AllowNumbersOnly
        {
            set { _AllowNumbersOnly = value; }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (_AllowNumbersOnly)
            {
                if (!Char.IsDigit(e.KeyChar) && (e.KeyChar != 8))
                {
                    e.Handled = true;
                }
            }
        }

        public bool Initializing
        {
            get { return _Initializing; }
            set { _Initializing = value; }
        }

        public int? IntValue
        {
            get
            {
                int value;
                if (!Int32.TryParse(Text, out value))
                    return null;
                return value;
            }
        }

        public decimal? DecimalValue
        {
            get
            {
                decimal value;
                if (!Decimal.TryParse(Text, out value))
                    return null;
                return value;
            }
        }
    }
}
