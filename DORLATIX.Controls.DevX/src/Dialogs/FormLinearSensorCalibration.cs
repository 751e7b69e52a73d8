/*
 * Dialog for calibrating a linear voltage sensor, such as a throttle position sensor, from live
 * channel samples. It takes a lease from ChannelManager and activates the channel assigned to
 * VoltageChannel. ChannelManager_ChannelChanged records the current voltage and, in auto-set mode,
 * widens the lowest and highest voltages seen; in manual mode the user types them into the spin
 * editors instead. A 10 ms timer repaints a bar with markers for the minimum, maximum and current
 * values. SyncRoot is shared between the sample handler, the channel property and painting.
 * OnShown subscribes to samples, and FormClosing deactivates the channel and unsubscribes.
 */
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX.Dialogs
{
    public partial class FormLinearSensorCalibration
        : XtraForm
    {

        /// <summary>
        /// Guards _VoltageChannel and the hand-off of CurrentVoltage between the sample handler,
        /// the VoltageChannel property and panelData_Paint.
        /// </summary>
        readonly object SyncRoot = new object();
        /// <summary>
        /// Created once in the constructor; every Activate and Deactivate call for this dialog
        /// passes it.
        /// </summary>
        Guid leaseGuid;

        /// <summary>
        /// The allowed range of 0 to 5 sets the scale of the painted bar, which matches the spin
        /// editors' MaxValue of 5. CurrentVoltage starts as NaN, so no current marker is drawn
        /// until a valid sample arrives.
        /// </summary>
        public FormLinearSensorCalibration()
        {
            this.MinAllowedVoltage = 0f;
            this.MaxAllowedVoltage = 5f;
            this.CurrentVoltage = double.NaN;

            leaseGuid = ChannelManager.CreateLease(false);

            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Forces manual mode on every show, whatever the checkbox default is, so the spin
            // editors are enabled and the reset buttons are disabled.
            AutoSetMode = false;
            ChannelManager.ChannelChanged += ChannelManager_ChannelChanged;
            this.timerPaintUpdate.Enabled = true;

            // Both seen voltages are still NaN at this point unless set by the caller, so the
            // comparison fails and OK stays disabled.
            UpdateOkEnabled();
        }

        public bool Inverse
        {
            get { return this.checkEditInverseCalibration.Checked; }
            set { this.checkEditInverseCalibration.Checked = value; }
        }

        /// <summary>
        /// Read inside the sample handler as well as by the UI handlers. DefaultValue only affects
        /// the designer, and the field itself starts false.
        /// </summary>
        volatile bool _AutoSetMode = false;
        [DefaultValue(true)]
        public bool AutoSetMode
        {
            get { return _AutoSetMode; }
            set
            {
                this._AutoSetMode = value;
                // The control updates run in a delegate passed to Antifreeze.AutoBeginInvoke_Async
                // rather than directly in the setter; the flag itself is stored before they run.
                Antifreeze.AutoBeginInvoke_Async(() =>
                {
                    // The handler is unhooked while Checked is written, so that setting the
                    // checkbox from here does not call back into this setter through
                    // checkEdit1_CheckedChanged.
                    this.checkEditAutoSetEnabled.CheckedChanged -= this.checkEdit1_CheckedChanged;
                    this.checkEditAutoSetEnabled.Checked = value;
                    this.checkEditAutoSetEnabled.CheckedChanged += this.checkEdit1_CheckedChanged;
                    // Auto mode enables the reset buttons and locks the spin editors; manual mode
                    // does the reverse.
                    this.simpleButtonResetMin.Enabled = value;
                    this.simpleButtonResetMax.Enabled = value;
                    this.spinEditMin.Enabled = !value;
                    this.spinEditMax.Enabled = !value;
                });

            }
        }

        ChannelID _VoltageChannel = null;
        /// <summary>
        /// Samples for any other channel are ignored. An invalid sample sets CurrentVoltage to NaN,
        /// which hides the current marker. In auto mode the range only widens. For example, if 1.2
        /// to 3.8 has been seen and 0.9 arrives, the minimum becomes 0.9 and the maximum is
        /// unchanged. While a bound is NaN, the first valid sample sets it.
        /// </summary>
        private void ChannelManager_ChannelChanged(ChannelID chanID, Channels.Sample sample)
        {
            lock (SyncRoot)
            {
                if (_VoltageChannel != null &&
                    _VoltageChannel.Equals(chanID))
                {
                    if (sample.IsValid())
                    {
                        CurrentVoltage = sample.Value;

                        if (AutoSetMode)
                        {
                            if (double.IsNaN(MinSeenVoltage) ||
                                CurrentVoltage < MinSeenVoltage)
                            {
                                // The delegate reads CurrentVoltage when it runs, not when this
                                // check was made. The setter writes the spin editor and the OK
                                // button.
                                Antifreeze.BeginInvoke_Async(()=>
                                {
                                    MinSeenVoltage = CurrentVoltage;
                                });
                            }
                            if (double.IsNaN(MaxSeenVoltage) ||
                                CurrentVoltage > MaxSeenVoltage)
                            {
                                Antifreeze.BeginInvoke_Async(()=>
                                {
                                    MaxSeenVoltage = CurrentVoltage;
                                });
                            }
                        }
                    }
                    else
                    {
                        CurrentVoltage = double.NaN;
                    }
                }
            }
        }

        public double MinAllowedVoltage { get; set; }
        public double MaxAllowedVoltage { get; set; }

        /// <summary>
        /// NaN means not set; the spin editor then shows no value.
        /// </summary>
        double _MinSeenVoltage = double.NaN;
        public double MinSeenVoltage
        {
            get { return _MinSeenVoltage; }
            set
            {
                // NaN never equals NaN, so assigning NaN always passes this check and clears the
                // editor again.
                if (value != this._MinSeenVoltage)
                {
                    if (double.IsNaN(value))
                    {
                        ((BaseEdit)this.spinEditMin).EditValue = null;
                    }
                    else
                    {
                        ((BaseEdit)this.spinEditMin).EditValue = value;
                    }

                    this._MinSeenVoltage = value;
                    // Re-evaluated after every change, so OK follows the latest pair of bounds.
                    UpdateOkEnabled();
                }
            }
        }

        double _MaxSeenVoltage = double.NaN;
        public double MaxSeenVoltage
        {
            get { return _MaxSeenVoltage; }
            set
            {
                if (value != this._MaxSeenVoltage)
                {
                    if (double.IsNaN(value))
                    {
                        ((BaseEdit)this.spinEditMax).EditValue = null;
                    }
                    else
                    {
                        ((BaseEdit)this.spinEditMax).EditValue = value;
                    }


                    this._MaxSeenVoltage = value;
                    UpdateOkEnabled();
                }
            }
        }

        /// <summary>
        /// OK is enabled only when min &lt; max. Any NaN makes the comparison false, so both bounds
        /// must be set. For example, 0.5 and 4.5 enable it, while 3.0 and 3.0 do not.
        /// </summary>
        private void UpdateOkEnabled()
        {
            if (this.MinSeenVoltage < this.MaxSeenVoltage)
            {
                this.simpleButtonOk.Enabled = true;
            }
            else
            {
                this.simpleButtonOk.Enabled = false;
            }
        }

        /// <summary>
        /// Written by the sample handler under SyncRoot; NaN means there is no valid sample.
        /// </summary>
        public double CurrentVoltage { get; set; }

        /// <summary>
        /// Changing the channel deactivates the old one on this dialog's lease before activating
        /// the new one. Null only deactivates, which is how FormClosing releases the channel.
        /// </summary>
        public ChannelID VoltageChannel
        {
            get
            {
                lock (SyncRoot)
                {
                    return this._VoltageChannel;
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    if (this._VoltageChannel != null)
                    {
                        ChannelManager.Deactivate(leaseGuid, this._VoltageChannel);
                    }

                    if (value != null)
                    {
                        // Stores a new ChannelID built from value. The sample handler matches
                        // incoming IDs with Equals, not by reference.
                        this._VoltageChannel = new ChannelID(value);
                        ChannelManager.Activate(leaseGuid, value);
                    }
                    else
                    {
                        this._VoltageChannel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Inverse decides which end counts as wide open. For example, with min 0.6 and max 4.4,
        /// normal gives WOT 4.4 and closed 0.6, while inverse gives WOT 0.6 and closed 4.4.
        /// </summary>
        public double WotVoltage
        {
            get
            {
                if (!Inverse)
                {
                    return this.MaxSeenVoltage;
                }
                return this.MinSeenVoltage;
            }
        }

        public double ClosedVoltage
        {
            get
            {
                if (!Inverse)
                {
                    return this.MinSeenVoltage;
                }
                return this.MaxSeenVoltage;
            }
        }

        /// <summary>
        /// The bar is one third of the panel height, and the block of bar, margin and label row is
        /// offset by half its height from the panel middle. For a 560 by 100 panel with 13 px text,
        /// the bar is 540 by 33.3 and spans y 7.7 to 41. The labels then sit from y 46 to 59.
        /// </summary>
        private void panelData_Paint(object sender, PaintEventArgs e)
        {
            double currentVoltage = 0d;
            // Snapshot taken under the same lock the sample handler writes under.
            lock (this.SyncRoot)
            {
                currentVoltage = this.CurrentVoltage;
            }

            float ho = 10f; //horizontal offset in pixels
            float barYOffset = ((Control)this.panelData).Height / 3f;
            float marginY = 5f;

            Font font = this.panelData.Appearance.Font;
            Color borderColor = this.panelData.ForeColor;
            Color minColor = Color.Crimson;
            Color maxColor = Color.LawnGreen;

            // Measured only to size the label row height.
            SizeF maxPaintedString = e.Graphics.MeasureString("0v", font);

            SizeF barSize = new SizeF(((Control)panelData).Width - ho * 2f, barYOffset);
            float totalHeight = barSize.Height + marginY + maxPaintedString.Height;
            float centerOffset = ((Control)panelData).Height / 2f;
            float barCenter = centerOffset - totalHeight / 2f;
            RectangleF barRect = new RectangleF(ho,
                barCenter - barSize.Height / 2f,
                barSize.Width,
                barSize.Height);

            // Draws the left, right and bottom edges only; the top of the bar is left open.
            Pen pen = Cache.GetPen(borderColor, 1f, DashStyle.Solid);
            e.Graphics.DrawLine(pen, barRect.Left - 1f, barRect.Top, barRect.Left - 1f, barRect.Bottom);
            e.Graphics.DrawLine(pen, barRect.Right + 1f, barRect.Top, barRect.Right + 1f, barRect.Bottom);
            e.Graphics.DrawLine(pen, barRect.Left - 1f, barRect.Bottom, barRect.Right + 1f, barRect.Bottom);

            // Each marker is drawn only when its value is not NaN: minimum in crimson, maximum in
            // green, current in the border colour, all 2 px wide.
            if (!double.IsNaN(this.MinSeenVoltage))
            {
                Pen minPen = Cache.GetPen(minColor, 2f, DashStyle.Solid);
                float minPixel = this.FindPosition(barRect.Left, barRect.Right,
                    this.MinAllowedVoltage, this.MaxAllowedVoltage, this.MinSeenVoltage);
                e.Graphics.DrawLine(minPen, minPixel, barRect.Top,
                    minPixel, barRect.Bottom - 1f);
            }

            if (!double.IsNaN(this.MaxSeenVoltage))
            {
                Pen maxPen = Cache.GetPen(maxColor, 2f, DashStyle.Solid);
                float maxPixel = this.FindPosition(barRect.Left, barRect.Right,
                    this.MinAllowedVoltage, this.MaxAllowedVoltage, this.MaxSeenVoltage);
                e.Graphics.DrawLine(maxPen, maxPixel, barRect.Top,
                    maxPixel, barRect.Bottom - 1f);
            }

            if (!double.IsNaN(this.CurrentVoltage))
            {
                Pen currentPen = Cache.GetPen(borderColor, 2f, DashStyle.Solid);
                float currentPixel = this.FindPosition(barRect.Left, barRect.Right,
                    this.MinAllowedVoltage, this.MaxAllowedVoltage, this.CurrentVoltage);
                e.Graphics.DrawLine(currentPen, currentPixel, barRect.Top,
                    currentPixel, barRect.Bottom - 1f);
            }

            // Labels mark the allowed range's low end, midpoint and high end, which are 0.0v, 2.5v
            // and 5.0v with the constructor defaults.
            string minStr = string.Format("{0:F1}v", this.MinAllowedVoltage);
            string middleStr = string.Format("{0:F1}v", (this.MinAllowedVoltage + this.MaxAllowedVoltage) / 2.0);
            string maxStr = string.Format("{0:F1}v", this.MaxAllowedVoltage);
            RectangleF labelRect = new RectangleF(barRect.Left,
                barRect.Bottom + marginY,
                barRect.Width,
                maxPaintedString.Height);
            // One StringFormat and one labelRect serve all three labels, and only Alignment
            // changes: left, centre, then right.
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(minStr,
                font,
                Cache.GetBrush(this.panelData.ForeColor),
                labelRect,
                format);

            format.Alignment = StringAlignment.Center;
            e.Graphics.DrawString(middleStr,
                font,
                Cache.GetBrush(((Control)panelData).ForeColor),
                labelRect,
                format);

            format.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(maxStr,
                font,
                Cache.GetBrush(this.panelData.ForeColor),
                labelRect,
                format);
        }


        /// <summary>
        /// Linear map from value to pixel. Min and Max make reversed limits work too. For example,
        /// with 0 to 5 V mapped to pixels 10 to 550, 1.25 V gives pc 0.25 and pixel 145. Values
        /// outside the range land outside the bar. Equal limits give a zero divisor, so the double
        /// result is infinite or NaN.
        /// </summary>
        private float FindPosition(
            float pixelMin, float pixelMax,
            double valueMin, double valueMax,
            double value)
        {
            var pc = (value - Math.Min(valueMin, valueMax)) /
                (Math.Max(valueMin, valueMax) - Math.Min(valueMin, valueMax));
            return (float)((pixelMax - pixelMin) * pc + pixelMin);
        }

        /// <summary>
        /// Cleanup runs only if closing was not cancelled, so a cancelled close keeps the channel
        /// and subscription active.
        /// </summary>
        private void FormLinearSensorCalibration_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!e.Cancel)
            {
                this.VoltageChannel = null;
                ChannelManager.ChannelChanged -= ChannelManager_ChannelChanged;
            }
        }

        /// <summary>
        /// Samples do not repaint anything themselves; this 10 ms tick is what refreshes the bar.
        /// </summary>
        private void timerPaintUpdate_Tick(object sender, EventArgs e)
        {
            this.panelData.Invalidate();
        }

        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            // Routes the user's click through AutoSetMode, so the editor and button enable states
            // follow.
            this.AutoSetMode = this.checkEditAutoSetEnabled.Checked;
        }

        private void spinEditMin_EditValueChanged(object sender, EventArgs e)
        {
            if (!this.AutoSetMode)
            {
                double val = Convert.ToDouble(this.spinEditMin.EditValue);
                this.MinSeenVoltage = val;
            }
        }

        private void spinEditMax_EditValueChanged(object sender, EventArgs e)
        {
            if (!this.AutoSetMode)
            {
                double val = Convert.ToDouble(this.spinEditMax.EditValue);
                this.MaxSeenVoltage = val;
            }
        }

        /// <summary>
        /// One handler serves both reset buttons and picks the bound by sender. NaN clears the
        /// editor and disables OK, and in auto mode the next valid sample sets that bound again.
        /// </summary>
        private void simpleButtonReset_Click(object sender, EventArgs e)
        {
            if (sender == this.simpleButtonResetMin)
            {
                this.MinSeenVoltage = double.NaN;
            }
            else if (sender == this.simpleButtonResetMax)
            {
                this.MaxSeenVoltage = double.NaN;
            }
        }
    }
}
