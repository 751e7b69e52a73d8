/*
 * Edits a gauge's display range and layout in a dialog, showing each change on the gauge as it is
 * made. Assigning Gauge, which the public constructor does, clones the current range as a backup
 * and copies its values into the editors. It then hooks the position and size editors, which push
 * straight to the gauge through UpdateGaugeLayout. Range edits go through the handlers wired in
 * the designer: once the form is shown, each valid change builds a new range with CreateRange and
 * ApplyProperties and assigns it to the gauge. Closing with OK validates and applies the values
 * once more and cancels the close if that fails; any other result puts the backup range back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Controls.Gauges.CLGauges
{
#pragma warning disable 1591
    public partial class FormGaugeProperties : DevExpress.XtraEditors.XtraForm
    {
        #region Construction
        private CLGauge _Gauge = null;
        public CLGauge Gauge
        {
            get
            {
                return _Gauge;
            }
            private set
            {
                _Gauge = value;
                if (value != null)
                {
                    DisplayRange range = value.Range;
                    if (range != null)
                    {
                        // Kept so that closing without OK can restore the range as it was, because
                        // the editors apply their changes to the gauge while the dialog is open.
                        _BackupRange = range.Clone() as DisplayRange;

                        GaugeTitle = range.Name;
                        Precision = range.Precision;
                        Ticks = range.Ticks;
                        // Min and max are shown in the selected unit, and ApplyProperties reads
                        // them back as quantities in that same unit, so a value left unedited
                        // keeps its meaning.
                        MinValue = range.Min.AsSelectedUnit;
                        MaxValue = range.Max.AsSelectedUnit;
                        checkEditPinMinMax.Checked = Gauge.PinMinMax;
                    }
                }
                this.spinEditX.EditValue = Convert.ToDecimal(value.Location.X);
                this.spinEditY.EditValue = Convert.ToDecimal(value.Location.Y);
                this.spinEditWidth.EditValue = Convert.ToDecimal(value.Width);
                this.spinEditHeight.EditValue = Convert.ToDecimal(value.Height);

                // Subscribed only after the four editors are filled, so loading the gauge's own
                // position and size does not call UpdateGaugeLayout and write them back.
                this.spinEditX.EditValueChanged += SpinEditX_EditValueChanged;
                this.spinEditY.EditValueChanged += SpinEditY_EditValueChanged;
                this.spinEditWidth.EditValueChanged += SpinEditWidth_EditValueChanged;
                this.spinEditHeight.EditValueChanged += SpinEditHeight_EditValueChanged;
            }
        }
        #endregion

        private void SpinEditHeight_EditValueChanged(object sender, EventArgs e)
        {
            UpdateGaugeLayout();
        }

        private void SpinEditWidth_EditValueChanged(object sender, EventArgs e)
        {
            UpdateGaugeLayout();
        }

        private void SpinEditY_EditValueChanged(object sender, EventArgs e)
        {
            UpdateGaugeLayout();
        }

        private void SpinEditX_EditValueChanged(object sender, EventArgs e)
        {
            UpdateGaugeLayout();
        }

        /// <summary>
        /// Reads all four editors on every change, so one edit rewrites both the location and the
        /// size. Invalidate makes the gauge repaint with the new values.
        /// </summary>
        protected void UpdateGaugeLayout()
        {
            Gauge.Location = new PointF(Convert.ToSingle(this.spinEditX.EditValue), Convert.ToSingle(spinEditY.EditValue));
            Gauge.Size = new SizeF(Convert.ToSingle(spinEditWidth.EditValue), Convert.ToSingle(spinEditHeight.EditValue));
            Gauge.Invalidate();
        }

        /// <summary>
        /// Stays true from construction until OnShown, so the range handlers ignore the
        /// EditValueChanged events raised while the Gauge setter fills the editors.
        /// </summary>
        protected bool IsInitializing { get; private set; } = true;

        private FormGaugeProperties()
        {
            InitializeComponent();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            IsInitializing = false;
        }

        /// <summary>
        /// Chains to the private constructor so the controls exist before the Gauge setter writes
        /// into them.
        /// </summary>
        public FormGaugeProperties(CLGauge gauge): this()
        {
            this.Gauge = gauge;
            this.simpleButtonAutoTicks.Enabled = false;
        }

        private DisplayRange _BackupRange = null;

        /// <summary>
        /// Returns null when the gauge has no range, the range has no channel, ChannelManager has
        /// no info for that channel, or the info has no unit ID. Otherwise it returns the unit
        /// currently selected for that unit ID's generic type.
        /// </summary>
        protected Unit GetSelectedUnit()
        {
            Unit selectedUnit = null;
            if ((Gauge.Range != null) && (Gauge.Range.Channel != null))
            {
                if (ChannelManager.TryGetChannelInfo(Gauge.Range.Channel, out ChannelInfo channelInfo))
                {
                    UnitID unitID = channelInfo.UnitId;
                    if (unitID != null)
                    {
                        selectedUnit = UnitsManager.GetSelectedUnit((UnitType)unitID.GenericType);
                    }
                }
            }
            return selectedUnit;
        }

        /// <summary>
        /// A precision of -1 is displayed as [Unbounded] in place of the number; every other value
        /// keeps its normal text.
        /// </summary>
        private void spinEdit1_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (Convert.ToInt32(e.Value) == -1)
            {
                e.DisplayText = "[Unbounded]";
            }
        }

        public int Precision
        {
            get
            {
                // If the editor value cannot be converted, the getter falls back to -1, the same
                // value the editor displays as unbounded.
                int value = -1;

                try
                {
                    value = Convert.ToInt32(this.spinEditPrecision.EditValue);
                }
                catch
                {
                }

                return value;
            }
            set
            {
                this.spinEditPrecision.EditValue = Convert.ToDecimal(value);
            }
        }

        public int Ticks
        {
            get
            {
                int value = -1;

                try
                {
                    value = Convert.ToInt32(this.spinEditTicks.EditValue);
                }
                catch
                {
                }

                return value;
            }
            set
            {
                this.spinEditTicks.EditValue = Convert.ToDecimal(value);
            }
        }

        public string GaugeTitle
        {
            get => this.textEditGaugeTitle.Text;
            set => this.textEditGaugeTitle.Text = value;
        }

        public double MinValue
        {
            get
            {
                // TryParse writes 0 to the out value when the text does not parse, so an empty box
                // or a partial entry such as "-" reads as 0.
                double actualMin = 0;
                double.TryParse(this.textEditMinValue.Text, out actualMin);
                return actualMin;
            }
            set
            {
                this.textEditMinValue.Text = value.ToString();                
            }

        }

        public double MaxValue
        {
            get
            {
                double actualMax = 100;
                double.TryParse(this.textEditMaxValue.Text, out actualMax);
                return actualMax;
            }
            set
            {
                this.textEditMaxValue.Text = value.ToString();
            }
        }

        /// <summary>
        /// Only checks that both texts parse as doubles and does not compare min with max. Each
        /// range handler and the OK path call it first, so a partial entry such as "-" in either
        /// box holds back applying until it parses.
        /// </summary>
        protected virtual bool ValidateValues()
        {
            bool isValidInput = false;

            if (double.TryParse(this.textEditMinValue.Text, out double actualMin)
            && double.TryParse(this.textEditMaxValue.Text, out double actualMax))
            {
                isValidInput = true;
            }

            return isValidInput;
        }

        /// <summary>
        /// Takes the precision from the selected unit's Decimals and leaves the editor unchanged
        /// when no unit is found. Setting the editor raises its change handler, which reapplies the
        /// range.
        /// </summary>
        private void simpleButtonUseUnitPrecision_Click(object sender, EventArgs e)
        {
            Unit selectedUnit = GetSelectedUnit();
            if (selectedUnit != null)
            {
                this.spinEditPrecision.EditValue = Convert.ToDecimal(selectedUnit.Decimals);
            }
        }

        /// <summary>
        /// Uses the channel's own precision, and does nothing unless the range, its channel and
        /// that channel's info are all present.
        /// </summary>
        private void simpleUseChannelPrecision_Click(object sender, EventArgs e)
        {
            if (
                (Gauge.Range != null) &&
                (Gauge.Range.Channel != null) &&
                ChannelManager.TryGetChannelInfo(Gauge.Range.Channel, out ChannelInfo channelInfo) &&
                (channelInfo != null)
                )
            {
                this.spinEditPrecision.EditValue = Convert.ToDecimal(channelInfo.Precision);
            }            
        }

        /// <summary>
        /// FindDivisions works from the current min, max and the gauge's DivisionInfo, and a
        /// division count of 0 leaves the editors as they are. Otherwise each of the four
        /// assignments raises its editor's handler, so the range is reapplied after each one.
        /// </summary>
        private void simpleButtonAutoTicks_Click(object sender, EventArgs e)
        {
            AutoDivisionsInfo divisionInfo = Gauge.DivisionInfo;
            var (divs, prec, minVal, maxVal) = DisplayRange.FindDivisions(MinValue, MaxValue, divisionInfo);
            if (divs != 0)
            {
                Ticks = divs;
                Precision = prec;
                MinValue = minVal;
                MaxValue = maxVal;
            }
        }

        /// <summary>
        /// With OK the edits are validated and applied once more; if either step fails, e.Cancel
        /// keeps the dialog open so the values can be corrected.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                if (!ValidateValues())
                {
                    e.Cancel = true;
                }
                else
                {
                    if (!ApplyProperties(CreateRange()))
                    {
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                // Cancel
                if (Gauge != null) 
                {
                    // Live edits have already replaced the gauge's range, so cancelling reassigns
                    // the clone taken when the gauge was loaded.
                    if (_BackupRange != null)
                    {
                        Gauge.Range = _BackupRange;
                    }
                }
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Subclasses can override this to supply their own range type, and ApplyProperties then
        /// fills in the shared fields.
        /// </summary>
        public virtual DisplayRange CreateRange() { return new DisplayRange(null); }

        /// <summary>
        /// Keeps the channel from the gauge's current range and looks up the unit selected for that
        /// channel's unit type, so the new min and max are stored in the unit they were shown in.
        /// Without channel info the unit stays null. An exception is reported in a message box and
        /// returns false, which OnFormClosing turns into a cancelled close.
        /// </summary>
        public virtual bool ApplyProperties(DisplayRange range)
        {
            bool succeeded = false;

            try
            {
                Unit selectedUnit = null;
                ChannelID channelID = null;

                if (Gauge.Range != null)
                {
                    channelID = Gauge.Range.Channel;
                    if ((Gauge.Range.Channel != null) && ChannelManager.TryGetChannelInfo(channelID, out ChannelInfo channelInfo))
                    {
                        UnitID unitID = channelInfo.UnitId;
                        if (unitID != null)
                        {
                            selectedUnit = UnitsManager.GetSelectedUnit((UnitType)unitID.GenericType);
                        }
                    }
                }

                range.Name = GaugeTitle;
                range.Precision = Precision;
                range.Ticks = Ticks;
                range.Min = new DimensionedQuantity(MinValue, selectedUnit);
                range.Max = new DimensionedQuantity(MaxValue, selectedUnit);
                range.Channel = channelID; 

                Gauge.PinMinMax = this.checkEditPinMinMax.Checked;
                Gauge.Range = range;

                succeeded = true;

            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, "Error while applying gauge properties: " + ex.Message, "Error",  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return succeeded;
        }

        /// <summary>
        /// Like the range handlers below it, this applies the whole form as a new range on each
        /// change, but only after the form is shown and both limits parse.
        /// </summary>
        private void textEditGaugeTitle_EditValueChanged(object sender, EventArgs e)
        {
            if ((IsInitializing == false) && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void spinEditPrecision_EditValueChanged(object sender, EventArgs e)
        {
            if ((IsInitializing == false) && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void spinEditTicks_EditValueChanged(object sender, EventArgs e)
        {
            if ((IsInitializing == false) && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void textEditMinValue_EditValueChanged(object sender, EventArgs e)
        {
            if ((IsInitializing == false) && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void textEditMaxValue_EditValueChanged(object sender, EventArgs e)
        {
            if ((IsInitializing == false) && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void checkEditPinMinMax_CheckedChanged(object sender, EventArgs e)
        {
            if ((IsInitializing == false) && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }
    }
#pragma warning restore 1591
}
