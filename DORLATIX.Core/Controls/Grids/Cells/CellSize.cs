namespace DORLATIX.Controls.Grids.Cells
{
    /// <summary>
    /// The size of a grid's cells: Width x Height, or, where AutoSizeWidth / AutoSizeHeight is set,
    /// the widest text / the font's height kept between the Auto*Min and Auto*Max limits.
    /// </summary>
    public class CellSize
    {
        public int Width { get; set; } = 50;
        public int Height { get; set; } = 20;
        public int HeaderWidth { get; set; } = 50;
        public int HeaderHeight { get; set; } = 20;
        public bool AutoSizeWidth { get; set; } = true;
        public bool AutoSizeHeight { get; set; } = true;
        public int AutoWidthMin { get; set; } = 40;
        public int AutoWidthMax { get; set; } = int.MaxValue;
        public int AutoHeightMin { get; set; }
        public int AutoHeightMax { get; set; } = int.MaxValue;
    }
}
