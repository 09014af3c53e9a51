/*
 * Draws an emoji as a square card icon: the emoji is measured, scaled to fill the square and drawn
 * centred and anti-aliased on a transparent bitmap. When nothing can be drawn it returns null and
 * CardIcons falls back to its own plain drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Text;

namespace eWallet
{
    internal static class CardIconsCpp
    {
        /// <summary>
        /// Font asked for first; where it is missing GDI+ picks another installed font.
        /// </summary>
        private const string EmojiFontName = "Segoe UI Emoji";

        /// <summary>
        /// Returns a size × size bitmap of the emoji, or null for empty text, a size below 1, or
        /// when the text measures as nothing.
        /// </summary>
        public static Bitmap RenderEmojiIcon(string emoji, int size)
        {
            if (string.IsNullOrEmpty(emoji) || size < 1)
            {
                return null;
            }

            try
            {
                using (Font probe = new Font(EmojiFontName, size, GraphicsUnit.Pixel))
                using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
                {
                    SizeF measured;
                    using (Bitmap scratch = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(scratch))
                    {
                        measured = g.MeasureString(emoji, probe, PointF.Empty, format);
                    }

                    if (measured.Width <= 0 || measured.Height <= 0)
                    {
                        return null;
                    }

                    // Shrink the font so the longer side of the drawn text fits the square.
                    float scale = size / Math.Max(measured.Width, measured.Height);
                    using (Font font = new Font(EmojiFontName, Math.Max(1f, size * scale), GraphicsUnit.Pixel))
                    {
                        Bitmap icon = new Bitmap(size, size);
                        using (Graphics g = Graphics.FromImage(icon))
                        {
                            g.Clear(Color.Transparent);
                            g.TextRenderingHint = TextRenderingHint.AntiAlias;
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            g.DrawString(emoji, font, Brushes.Black, new RectangleF(0, 0, size, size), format);
                        }
                        return icon;
                    }
                }
            }
            catch (ArgumentException)
            {
                // GDI+ could not make the font or the bitmap.
                return null;
            }
        }
    }
}
