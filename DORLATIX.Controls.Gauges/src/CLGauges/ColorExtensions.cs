namespace DORLATIX.Controls.Gauges.CLGauges
{
    using System;
    using System.Drawing;

    internal static class ColorExtensions
    {
        /// <summary>
        /// The colour made darker (amount below 0, -1 is black) or lighter (above 0, 1 is white)
        /// by that fraction; alpha is kept.
        /// </summary>
        public static Color Adjust(this Color color, float amount)
        {
            amount = Math.Max(-1f, Math.Min(1f, amount));
            int Channel(int c) => (int)Math.Round(amount < 0 ? c * (1 + amount) : c + (255 - c) * amount);
            return Color.FromArgb(color.A, Channel(color.R), Channel(color.G), Channel(color.B));
        }
    }
}
