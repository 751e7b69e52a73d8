using System.Drawing;

namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>The shadow cast by raised (selected) cells.</summary>
    public class ShadowAppearance
    {
        public Color Color { get; set; } = SystemColors.ControlText;
        public int Opacity { get; set; } = 128;
        public int Size { get; set; } = 3;
    }
}
