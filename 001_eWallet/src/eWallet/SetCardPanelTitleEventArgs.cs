/*
 * Immutable event data carrying a card's name, an optional card kind that may be null, and a
 * flex-view flag, all set once in the constructor and exposed read-only.
 */
using System;
using DBWalletDotNet;

namespace eWallet
{
	public class SetCardPanelTitleEventArgs : EventArgs
	{
		public SetCardPanelTitleEventArgs(string name, CardKind? kind, bool isFlexView)
		{
			cardName = name;
			cardKind = kind;
			isFlexViewValue = isFlexView;
		}

		public string CardName => cardName;

		public CardKind? CardKind => cardKind;

		public bool IsFlexView => isFlexViewValue;

		private string cardName;
		private CardKind? cardKind;
		private bool isFlexViewValue;
	}
}
