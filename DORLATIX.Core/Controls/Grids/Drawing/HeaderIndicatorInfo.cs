using System.Drawing;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>The way a header indicator's triangle points.</summary>
    public enum IndicatorOrientation
    {
        Down,
        Right,
        Up,
        Left,
    }

    /// <summary>Where a header indicator's tip sits and which way it points.</summary>
    public struct HeaderIndicatorInfo
    {
        public Point Location;
        public IndicatorOrientation Orientation;
    }
}
