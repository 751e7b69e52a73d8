using System;

namespace DORLATIX.Controls.Grids.Scrolling
{
    /// <summary>A scroll bar a grid places and reads: Value is the scrolled offset in pixels.</summary>
    public interface IGridScroller
    {
        int Maximum { get; set; }
        int Minimum { get; set; }
        int Value { get; set; }
        bool Visible { get; set; }
        int Top { get; set; }
        int Left { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        int SmallChange { get; set; }
        int LargeChange { get; set; }
        event EventHandler Scroll;
    }
}
