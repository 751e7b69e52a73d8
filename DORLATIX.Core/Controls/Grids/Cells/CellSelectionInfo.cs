namespace DORLATIX.Controls.Grids.Cells
{
    /// <summary>Which neighbours of a selected cell are selected too, so a shadow is drawn only at the selection's edge.</summary>
    public class CellSelectionInfo
    {
        public bool RightSelected { get; set; }

        public bool BottomSelected { get; set; }
    }
}
