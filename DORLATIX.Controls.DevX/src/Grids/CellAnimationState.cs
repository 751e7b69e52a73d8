/*
 * Holds one cell animation's settings and progress: the grid points it affects, its type, start
 * time, duration, step interval and whether it has finished.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DORLATIX.Controls.DevX.Grids
{
    public class CellAnimationState
    {

        public IEnumerable<Point> Cells { get; set; }
        public TimeSpan Duration { get; set; }
        public AnimationType AnimationType { get; set; }
        public DateTime AnimationStart { get; set; }
        public TimeSpan Interval { get; set; }
        public bool Finished { get; set; }
    }
}
