using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Gigasoft.ProEssentials;

namespace DORLATIX.Controls.Graph
{
    /// <summary>
    /// The suite's 2-D graph: a ProEssentials scientific graph of up to three stacked graphs
    /// (numGraphs), each with a left and a right Y axis over a shared X axis, plus what the suite
    /// adds: the visible ranges (AxisBounds, set through the Manual*Safe properties of the working
    /// axis), a cursor, a zoom history, and the trim and shift markers of the edit modes.
    /// </summary>
    public class CustomPeGraph : Pesgo
    {
        private AxisBounds[] axisBounds = { new AxisBounds(), new AxisBounds(), new AxisBounds() };
        private double cursorPosition;

        public CustomPeGraph()
        {
            ActionData = new EditModeActionData();
            EditState = new EditState();
        }

        #region Layout and ranges

        /// <summary>How many stacked graphs are shown (1 to 3).</summary>
        public int numGraphs { get; set; } = 1;

        /// <summary>The visible range of each of the three graphs (X is the same in all).</summary>
        public AxisBounds[] AxisBounds => axisBounds;

        /// <summary>Raised by AxisBoundsUpdated for each shown graph.</summary>
        public event MinMaxChangedHandler MinMaxChanged;

        /// <summary>Earlier ranges, latest on top, that CustomGraphUnZoom goes back to.</summary>
        public Stack<AxisBounds[]> ZoomHistory { get; } = new Stack<AxisBounds[]>();

        private AxisBounds Working => axisBounds[Math.Max(0, Math.Min(2, PeGrid.WorkingAxis))];

        /// <summary>
        /// The working axis's left Y range. The "safe" setters ignore values that are not finite
        /// numbers, so an empty channel's sentinels never reach the chart.
        /// </summary>
        public double ManualMinYSafe { get => Working.MinY; set { if (IsReal(value)) Working.MinY = value; } }
        public double ManualMaxYSafe { get => Working.MaxY; set { if (IsReal(value)) Working.MaxY = value; } }
        public double ManualMinRYSafe { get => Working.MinRY; set { if (IsReal(value)) Working.MinRY = value; } }
        public double ManualMaxRYSafe { get => Working.MaxRY; set { if (IsReal(value)) Working.MaxRY = value; } }

        /// <summary>The X range, the same for every graph.</summary>
        public double ManualMinXSafe
        {
            get => axisBounds[0].MinX;
            set { if (IsReal(value)) foreach (AxisBounds b in axisBounds) b.MinX = value; }
        }

        public double ManualMaxXSafe
        {
            get => axisBounds[0].MaxX;
            set { if (IsReal(value)) foreach (AxisBounds b in axisBounds) b.MaxX = value; }
        }

        private static bool IsReal(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && value != double.MaxValue && value != double.MinValue;
        }

        /// <summary>Tells the listeners the ranges of the first count graphs were set, and redraws.</summary>
        public void AxisBoundsUpdated(int count)
        {
            for (int i = 0; i < Math.Min(count, axisBounds.Length); i++)
                MinMaxChanged?.Invoke(axisBounds[i], i);
            Invalidate();
        }

        /// <summary>Goes back to the ranges before the last zoom, if any.</summary>
        public void CustomGraphUnZoom()
        {
            if (ZoomHistory.Count == 0)
                return;
            axisBounds = ZoomHistory.Pop();
            AxisBoundsUpdated(numGraphs);
        }

        #endregion

        #region Titles and text

        public string TopTitle { get; set; } = "";
        public string BottomTitle { get; set; } = "";

        /// <summary>True while X is time rather than a channel; TimeUnitsText is then its unit.</summary>
        public bool XaxisIsTime { get; set; }
        public string TimeUnitsText { get; set; } = "";

        /// <summary>Decimal places of the values the annotation tables show.</summary>
        public int AnnotationPrecision { get; set; } = 2;

        /// <summary>What a left press does in normal mode.</summary>
        public GraphMouseMode Mode { get; set; }

        /// <summary>True while the press being handled is on a table annotation (the user is moving it).</summary>
        public bool ClickedHotSpot { get; set; }

        #endregion

        #region Cursor

        public bool ShowCursor { get; set; } = true;

