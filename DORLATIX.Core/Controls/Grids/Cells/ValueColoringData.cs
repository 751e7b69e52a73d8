using System.Drawing;

namespace DORLATIX.Controls.Grids.Cells
{
    /// <summary>The fill a cell gets from its value: a gradient from Color to Color2 at Opacity (0-255).</summary>
    public class ValueColoringData
    {
        public ValueColoringData(Color color, Color color2, int opacity)
        {
            Color = color;
            Color2 = color2;
            Opacity = opacity;
        }

        public Color Color { get; }

        public Color Color2 { get; }

        public int Opacity { get; }
    }
}
