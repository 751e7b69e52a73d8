namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>Everything a grid's painters read about how to draw it.</summary>
    public class GridAppearance
    {
        public CellAppearance Cells { get; } = new CellAppearance();
        public CellTargetAppearance CellTarget { get; } = new CellTargetAppearance();
        public CellTracingAppearance CellTracing { get; } = new CellTracingAppearance();
        public CellTracingAppearance LoadControlCellTracing { get; } = new CellTracingAppearance();
        public HeaderAppearance HeaderCells { get; } = new HeaderAppearance();
        public HighlightAppearance HeaderHighlighting { get; } = new HighlightAppearance();
        public HighlightAppearance Highlighting { get; } = new HighlightAppearance();
        public SelectionAppearance Selections { get; } = new SelectionAppearance();
        public ShadowAppearance Shadow { get; } = new ShadowAppearance();
        public ValueColoringAppearance ValueColoring { get; } = new ValueColoringAppearance();
    }
}
