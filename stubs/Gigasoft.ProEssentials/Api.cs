// Stand-in for the Gigasoft ProEssentials charting library (not served here): the flat calls on a chart's handle that push whole value arrays.
using System;

namespace Gigasoft.ProEssentials
{
    public static class Api
    {
        // The property numbers the 3-D graph manager pushes its X, Y and Z arrays with.
        private const int XData = 2135, YData = 2140, ZData = 2900;

        /// <summary>Sets a whole value array of a chart, laid out subset by subset (index = subset * Points + point).</summary>
        public static void PEvsetW(IntPtr hObject, int property, float[] values, int count)
        {
            PeChart chart = PeChart.FromHandle(hObject);
            if (chart == null) return;
            PeArray2D<double> target = property == XData ? chart.PeData.XValues : property == YData ? chart.PeData.YValues : property == ZData ? chart.PeData.ZValues : null;
            if (target == null) return;
            // The whole array is replaced, laid out by the Points last set.
            target.Clear();
            int points = Math.Max(1, chart.PeData.SetPoints);
            for (int k = 0; k < count; k++) target[k / points, k % points] = values[k];
        }

        /// <summary>Rebuilds the 3-D surface from the data: here it repaints.</summary>
        public static void PEreconstruct3dpolygons(IntPtr hObject)
        {
            PeChart.FromHandle(hObject)?.Invalidate();
        }
    }
}
