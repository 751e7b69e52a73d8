/*
 * Horizontal bar control showing the newest sample of a leased channel against Min and Max. A
 * WinForms timer polls ChannelManager for that sample, discards it once it is over five seconds
 * old, and invalidates the panel. The paint handler maps the value onto a scale widened by half
 * the Min–Max span on each side, colors the bar by where the value falls, and marks Min and Max
 * with vertical lines. Values at or above Max flash between the above-max color and yellow,
 * showing WARNING in the yellow phase. Setting Channel swaps the lease, and Dispose clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DORLATIX.Channels;
using DevExpress.XtraEditors;
using DORLATIX.Channels.Units;

namespace DORLATIX.Controls.Gauges
{
    // This class also listens to a ChannelID.

    public class WarningGauge : XtraUserControl
    {
        private ChannelID _Channel;

        private System.ComponentModel.IContainer components = null;

        private LabelControl labelControl1;

        private PanelControl panelControl1;

        private System.Windows.Forms.Timer timer1;

        public Color BelowMinColor { get; set; }

        public Color InsideColor { get; set; }

        public Color AboveMaxColor { get; set; }

        public bool ShowValue { get; set; }

        /// <summary>
        /// Each assignment releases the lease held for the previous channel. For a non-null value
        /// it then creates a new lease and activates the channel on it so the timer can read
        /// samples; assigning null only releases.
        /// </summary>
        public ChannelID Channel
        {
            get { return _Channel; }
            set
            {
                // If previous value...
                if (_Channel != null)
                {
                    // Return the previous lease.
                    ChannelManager.ReleaseLease(leaseGuid);
                }

                _Channel = value;

                // If the new value is something other than null...
                if (value != null)
                {
                    // Create a new lease.
                    leaseGuid = ChannelManager.CreateLease(false);

                    // Activate whatever the new value is.
                    // This way, we get updates from the new value.
                    ChannelManager.Activate(leaseGuid, _Channel);
                }
            }
        }

        public WarningGauge()
        {
            InitializeComponent();

            BelowMinColor = Color.DeepSkyBlue;

            InsideColor = Color.LawnGreen;

            AboveMaxColor = Color.Red;
        }

        public LabelControl Label { get { return labelControl1; } }

        [DefaultValue(0)]
        public int Precision { get; set; } = 0;

        /// <summary>
        /// Lease created in the Channel setter; it is meaningful only while _Channel is non-null.
        /// </summary>
        private Guid leaseGuid;

        /// <summary>
        /// Last sample read by the timer, or null once it is more than five seconds old; the paint
        /// handler draws only from this.
        /// </summary>
        private Sample latestValue;

        public DimensionedQuantity Min { get; set; }

        public DimensionedQuantity Max { get; set; }

        /// <summary>
        /// Maps a value to an x offset across the panel's inner width, using a shown range that
        /// extends half the Min–Max span past each limit. With Min 0, Max 100 and width 200, the
        /// shown range is -50 to 150, so 0 maps to 50 px and 100 to 150 px.
        /// </summary>
        private int CalcPixel(double value)
        {
            double aValue = Min.AsSelectedUnit;
            double bValue = Max.AsSelectedUnit;

            double diff = bValue - aValue;

            double aShown = aValue - (diff * .5);
            double bShown = bValue + (diff * .5);

            return (int)Math.Round((panelControl1.Width - panelControl1.Padding.Size.Width) * ((value - aShown) / (bShown - aShown)));
        }

        private void panelControl1_Paint(object sender, PaintEventArgs e)
        {
            var displaySize = new Rectangle(panelControl1.Padding.Left, panelControl1.Padding.Top, panelControl1.Width - panelControl1.Padding.Size.Width, panelControl1.Height - panelControl1.Padding.Size.Height);

            int radius = 3;

            if (latestValue.IsValid())
            {
                double aValue = Min.AsSelectedUnit;
                double bValue = Max.AsSelectedUnit;

                double diff = bValue - aValue;

                double aShown = aValue - (diff * .5);
                double bShown = bValue + (diff * .5);

                int aPixel = CalcPixel(aValue);
                int bPixel = CalcPixel(bValue);

                double value = latestValue.Value;

                double actualValue = latestValue.Value;

                // The bar length is clamped to the shown range so the fill never runs past the
                // panel, while the color and printed text use the unclamped actualValue.
                value = Math.Min(bShown, value);
                value = Math.Max(aShown, value);

                int valuePixel = CalcPixel(value);

                // Color bands are: below Min; Min inclusive to Max exclusive; Max or above. The
                // first two also stop any flash.
                Color barColor = Color.Empty;

                // BELOW MIN
                if (actualValue < aValue)
                {
                    barColor = BelowMinColor;
                    flashOn = false;
                }
                // INSIDE LIMITS OF SAFETY
                else if (actualValue >= aValue && actualValue < bValue)
                {
                    barColor = InsideColor;
                    flashOn = false;
                }
                // OUT OF SAFETY LIMITS
                else
                {
                    // Flash between the above-max color and yellow
                    if (HighAccuracyTimer.Now - flashChangeTime >= TimeSpan.FromMilliseconds(250))
                    {
                        // Toggle the flash
                        flashChangeTime = HighAccuracyTimer.Now;

                        // Toggles at most every 250 ms, measured from flashChangeTime. Because
                        // this runs during paint, the flash advances only as the timer triggers
                        // repaints.
                        flashOn = !flashOn;
                    }

                    barColor = AboveMaxColor;
                    if(flashOn == true) { barColor = Color.Yellow; }
                }

                // A value at the start of the shown range maps to pixel 0 and draws no fill.
                if (valuePixel > 0)
                {
                    e.Graphics.FillRoundedRectangle(Cache.GetBrush(barColor), panelControl1.Padding.Left, panelControl1.Padding.Top, valuePixel, panelControl1.Height - panelControl1.Padding.Size.Height - 1, radius);
                }

                e.Graphics.DrawRoundedRectangle(Cache.GetPen(panelControl1.ForeColor, 1, DashStyle.Solid), new Rectangle(displaySize.X, displaySize.Y, displaySize.Width - 1, displaySize.Height - 1), radius);

                if(flashOn == true)
                {
                    var displayFont = Cache.GetFont(panelControl1.Appearance.Font.FontFamily, panelControl1.Appearance.Font.Size, FontStyle.Bold);
                    e.Graphics.DrawString("WARNING", displayFont, Cache.GetBrush(Color.Black), displaySize, new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    // Returns before the Min and Max marker lines, so they are not drawn during
                    // the yellow phase of a flash.
                    return;
                }
                else
                {
                    if (ShowValue)
                    {
                        string unitText = string.Empty;
                        // With no unit id the number is printed bare; otherwise the abbreviation
                        // of the currently selected unit for that unit type is appended.
                        if (latestValue.UnitId != null)
                        {
                            unitText = UnitsManager.GetSelectedUnitAbreviation((UnitType)latestValue.UnitId.GenericType);
                        }

                        // Precision sets the fixed-point digits, e.g. Precision 1 prints 12.34 as
                        // "12.3" followed by the unit text.
                        e.Graphics.DrawString(string.Format("{0}{1}", actualValue.ToString($"F{Precision}"), unitText), panelControl1.Appearance.Font, Cache.GetBrush(panelControl1.ForeColor), displaySize, new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    }
                }

                // Line for min
                e.Graphics.DrawLine(Cache.GetPen(panelControl1.ForeColor, 1f, DashStyle.Solid), aPixel, displaySize.Top, aPixel, displaySize.Bottom - 1);

                // Line for max
                e.Graphics.DrawLine(Cache.GetPen(panelControl1.ForeColor, 1f, DashStyle.Solid), bPixel, displaySize.Top, bPixel, displaySize.Bottom - 1);
            }
            else
            {
                // Shown whenever no sample is held, including after the five-second staleness
                // cutoff in the timer.
                e.Graphics.DrawString("No Data", panelControl1.Appearance.Font, Cache.GetBrush(panelControl1.ForeColor), displaySize, new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Sample mostRecentData;
            // If no channel is set or the read fails, the previous sample is kept and is still
            // subject to the staleness check below.
            if (Channel != null && ChannelManager.TryGetChannelLatestSample(Channel, 0, out mostRecentData))
            {
                latestValue = mostRecentData;
            }

            // Latest value isn't good.
            if (latestValue != null && HighAccuracyTimer.Now - latestValue.Time > TimeSpan.FromSeconds(5))
            {
                // A sample older than five seconds is dropped, so the panel falls back to "No
                // Data".
                latestValue = null;
            }

            // Redraw.
            panelControl1.Invalidate();
        }
        /// <summary>
        /// Starting at DateTime.MinValue makes the first paint at or above Max toggle the flash
        /// immediately.
        /// </summary>
        private DateTime flashChangeTime = DateTime.MinValue;
        private bool flashOn = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer1.Stop();
                timer1.Dispose();
                // Assigning null goes through the Channel setter, which releases the lease.
                Channel = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.timer1 = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl1.Location = new System.Drawing.Point(0, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.labelControl1.Size = new System.Drawing.Size(143, 18);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Warning Label";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 18);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(143, 7);
            this.panelControl1.TabIndex = 1;
            this.panelControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelControl1_Paint);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // WarningGauge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.labelControl1);
            this.Name = "WarningGauge";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.Size = new System.Drawing.Size(143, 30);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
