/*
 * Layout values the card displays pass between files of namespace eWallet that do not import the
 * engine: how a field's label and value are aligned, and where a card's icon sits. They are
 * declared in that namespace so both kinds of file see them; CardIconPositionType holds the one
 * position the flex view compares with by that name.
 */
namespace eWallet
{
    /// <summary>Alignment of a field's label and value on a card.</summary>
    public enum FieldAlignment
    {
        Left,
        Center,
        Right,
        Justify,
        LeftLabelOverCenterValue,
        LeftLabelOverIndentValue,
        CenterLabelOverCenterValue
    }

    /// <summary>Where the icon of a card is drawn.</summary>
    public enum CardIconPosition
    {
        None,
        TopRight,
        BottomRight
    }

    /// <summary>The icon position the flex view compares with.</summary>
    public static class CardIconPositionType
    {
        public const CardIconPosition TopRight = CardIconPosition.TopRight;
    }
}
