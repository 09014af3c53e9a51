/*
 * An immutable value that bundles how one card is drawn: the icon position, per-field display
 * data, and the background and text colours, all fixed by the constructor.
 */
using System.Drawing;
using DBWalletDotNet;

namespace eWallet {
    public struct CardDisplayData {
        private CardIconPosition _iconPosition;
        private Color _cardBackgroundColor;
        private Color _cardTextColour;
        private FieldDisplayData[] _fieldData;
        
        public CardDisplayData(CardIconPosition iconPosition, FieldDisplayData[] fieldData, Color cardBackColor, Color cardTextColor) {
            this._iconPosition = iconPosition;
            this._fieldData = fieldData;
            this._cardBackgroundColor = cardBackColor;
            this._cardTextColour = cardTextColor;
        }
        
        public CardIconPosition CardIconPosition {
            get {
                return this._iconPosition;
            }
        }
        
        /// <summary>
        /// Returns the stored array itself, so changes a caller makes to its elements are seen by
        /// every copy of this struct. On a default-constructed value it is null.
        /// </summary>
        public FieldDisplayData[] GetFieldData() {
            return this._fieldData;
        }
        
        public Color BackgroundColor {
            get {
                return this._cardBackgroundColor;
            }
        }
        
        public Color TextColor {
            get {
                return this._cardTextColour;
            }
        }
    }
}
