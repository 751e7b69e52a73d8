/*
 * Holds the rectangles of a gauge body and its four corner control boxes as public fields.
 */
using System.Drawing;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class GaugeEditBoxInfo
    {
        public RectangleF GaugeRect;
        public RectangleF TopLeftControlBox;
        public RectangleF TopRightControlBox;
        public RectangleF BottomLeftControlBox;
        public RectangleF BottomRightControlBox;
    }
}
