using System.Drawing;

namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>Axis (header) cells and the shadow they cast.</summary>
    public class HeaderAppearance : BasicAppearance
    {
        public Color ShadowColor { get; set; } = SystemColors.ControlText;
        public int ShadowOpacity { get; set; } = 128;
        public int ShadowSize { get; set; } = 3;
    }
}
