/*
 * Per-field layout state for one card field: an id fixed at construction, a field kind that
 * callers may replace later, and two ellipsis flags.
 */
using DBWalletDotNet;

namespace eWallet {
    public class CardFieldInfo {
        private bool _hasEllipsisOnLabel;
        private bool _hasEllipsisOnValue;
        private int _fieldID;
        private FieldKind _compactKind;
        
        /// <summary>
        /// The ellipsis flags are not constructor parameters. They start false and change only
        /// through their setters.
        /// </summary>
        public CardFieldInfo(int fieldID, FieldKind compactKind) {
            this._fieldID = fieldID;
            this._compactKind = compactKind;
        }
        
        public bool HasEllipsisOnLabel {
            get {
                return this._hasEllipsisOnLabel;
            }
            set {
                this._hasEllipsisOnLabel = value;
            }
        }
        
        public bool HasEllipsisOnValue {
            get {
                return this._hasEllipsisOnValue;
            }
            set {
                this._hasEllipsisOnValue = value;
            }
        }
        
        /// <summary>
        /// FieldId has no setter, so the id passed to the constructor stays fixed for the object's
        /// lifetime.
        /// </summary>
        public int FieldId {
            get {
                return this._fieldID;
            }
        }
        
        public FieldKind FieldKind {
            get {
                return this._compactKind;
            }
            set {
                this._compactKind = value;
            }
        }
    }
}
