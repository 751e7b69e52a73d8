namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>
    /// Colouring of data cells by value, from blue (lowest) to red (highest). With AutoValues the
    /// range is the cells' own lowest to highest value; AutoCenterValue is where the scale is
    /// centred when non-zero; Clamp keeps values outside the range at the end colours; a blank
    /// (NaN) cell gets NanColor.
    /// </summary>
    public class ValueColoringAppearance
    {
        public float AutoCenterValue { get; set; }
        public bool AutoValues { get; set; } = true;
        public bool Clamp { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public System.Drawing.Color NanColor { get; set; } = System.Drawing.Color.White;
    }
}
