using System.Drawing;

namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>The target cell marker and its header indicators.</summary>
    public class CellTargetAppearance
    {
        public Color BorderColor { get; set; } = SystemColors.HotTrack;
        public Color Color { get; set; } = SystemColors.ControlText;
        public Size HeaderIndicatorSize { get; set; } = new Size(8, 12);
        public Color ShadowColor { get; set; } = SystemColors.ButtonShadow;
        public int ShadowOffset { get; set; } = 2;
        public bool ShowIndicator { get; set; } = true;
        public Size TargetIndicatorSize { get; set; } = new Size(30, 30);
        public int TargetIndicatorWidth { get; set; } = 6;
    }
}
