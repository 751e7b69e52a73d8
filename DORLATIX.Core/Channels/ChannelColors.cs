using System.Drawing;

namespace DORLATIX.Channels
{
    /// <summary>
    /// The colour each open log file is drawn in: a primary colour for left-axis (and grid)
    /// traces and a lighter secondary one for right-axis traces. Past the palette the colours repeat.
    /// </summary>
    public static class ChannelColors
    {
        private static readonly Color[] primary =
        {
            Color.FromArgb(198, 0, 0), Color.FromArgb(0, 0, 198), Color.FromArgb(0, 128, 0), Color.FromArgb(204, 102, 0),
            Color.FromArgb(128, 0, 128), Color.FromArgb(0, 128, 128), Color.FromArgb(96, 96, 96), Color.FromArgb(153, 102, 51),
        };

        private static readonly Color[] secondary =
        {
            Color.FromArgb(255, 102, 102), Color.FromArgb(102, 153, 255), Color.FromArgb(102, 204, 102), Color.FromArgb(255, 178, 102),
            Color.FromArgb(204, 102, 204), Color.FromArgb(102, 204, 204), Color.FromArgb(168, 168, 168), Color.FromArgb(204, 170, 119),
        };

        public static Color GetPrimaryColor(byte fileIndex)
        {
            return primary[fileIndex % primary.Length];
        }

        public static Color GetSecondaryColor(byte fileIndex)
        {
            return secondary[fileIndex % secondary.Length];
        }
    }
}
