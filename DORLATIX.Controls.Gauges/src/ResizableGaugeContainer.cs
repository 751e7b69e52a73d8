/*
 * Re-lays out the hosted gauges on every resize. Each gauge's X and width scale with the container
 * width, and its height comes from a per-type aspect ratio. Gauges are first sorted into 50
 * horizontal bands, according to which band lines cross their current bounds. The bands are then
 * walked top to bottom, and each gauge not yet placed is stacked under a gauge found in the
 * nearest occupied band above it, or falls back to its relative Y scaled by height.
 * ResizableGaugeHolder carries this per-pass state, and a fresh set is built on every call, so the
 * placed flags start cleared each time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;

namespace DORLATIX.Controls.Gauges
{
    public class ResizableGaugeContainer : CustomDevExGaugeContainer
    {
        /// <summary>
        /// Per-pass wrapper around a GaugeHolder, holding the band indices and placed flag that
        /// simpleResize needs while it moves gauges.
        /// </summary>
        public class ResizableGaugeHolder
        {
            /// <summary>
            /// Set once the gauge gets new bounds, so a gauge crossing several bands is placed only
            /// at the first band that reaches it.
            /// </summary>
            public bool resized;
            /// <summary>
            /// Indices (0 to 49) of the band lines that crossed the gauge's bounds before any gauge
            /// moved in this pass.
            /// </summary>
            public List<int> intersections;
            public Point gaugeCenter;
            public GaugeHolder holder;

            public ResizableGaugeHolder(GaugeHolder h)
            {
                resized = false;

                holder = h;

                intersections = new List<int>();

                // Midpoint of the bounds, e.g. Left 10 and Right 110 give X = 100 / 2 + 10 = 60.
                gaugeCenter = new Point(((h.Gauge.Bounds.Right - h.Gauge.Bounds.Left) / 2 + h.Gauge.Bounds.Left), ((h.Gauge.Bounds.Bottom - h.Gauge.Bounds.Top) / 2 + h.Gauge.Bounds.Top));
            }

            public void updateCenter()
            {
                gaugeCenter = new Point(((holder.Gauge.Bounds.Right - holder.Gauge.Bounds.Left) / 2 + holder.Gauge.Bounds.Left), ((holder.Gauge.Bounds.Bottom - holder.Gauge.Bounds.Top) / 2 + holder.Gauge.Bounds.Top));
            }
        }

        private System.ComponentModel.IContainer components = null;

        public ResizableGaugeContainer()
        {
            // Keeps the container from shrinking below 200 by 300 pixels, the smallest size the
            // layout below is computed from.
            this.MinimumSize = new Size(200, 300);
        }

        protected override void OnResize(EventArgs e)
        {
            // Normal code to move and resize gauges by percentage of gauge size while anchored to width
            simpleResize();
        }

        public void simpleResize()
        {
            // Get list of ResizableGaugeHolders
            List<ResizableGaugeContainer.ResizableGaugeHolder> resizableGaugeList = new List<ResizableGaugeHolder>();
            foreach (GaugeHolder h in this.GaugeHolders)
            {
                resizableGaugeList.Add(new ResizableGaugeHolder(h));
            }

            // Prepare list of intersections
            for (int index = 0; index < 50; index++)
            {
                // enough checks to cover the entire view
                foreach (ResizableGaugeHolder r in resizableGaugeList)
                {
                    // Band line y is index × 4% of Height: with Height 500, index 10 tests y =
                    // 200, and the 50 lines reach 1.96 × Height. All bands are collected before
                    // any gauge moves, so they reflect the old layout.
                    if (doesIntersectHorizontal(r.holder, Convert.ToInt32(index * .04 * this.Height)))
                    {
                        r.intersections.Add(index);
                    }
                }
            }

            // resize every gauge
            for (int index = 1; index < 50; index++)
            {
                List<ResizableGaugeContainer.ResizableGaugeHolder> intersectsWith = new List<ResizableGaugeHolder>();

                // Gauges crossed by the current band. This loop starts at 1, so band 0 is reached
                // only as a band above.
                List<ResizableGaugeContainer.ResizableGaugeHolder> mgs = resizableGaugeList.FindAll(h => h.intersections.Exists(j => j == index));

                if (index > 0)
                {
                    intersectsWith = resizableGaugeList.FindAll(h => h.intersections.Exists(j => j == index - 1));
                }

                foreach (ResizableGaugeContainer.ResizableGaugeHolder m in mgs)
                {
                    if (!m.resized)
                    {
                        if (index > 0)
                        {
                            int woop = index - 1;
                            ResizableGaugeHolder upMostGouge = null;
                            // Walks upward from the band just above until some band holds a gauge,
                            // then takes the first such gauge in GaugeHolders order. Its current
                            // Bounds, possibly already moved in this pass, give the Y.
                            while (woop >= 0 && upMostGouge == null)
                            {
                                intersectsWith = resizableGaugeList.FindAll(h => h.intersections.Exists(j => j == woop));
                                if (intersectsWith.Count > 0)
                                {
                                    upMostGouge = intersectsWith[0];
                                }
                                woop--;
                            }
                            if (upMostGouge != null)
                            {
                                float relAspectRatio = getAspectRatio(m.holder);

                                // Stacks the gauge below that one with a gap of Width / 20, e.g.
                                // 20 px at width 400. A 300 px wide digital gauge gets a height of
                                // 300 × 0.33 = 99 px.
                                m.holder.Gauge.Bounds = new Rectangle(
                                Convert.ToInt32(m.holder.RelativeBounds.X * this.Width), // X
                                Convert.ToInt32(upMostGouge.holder.Gauge.Bounds.Bottom + (this.Width / 20f)), // Y
                                Convert.ToInt32(m.holder.RelativeBounds.Width * this.Width), // Width
                                Convert.ToInt32(m.holder.RelativeBounds.Width * this.Width * relAspectRatio));
                                m.updateCenter();
                                m.resized = true;
                            }
                        }
                        // Reached when no band above holds any gauge: the gauge keeps its relative
                        // Y, scaled by Height rather than Width.
                        if (!m.resized)
                        {
                            float asr = getAspectRatio(m.holder);
                            m.holder.Gauge.Bounds = new Rectangle(
                                Convert.ToInt32(m.holder.RelativeBounds.X * this.Width), // X
                                Convert.ToInt32(m.holder.RelativeBounds.Y * this.Height), // Y
                                Convert.ToInt32(m.holder.RelativeBounds.Width * this.Width), // Width
                                Convert.ToInt32(m.holder.RelativeBounds.Width * this.Width * asr));
                            m.updateCenter();
                            m.resized = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Height-to-width factor: 1 for circular gauges, 0.33 for digital gauges and 1 for any
        /// other gauge type.
        /// </summary>
        public float getAspectRatio(GaugeHolder holder)
        {
            float ar = 1f;
            if (holder.Gauge is CircularGauge) { ar = 1.0f; }
            if (holder.Gauge is DigitalGauge) { ar = .33f; }
            return ar;
        }

        /// <summary>
        /// True only when the line at y = height passes strictly inside the gauge; a line exactly
        /// on Top or Bottom does not count.
        /// </summary>
        public bool doesIntersectHorizontal(GaugeHolder holder, int height)
        {
            bool intersects = false;
            if (holder.Gauge.Bounds.Top < height)
            {
                if (holder.Gauge.Bounds.Bottom > height)
                {
                    intersects = true;
                }
            }
            return intersects;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