        /// <summary>The cursor's place on the X axis.</summary>
        public double CursorPosition
        {
            get => cursorPosition;
            set
            {
                if (value == cursorPosition)
                    return;
                cursorPosition = value;
                CursorPositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CursorPositionChanged;

        /// <summary>Redraws the cursor at CursorPosition.</summary>
        public void CustomGraphDrawCursor()
        {
            Invalidate();
        }

        #endregion

        #region Edit modes

        /// <summary>What a press on the plot does; changing it drops the markers.</summary>
        public eEditMode EditModeType
        {
            get => ActionData.EditMode;
            set
            {
                ResetEditModeState();
                ActionData.EditMode = value;
            }
        }

        public EditModeActionData ActionData { get; }

        public EditState EditState { get; }

        /// <summary>Drops the markers; the mode stays.</summary>
        public void ResetEditModeState()
        {
            EditState.State = eEditState.NoMarkerSet;
            ActionData.EditAreaDefined = false;
            ActionData.ShiftAmount = 0;
            Invalidate();
        }

        /// <summary>Places the shift mode's second marker at a position (the direction is the way it went).</summary>
        public void SetShiftModeSecondMarker(eCursorShiftDirection direction, double position)
        {
            if (EditState.State == eEditState.NoMarkerSet)
                return;
            EditState.SecondMarkerTime = position;
            ActionData.ShiftAmount = EditState.SecondMarkerTime - EditState.FirstMarkerTime;
            ActionData.EditAreaDefined = true;
            Invalidate();
        }

        /// <summary>Moves the shift mode's second marker by a step (from the first marker, until it has moved).</summary>
        public void MoveShiftModeSecondMarker(eCursorShiftDirection direction, double step)
        {
            double from = EditState.SecondMarkerTime;
            SetShiftModeSecondMarker(direction, direction == eCursorShiftDirection.Right ? from + step : from - step);
        }

        /// <summary>
        /// Before the edit menu opens: a trim acts on the side of the marker the menu was opened
        /// on (the mouse's last place).
        /// </summary>
        public void PrepareToDisplayContextMenu()
        {
            if (ActionData.EditMode == eEditMode.Trim && EditState.State != eEditState.NoMarkerSet)
                ActionData.EditRegion = XAt(PointToClient(MousePosition).X) < EditState.FirstMarkerTime ? eEditRegion.Before : eEditRegion.After;
        }

        /// <summary>Hides the X marker line while the edit menu paints over the graph.</summary>
        public void RemoveXaxisMarker()
        {
            Invalidate();
        }

        /// <summary>The first graph's plot area; the working axis is left as it was.</summary>
        private Rectangle FirstPlotRectangle()
        {
            int working = PeGrid.WorkingAxis;
            PeGrid.WorkingAxis = 0;
            Rectangle r = PeFunction.GetRectAxis();
            PeGrid.WorkingAxis = working;
            return r;
        }

        /// <summary>The X value at a horizontal pixel of the plot (from the first graph's range).</summary>
        private double XAt(int x)
        {
            Rectangle r = FirstPlotRectangle();
            if (r.Width <= 0)
                return axisBounds[0].MinX;
            return axisBounds[0].MinX + (x - r.Left) * (axisBounds[0].MaxX - axisBounds[0].MinX) / r.Width;
        }

        private int PixelAt(double value)
        {
            Rectangle r = FirstPlotRectangle();
            double span = axisBounds[0].MaxX - axisBounds[0].MinX;
            return span == 0 ? r.Left : r.Left + (int)((value - axisBounds[0].MinX) * r.Width / span);
        }

        /// <summary>
        /// A left press places the cursor (normal mode), the trim marker, or the shift markers
        /// (first the reference, then where it moves to).
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            double x = XAt(e.X);
            switch (ActionData.EditMode)
            {
                case eEditMode.Trim:
                    EditState.FirstMarkerTime = x;
                    EditState.State = eEditState.FirstMarkerIsSet;
                    ActionData.ReferenceTime = x;
                    ActionData.EditAreaDefined = true;
                    Invalidate();
                    break;
                case eEditMode.Shift:
                    if (EditState.State == eEditState.NoMarkerSet)
                    {
                        EditState.FirstMarkerTime = x;
                        EditState.SecondMarkerTime = x;
                        EditState.State = eEditState.FirstMarkerIsSet;
                        ActionData.ReferenceTime = x;
                        Invalidate();
                    }
                    else
                    {
                        SetShiftModeSecondMarker(x < EditState.FirstMarkerTime ? eCursorShiftDirection.Left : eCursorShiftDirection.Right, x);
                    }
                    break;
                default:
                    CursorPosition = x;
                    CustomGraphDrawCursor();
                    break;
            }
        }

        /// <summary>Draws the cursor and the edit markers over the chart.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int top = 0, bottom = Height;
            if (ActionData.EditMode == eEditMode.None)
            {
                if (ShowCursor)
                    e.Graphics.DrawLine(Pens.Black, PixelAt(CursorPosition), top, PixelAt(CursorPosition), bottom);
                return;
            }
            if (EditState.State != eEditState.NoMarkerSet)
                e.Graphics.DrawLine(Pens.Red, PixelAt(EditState.FirstMarkerTime), top, PixelAt(EditState.FirstMarkerTime), bottom);
            if (ActionData.EditMode == eEditMode.Shift && ActionData.EditAreaDefined)
                e.Graphics.DrawLine(Pens.Blue, PixelAt(EditState.SecondMarkerTime), top, PixelAt(EditState.SecondMarkerTime), bottom);
        }

        #endregion
    }
}
