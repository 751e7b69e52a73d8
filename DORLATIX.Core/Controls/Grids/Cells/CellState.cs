namespace DORLATIX.Controls.Grids.Cells
{
    /// <summary>Whether and by whom a cell's value was changed.</summary>
    public enum ChangeState
    {
        OK,
        ChangedByController,
        ChangedByUser,
    }

    /// <summary>How a cell is to be drawn: pointer over it, pressed, highlighted, selected, changed.</summary>
    public class CellState
    {
        public bool Hover { get; set; }

        public bool Pressed { get; set; }

        public bool Highlighted { get; set; }

        public bool Selected { get; set; }

        public ChangeState Change { get; set; }
    }
}
