/*
 * A horizontal slider control that paints its own track, fill bar, highlight and a centered value
 * label, and lets the user drag to set a DimensionedQuantity between Min and Max. OnPaint converts
 * Value to a fill fraction of the inner rectangle, and the mouse handlers convert an X position
 * back into a value in that same rectangle. isMouseDown ties the three mouse handlers together: a
 * press inside the bounds starts a drag, moves update Value while it is set, and release clears
 * it. The number of decimals shown and rounded to comes from Precision, or from the selected unit
 * when Precision is -1.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Controls.DevX
{
    public class SliderControl : DevExpress.XtraEditors.XtraUserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// -1 means no fixed precision, so the decimals of the unit selected for the value's
        /// storage unit type are used instead.
        /// </summary>
        [System.ComponentModel.DefaultValue(-1)]
        public int Precision { get; set; } = -1;
        public bool ShowLabel { get; set; }
        public Color SliderColor { get; set; }
        public Color SliderBackColor { get; set; }
        public event EventHandler ValueChanged;


        public bool PercentageMode { get; set; }
        public DimensionedQuantity Min { get; set; }
        public DimensionedQuantity Max { get; set; }
        /// <summary>
        /// Backing field for Value; OnMouseDown also reads it directly to pick the rounding
        /// precision from the current value's unit.
        /// </summary>
        DimensionedQuantity _Value = new DimensionedQuantity();
        /// <summary>
        /// Numeric format string used by OnPaint, rebuilt by the Value setter whenever the value
        /// changes.
        /// </summary>
        private String formatStr = "F";
        public DimensionedQuantity Value
        { get { return _Value; }
            set
            {
                // Setting an equal value raises no ValueChanged and triggers no repaint.
                if (!_Value.Equals(value))
                {
                    _Value = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                    // Invalidate only queues a repaint, so formatStr, which is computed below, is
                    // already updated when OnPaint runs.
                    Invalidate();
                    int Dec = Precision;
                    formatStr = "F";
                    if (Dec == -1)
                    {
                        if (_Value.StorageUnit != null)
                        {
                            var u = UnitsManager.GetSelectedUnit((UnitType)_Value.StorageUnit.GenericType);
                            if (u != null)
                                Dec = u.Decimals;
                        }
                    }
                    // For example, a selected unit with Decimals 2 gives "F2"; with no unit and
                    // Precision -1 the plain "F" format is kept.
                    if (Dec != -1)
                        formatStr = string.Format("F{0}", Dec);
                    else
                        formatStr = "F";
                }
            } }

        /// <summary>
        /// Area inside the padding, shrunk by 1 pixel so the right and bottom edges of the outline
        /// stay inside the client area; a 254 wide control with no padding gives width 253.
        /// </summary>
        System.Drawing.RectangleF CalcSliderBoundsRect()
        {
            return new RectangleF(Padding.Left, Padding.Top, Width - Padding.Size.Width - 1, Height - Padding.Size.Height - 1);
        }
        
        /// <summary>
        /// Insets the bounds by 1 pixel on every side; this is the track that both painting and
        /// mouse mapping use.
        /// </summary>
        System.Drawing.RectangleF CalcSliderRect()
        {
            var bounds = CalcSliderBoundsRect();
            return new RectangleF(bounds.Left + 1, bounds.Top + 1, bounds.Width - 2, bounds.Height - 2);
        }

        public SliderControl()
        {
            InitializeComponent();
            
            // With these styles all drawing happens in OnPaint into a double buffer, so repaints
            // during a drag do not flicker.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if(this.DesignMode)
            {
                // Gives the designer a visible 0 to 100 range at 30 when Min and Max are still
                // equal.
                if(Min.Equals(Max))
                {
                    Min = new DimensionedQuantity(0, null);
                    Max = new DimensionedQuantity(100, null);
                    Value = new DimensionedQuantity(30, null);
                }
            }
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            var rect = CalcSliderBoundsRect();
            
            var sliderRect = CalcSliderRect();

            // Fraction of the range covered by Value, in selected units; Value 30 with Min 0 and
            // Max 100 gives 0.3, so a 250 pixel track fills 75 pixels.
            float percentage = (float)((Value.AsSelectedUnit - Min.AsSelectedUnit) / (Max.AsSelectedUnit - Min.AsSelectedUnit));

            float fillCenter = (float)sliderRect.Width * percentage;
            var barRect = new RectangleF(sliderRect.Left, sliderRect.Top, fillCenter, sliderRect.Height);

            e.Graphics.DrawRoundedRectangle(Cache.GetPen(ForeColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), rect, 5);
            e.Graphics.FillRoundedRectangle(Cache.GetBrush(SliderBackColor), rect, 5);

            // At Min the bar has zero width and is not filled.
            if (barRect.Width > 0 && barRect.Height > 0)
            {
                e.Graphics.FillRoundedRectangle(Cache.GetBrush(SliderColor), barRect, 5);
            }
            // Highlight over the upper part of the bar: the bottom edge is pulled up by half the
            // height minus 3, so a 40 pixel bar gets a 23 pixel tall strip.
            var topRect = RectangleF.FromLTRB(barRect.Left + 2, barRect.Top + 1, barRect.Right - 2,
                barRect.Bottom - ((barRect.Height / 2) - 3));
            if (topRect.Width > 0 && topRect.Height > 0)
            {
                e.Graphics.FillRoundedRectangle(Cache.GetBrush(Color.FromArgb(60, Color.White)), topRect, 5);
                e.Graphics.DrawLine(Cache.GetPen(Color.FromArgb(40, Color.White), 3, System.Drawing.Drawing2D.DashStyle.Solid),
                    topRect.Left, topRect.Bottom - 1,
                    topRect.Right, topRect.Bottom - 1);
            }                

            // The abbreviation is appended only when the value carries a selected unit.
            string text = Value.AsSelectedUnit.ToString(formatStr);
            if (Value.SelectedUnit != null)
            {
                text += " " + Value.SelectedUnitAbbreviation;
            }
            
            var textSize = e.Graphics.MeasureString(text, this.Font);
            // Centers the label on the midpoint of the bounds, taken as half of each edge summed.
            var textRect = new RectangleF(rect.Left / 2 + rect.Right / 2 - textSize.Width / 2,
                rect.Top / 2 + rect.Bottom / 2 - textSize.Height / 2,
                textSize.Width, textSize.Height);
            textRect.Inflate(textSize.Width * 0.01f, textSize.Height * 0.01f);
            // The backing behind the text is lighter while dragging (alpha 55) than at rest (alpha
            // 100).
            e.Graphics.FillRoundedRectangle(Cache.GetBrush(Color.FromArgb(isMouseDown? 55 : 100, Color.Black)), textRect, 5);
            e.Graphics.DrawString(text, this.Font, System.Drawing.Brushes.White, textRect, new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            });
        }

        /// <summary>
        /// True between a press inside the bounds and the next mouse up; OnMouseMove only changes
        /// Value while it is set.
        /// </summary>
        bool isMouseDown = false;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var rect = CalcSliderBoundsRect();
            // Presses outside the bounds, such as in the padding, start no drag.
            if (rect.Contains(e.Location))
            {
                isMouseDown = true;
                rect = CalcSliderRect();
                // Maps X to a fraction of the track: with Left 1 and Width 250, X 126 gives 0.5,
                // which over Min 0 and Max 100 yields 50.
                float percentage = (e.X - rect.Left) / rect.Width;
                double range = Max.AsSelectedUnit - Min.AsSelectedUnit;
                double val = percentage * range + Min.AsSelectedUnit;
                if (val < Min.AsSelectedUnit)
                {
                    val = Min.AsSelectedUnit;
                }
                else if (val > Max.AsSelectedUnit)
                {
                    val = Max.AsSelectedUnit;
                }
                // The new value takes the unit selected for Max's storage unit type, or no unit
                // when Max has none.
                Unit newSelectedUnit = null;
                if (Max.StorageUnit != null)
                {
                    newSelectedUnit = UnitsManager.GetSelectedUnit((UnitType)Max.StorageUnit.GenericType);
                }
                int Dec = Precision;
                if (Dec == -1)
                {
                    if (_Value.StorageUnit != null)
                    {
                        var u = UnitsManager.GetSelectedUnit((UnitType)_Value.StorageUnit.GenericType);
                        if (u != null)
                            Dec = u.Decimals;
                    }
                }
                // With 1 decimal, 49.96 becomes 50.0 before it is stored.
                if (Dec != -1)
                {
                    val = Math.Round(val, Dec);
                }
                Value = new DimensionedQuantity(val, newSelectedUnit);
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Repaints so the label backing returns to its darker rest state.
            isMouseDown = false;
            this.Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only the drag flag is checked, so moving past either end keeps updating and the
            // clamp below pins the value to Min or Max; unlike OnMouseDown, no rounding to the
            // precision is done here.
            if (isMouseDown == true)
            {
                var rect = CalcSliderRect();
                float percentage = (e.X - rect.Left) / rect.Width;
                double range = Max.AsSelectedUnit - Min.AsSelectedUnit;
                double val = percentage * range + Min.AsSelectedUnit;
                if (val < Min.AsSelectedUnit)
                {
                    val = Min.AsSelectedUnit;
                }
                else if (val > Max.AsSelectedUnit)
                {
                    val = Max.AsSelectedUnit;
                }
                Unit newSelectedUnit = null;
                if (Max.StorageUnit != null)
                {
                    newSelectedUnit = UnitsManager.GetSelectedUnit((UnitType)Max.StorageUnit.GenericType);
                }
                Value = new DimensionedQuantity(val, newSelectedUnit);
            }
            base.OnMouseMove(e);
        }
        private void labelControl1_Click(object sender, EventArgs e)
        {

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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SliderControl";
            this.Size = new System.Drawing.Size(254, 47);
            this.ResumeLayout(false);
        }
    }
}
