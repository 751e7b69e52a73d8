namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>Data cells: drawn with rounded corners when Rounded.</summary>
    public class CellAppearance : BasicAppearance
    {
        public bool Rounded { get; set; }
    }
}
