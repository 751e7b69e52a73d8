using System.Drawing;

namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>Selected cells: raised by PopupHeight pixels over a shadow of ShadowColor at ShadowOpacity.</summary>
    public class SelectionAppearance : BasicAppearance
    {
        public int PopupHeight { get; set; } = 5;
        public Color ShadowColor { get; set; } = SystemColors.ControlText;
        public int ShadowOpacity { get; set; } = 32;
    }
}
