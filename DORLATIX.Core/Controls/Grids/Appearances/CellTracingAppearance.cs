using System.Drawing;

namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>The trace of the operating point over the cells: dots, lines, live marker, header indicators.</summary>
    public class CellTracingAppearance
    {
        public Color BorderColor { get; set; } = SystemColors.HotTrack;
        public int CellTraceReticleLineThickness { get; set; } = 1;
        public Color Color { get; set; } = SystemColors.ControlText;
        public int DotDiameter { get; set; } = 5;
        public Size IndicatorSize { get; set; } = new Size(8, 12);
        public Color LineColor { get; set; } = SystemColors.ControlText;
        public int LineWidth { get; set; } = 1;
        public Size LiveIndicatorSize { get; set; } = new Size(15, 15);
        public int LiveIndicatorWidth { get; set; } = 3;
        public Color ShadowColor { get; set; } = SystemColors.ButtonShadow;
        public int ShadowOffset { get; set; } = 2;
        public bool ShowDots { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowLine { get; set; } = true;
        public bool ShowXIndicator { get; set; } = true;
        public bool ShowYIndicator { get; set; } = true;
    }
}
