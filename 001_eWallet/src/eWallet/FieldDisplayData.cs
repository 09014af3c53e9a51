/*
 * Holds the display settings for one field: its id, font number, wrapping, alignment, label
 * visibility and label text, and whether the next field starts a new row. Every value is set by a
 * constructor and exposed through read-only properties.
 */
using System;
using DBWalletDotNet;

namespace eWallet
{
    public class FieldDisplayData
    {
        /// <summary>
        /// Named true values for the full constructor's wordWrap, showLabel and startRowAfterField
        /// arguments.
        /// </summary>
        public const bool FieldWrap = true;
        public const bool FieldShowLabel = true;
        public const bool NextFieldOnNewRow = true;

        public FieldDisplayData(int fieldId, int fontNumber, bool wordWrap, FieldAlignment alignment, bool showLabel, bool startRowAfterField, string label)
        {
            _fieldId = fieldId;
            _fontNumber = fontNumber;
            _wordWrap = wordWrap;
            _alignment = alignment;
            _showLabel = showLabel;
            _startRowAfterField = startRowAfterField;
            _label = label;
        }

        /// <summary>
        /// This constructor leaves WordWrap and ShowLabel false and Alignment at its default.
        /// StartRowAfterField stays true and Label stays empty through the initializers.
        /// </summary>
        public FieldDisplayData(int fieldId, int fontNumber)
        {
            _fieldId = fieldId;
            _fontNumber = fontNumber;
        }

        public int FieldId { get { return _fieldId; } }
        public int FontNumber { get { return _fontNumber; } }
        public bool WordWrap { get { return _wordWrap; } }
        public FieldAlignment Alignment { get { return _alignment; } }
        public bool ShowLabel { get { return _showLabel; } }
        public bool StartRowAfterField { get { return _startRowAfterField; } }
        public string Label { get { return _label; } }

        private int _fieldId;
        private int _fontNumber;
        private bool _wordWrap;
        private FieldAlignment _alignment;
        private bool _showLabel;
        /// <summary>
        /// These initializers run for both constructors. The full constructor then overwrites them,
        /// so a null label passed there stays null.
        /// </summary>
        private bool _startRowAfterField = true;
        private string _label = String.Empty;
    }
}
