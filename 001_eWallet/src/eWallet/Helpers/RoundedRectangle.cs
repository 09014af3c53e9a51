/*
 * Builds the outline of a card with rounded corners, for clipping and filling card pictures. The
 * corner radius grows with the card, as a printed card's corners do.
 */
using System;
using System.Drawing.Drawing2D;

namespace eWallet
{
    internal static class RoundedRectangle
    {
        /// <summary>
        /// Corner radius as a part of the shorter side.
        /// </summary>
        private const int RadiusDivisor = 10;

        /// <summary>
        /// Returns a closed path from (0, 0) to (width, height) with rounded corners; a side of
        /// less than 2 pixels gives a plain rectangle.
        /// </summary>
        public static GraphicsPath Create(int width, int height)
        {
            GraphicsPath path = new GraphicsPath();
            int radius = Math.Min(width, height) / RadiusDivisor;

            if (radius < 1)
            {
                path.AddRectangle(new System.Drawing.Rectangle(0, 0, Math.Max(width, 0), Math.Max(height, 0)));
                return path;
            }

            int diameter = radius * 2;
            path.StartFigure();
            path.AddArc(0, 0, diameter, diameter, 180, 90);
            path.AddArc(width - diameter, 0, diameter, diameter, 270, 90);
            path.AddArc(width - diameter, height - diameter, diameter, diameter, 0, 90);
            path.AddArc(0, height - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
