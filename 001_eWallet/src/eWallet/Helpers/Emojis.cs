/*
 * Gives each emoji used as a card icon a number, which CardIcons turns into the key of its image
 * in the small icon list. The common emojis have fixed numbers; any other emoji gets the next free
 * number the first time it is looked up, so two different emojis never share a key.
 */
using System.Collections.Generic;

namespace eWallet
{
    internal static class Emojis
    {
        /// <summary>
        /// The emojis with fixed numbers, in number order.
        /// </summary>
        private static readonly List<string> known = new List<string>
        {
            "🙂", "😀", "😎", "❤", "⭐", "🔑", "🔒", "💳", "💰", "🏦",
            "🏠", "🚗", "✈", "📱", "💻", "📧", "🌐", "🎵", "🎮", "📷",
            "🏥", "💊", "🎓", "🛒", "🍔", "⚽", "🐶", "🐱", "🌳", "🌞"
        };

        private static readonly object sync = new object();

        /// <summary>
        /// Returns the number of the emoji, adding it to the table when it is new; null or empty
        /// text has no number and gives -1.
        /// </summary>
        public static int FindEmojiIndexByString(string emoji)
        {
            if (string.IsNullOrEmpty(emoji))
            {
                return -1;
            }

            lock (sync)
            {
                int index = known.IndexOf(emoji);
                if (index < 0)
                {
                    known.Add(emoji);
                    index = known.Count - 1;
                }
                return index;
            }
        }
    }
}
