namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>Highlighted cells or headers; drawn only when Enabled.</summary>
    public class HighlightAppearance : BasicAppearance
    {
        public bool Enabled { get; set; } = true;
    }
}
