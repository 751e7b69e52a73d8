using System;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DORLATIX.Channels.Units;
using DORLATIX.Channels;
using DORLATIX.Controls.Gauges;
using System.Windows.Forms;
using DevExpress.XtraGauges.Win.Gauges.State;
using DevExpress.XtraGauges.Core.Drawing;
using Label = DevExpress.XtraGauges.Core.Model.Label;

namespace DORLATIX.Controls.Managers.Gauges
{
    public partial class GaugeManager : IDisposable
    {
        #region private functions

        /// <summary>
        /// Shows the customization dialog for the given gauge and applies the changes made by the user.
        /// </summary>
        private void CustomizeGauge(BaseGauge gauge)
        {
            if (gauge != null)
            {
                if (gauge is CircularGauge)
                {
                    FormCustomizeCircularGauge f = new FormCustomizeCircularGauge();
                    f.Title1 = GetTitle1(gauge);
                    f.Title2 = GetTitle2(gauge);
                    f.Min = GetScaleMin(gauge);
                    f.Max = GetScaleMax(gauge);
                    f.CautionRangeStart = GetCautionRangeStart(gauge);
                    f.DangerRangeStart = GetDangerRangeStart(gauge);
                    f.TickMarkCount = GetTickCount(gauge);
                    f.TickMarkPrecision = GetTickPrecision(gauge);
                    // assign a default unit which will be replaced with correct unit if available
                    f.Unit = "";
                    try
                    {
                        // The dialog opens even when the channel lookup fails; any exception here
                        // only leaves the unit empty, and an empty unit later clears the stored
                        // unit override.
                        ChannelID Id = this.GaugeChannels[this.ClickedGaugeIdx];
                        if (Id != null)
                        {
                            // TryGetChannelInfo avoids an exception for an unknown channel, unlike
                            // the GetChannelInfo calls used by the other gauge types.
                            if (ChannelManager.TryGetChannelInfo(Id, out ChannelInfo ci))
                            {
                                if (ci.UnitId != null)
                                {
                                    f.Unit = UnitsManager.GetSelectedUnitAbreviation(ci.UnitId);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                    // ShowDialog blocks until the dialog closes; only an OK result changes the
                    // gauge or the stored unit, so Cancel leaves both as they were.
                    f.ShowDialog();
                    if (f.DialogResult == DialogResult.OK)
                    {
                        // BeginUpdate and EndUpdate batch the changes so the gauge applies them as
                        // one update instead of redrawing after each setter.
                        gauge.BeginUpdate();
                        SetTitle1(gauge, f.Title1);
                        SetTitle2(gauge, f.Title2);

                        // if there is no units configured for this gauge then make sure the GaugeUnits array stores the value as null to make sure
                        // the UpdateGauge procedure updates the gauge with the unit of the gauge's channel as per the changes made by 
                        // user for this particular gauge
                        if (f.Title2 != f.Unit || f.Unit == "")
                        {
                            // A null entry means no stored unit for this gauge, so later updates
                            // take the unit from the gauge's channel.
                            this.GaugeUnits[this.ClickedGaugeIdx] = null;
                        }
                        // if user has settled a valid unit which is allowable for the channel gauged then make sure the GaugeUnits array has been updated with
                        // the new unit.
                        else
                        {
                            // get the unit by looking up the unit using the channel info from which user configured the gauge
                            UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                            // check if the unitId obtained from channel is valid
                            if ((unitId != null) && (unitId.GenericType != (byte)UnitType.None))
                            {
                                // get the units manager derived unit and assign it to the GaugeUnits array.
                                Unit unit = UnitsManager.GetSelectedUnit((UnitType)unitId.GenericType);
                                // The stored id is the units manager's selected unit for the
                                // channel's generic unit type, not the channel's raw unit id; a
                                // type of None leaves the previous entry untouched.
                                this.GaugeUnits[this.ClickedGaugeIdx] = unit.Id;
                            }
                        }
                        // Min and Max are written before the bands so that the clamped range
                        // anchors fall inside the scale just set.
                        SetScaleMin(gauge, Convert.ToSingle(f.Min));
                        SetScaleMax(gauge, Convert.ToSingle(f.Max));
                        SetTickCount(gauge, f.TickMarkCount);
                        SetTickPrecision(gauge, f.TickMarkPrecision);
                        // A caution start at or beyond Max hides the caution band and pins it to
                        // Max, so a value outside the scale never draws a band past the end. For
                        // example, Min 0, Max 100, caution 120 gives a hidden band anchored at
                        // 100.
                        if (f.CautionRangeStart >= f.Max)
                        {
                            SetCautionHidden(gauge, true);
                            SetCautionRange(gauge, Convert.ToSingle(f.Max));
                        }
                        else if (f.CautionRangeStart <= f.Min)
                        {
                            SetCautionHidden(gauge, false);
                            SetCautionRange(gauge, Convert.ToSingle(f.Min));
                        }
                        else
                        {
                            SetCautionHidden(gauge, false);
                            SetCautionRange(gauge, Convert.ToSingle(f.CautionRangeStart));
                        }
                        // The danger band follows the same clamping as the caution band: hidden at
                        // Max when at or above it, clamped to Min when at or below it.
                        if (f.DangerRangeStart >= f.Max)
                        {
                            SetDangerHidden(gauge, true);
                            SetDangerRange(gauge, Convert.ToSingle(f.Max));
                        }
                        else if (f.DangerRangeStart <= f.Min)
                        {
                            SetDangerHidden(gauge, false);
                            SetDangerRange(gauge, Convert.ToSingle(f.Min));
                        }
                        else
                        {
                            SetDangerHidden(gauge, false);
                            SetDangerRange(gauge, Convert.ToSingle(f.DangerRangeStart));
                        }
                        gauge.EndUpdate();
                    }
                }
                else if (gauge is LinearGauge)
                {
                    FormCustomizeLinearGauge f = new FormCustomizeLinearGauge();
                    f.Title1 = GetTitle1(gauge);
                    f.Title2 = GetTitle2(gauge);
                    f.Min = GetScaleMin(gauge);
                    f.Max = GetScaleMax(gauge);
                    f.Range1 = GetRange1(gauge);
                    f.Range2 = GetRange2(gauge);
                    f.Range3 = GetRange3(gauge);
                    f.Color1 = GetColor1(gauge);
                    f.Color2 = GetColor2(gauge);
                    f.Color3 = GetColor3(gauge);
                    f.Color4 = GetColor4(gauge);
                    f.TickMarkCount = GetTickCount(gauge);
                    f.TickMarkPrecision = GetTickPrecision(gauge);
                    // assign a default unit which will be replaced with correct unit if available
                    f.Unit = "";
                    try
                    {
                        UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                        if (unitId != null)
                        {
                            f.Unit = UnitsManager.GetSelectedUnitAbreviation(unitId);
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                    f.ShowDialog();
                    if (f.DialogResult == DialogResult.OK)
                    {
                        gauge.BeginUpdate();
                        SetTitle1(gauge, f.Title1);
                        SetTitle2(gauge, f.Title2);

                        // if there is no units configured for this gauge then make sure the GaugeUnits array stores the value as null to make sure
                        // the UpdateGauge procedure updates the gauge with the unit of the gauge's channel as per the changes made by 
                        // user for this particular gauge
                        if (f.Title2 != f.Unit || f.Unit == "")
                        {
                            this.GaugeUnits[this.ClickedGaugeIdx] = null;
                        }
                        // if user has settled a valid unit which is allowable for the channel gauged then make sure the GaugeUnits array has been updated with
                        // the new unit.
                        else
                        {
                            // get the unit by looking up the unit using the channel info from which user configured the gauge
                            UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                            // check if the unitId obtained from channel is valid
                            if ((unitId != null) && (unitId.GenericType != (byte)UnitType.None))
                            {
                                // get the units manager derived unit and assign it to the GaugeUnits array.
                                Unit unit = UnitsManager.GetSelectedUnit((UnitType)unitId.GenericType);
                                this.GaugeUnits[this.ClickedGaugeIdx] = unit.Id;
                            }
                        }
                        SetTickCount(gauge, f.TickMarkCount);
                        SetTickPrecision(gauge, f.TickMarkPrecision);
                        // On the linear gauge, tick settings are applied before the scale limits,
                        // and the limits before the range bars, so each bar is clamped against the
                        // new limits.
                        SetScaleMin(gauge, Convert.ToSingle(f.Min));
                        SetScaleMax(gauge, Convert.ToSingle(f.Max));
                        SetColor1(gauge, f.Color1);
                        SetColor2(gauge, f.Color2);
                        SetColor3(gauge, f.Color3);
                        SetColor4(gauge, f.Color4);
                        // Range bar 1 is clamped into [Min, Max] directly on the bar; only an
                        // in-range value goes through SetRange1. For example, Min 0, Max 50 and
                        // Range1 80 anchor bar 1 at 50.
                        if (f.Min > f.Range1)
                        {
                            (((gauge as LinearGauge).RangeBars[1]) as BaseRangeBar).AnchorValue = Convert.ToSingle(f.Min);
                        }
                        else if (f.Max < f.Range1)
                        {
                            (((gauge as LinearGauge).RangeBars[1]) as BaseRangeBar).AnchorValue = Convert.ToSingle(f.Max);
                        }
                        else
                        {
                            SetRange1(gauge, Convert.ToSingle(f.Range1));
                        }
                        // Bar 2 is clamped into [Min, Max] in the same way as bar 1.
                        if (f.Min > f.Range2)
                        {
                            (((gauge as LinearGauge).RangeBars[2]) as BaseRangeBar).AnchorValue = Convert.ToSingle(f.Min);
                        }
                        else if (f.Max < f.Range2)
                        {
                            (((gauge as LinearGauge).RangeBars[2]) as BaseRangeBar).AnchorValue = Convert.ToSingle(f.Max);
                        }
                        else
                        {
                            SetRange2(gauge, Convert.ToSingle(f.Range2));
                        }
                        // Bar 3 is clamped into [Min, Max] in the same way as bar 1.
                        if (f.Min > f.Range3)
                        {
                            (((gauge as LinearGauge).RangeBars[3]) as BaseRangeBar).AnchorValue = Convert.ToSingle(f.Min);
                        }
                        else if (f.Max < f.Range3)
                        {
                            (((gauge as LinearGauge).RangeBars[3]) as BaseRangeBar).AnchorValue = Convert.ToSingle(f.Max);
                        }
                        else
                        {
                            SetRange3(gauge, Convert.ToSingle(f.Range3));
                        }
                        gauge.EndUpdate();
                    }
                }
                else if (gauge is DigitalGauge)
                {
                    // The digital gauge keeps its minimum, digit count and precision in hidden
                    // label texts rather than in a scale.
                    FormCustomizeDigitalGauge f = new FormCustomizeDigitalGauge();
                    f.Title1 = GetTitle1(gauge);
                    f.Title2 = GetTitle2(gauge);
                    f.Min = GetScaleMin(gauge);
                    f.Digits = GetDigits(gauge);
                    f.Precision = GetPrecision(gauge);
                    f.Range1 = GetRange1(gauge);
                    f.Range2 = GetRange2(gauge);
                    f.Range3 = GetRange3(gauge);
                    f.Color1 = GetColor1(gauge);
                    f.Color2 = GetColor2(gauge);
                    f.Color3 = GetColor3(gauge);
                    f.Color4 = GetColor4(gauge);
                    // assign a default unit which will be replaced with correct unit if available
                    f.Unit = "";
                    try
                    {
                        UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                        if (unitId != null)
                        {
                            f.Unit = UnitsManager.GetSelectedUnitAbreviation(unitId);
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                    f.ShowDialog();
                    if (f.DialogResult == DialogResult.OK)
                    {
                        gauge.BeginUpdate();
                        // The update has to be begun first. Without this call some of the settings may not get committed
                        // and deleting and adding the gauges to a tab resets any non-committed settings.
                        SetScaleMin(gauge, f.Min);
                        SetPrecision(gauge, f.Precision);
                        SetDigits(gauge, f.Digits);
                        SetRange1(gauge, Convert.ToSingle(f.Range1));
                        SetRange2(gauge, Convert.ToSingle(f.Range2));
                        SetRange3(gauge, Convert.ToSingle(f.Range3));
                        SetColor1(gauge, f.Color1);
                        SetColor2(gauge, f.Color2);
                        SetColor3(gauge, f.Color3);
                        SetColor4(gauge, f.Color4);
                        SetTitle1(gauge, f.Title1);
                        SetTitle2(gauge, f.Title2);

                        // if there is no units configured for this gauge then make sure the GaugeUnits array stores the value as null to make sure
                        // the UpdateGauge procedure updates the gauge with the unit of the gauge's channel as per the changes made by 
                        // user for this particular gauge
                        if (f.Title2 != f.Unit || f.Unit == "")
                        {
                            this.GaugeUnits[this.ClickedGaugeIdx] = null;
                        }
                        // if user has settled a valid unit which is allowable for the channel gauged then make sure the GaugeUnits array has been updated with
                        // the new unit.
                        else
                        {
                            // get the unit by looking up the unit using the channel info from which user configured the gauge
                            UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                            // check if the unitId obtained from channel is valid
                            if ((unitId != null) && (unitId.GenericType != (byte)UnitType.None))
                            {
                                // get the units manager derived unit and assign it to the GaugeUnits array.
                                Unit unit = UnitsManager.GetSelectedUnit((UnitType)unitId.GenericType);
                                this.GaugeUnits[this.ClickedGaugeIdx] = unit.Id;
                            }
                        }

                        gauge.EndUpdate();
                    }
                }
                else if (gauge is StateIndicatorGauge)
                {
                    // The state indicator gauge compares the unit differently: any non-empty unit
                    // stores the channel's selected unit, whatever the second title says.
                    FormCustomizeLedGauge f = new FormCustomizeLedGauge();
                    f.Title1 = GetTitle1(gauge);
                    f.Title2 = GetTitle2(gauge);
                    f.Min = GetScaleMin(gauge);
                    f.Range1 = GetRange1(gauge);
                    f.Range2 = GetRange2(gauge);
                    f.Range3 = GetRange3(gauge);
                    // assign a default unit which will be replaced with correct unit if available
                    f.Unit = "";
                    try
                    {
                        UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                        if (unitId != null)
                        {
                            f.Unit = UnitsManager.GetSelectedUnitAbreviation(unitId);
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                    f.ShowDialog();
                    if (f.DialogResult == DialogResult.OK)
                    {
                        gauge.BeginUpdate();
                        SetTitle1(gauge, f.Title1);
                        SetTitle2(gauge, f.Title2);
                        SetScaleMin(gauge, f.Min);
                        SetRange1(gauge, Convert.ToSingle(f.Range1));
                        SetRange2(gauge, Convert.ToSingle(f.Range2));
                        SetRange3(gauge, Convert.ToSingle(f.Range3));
                        // if there is no units configured for this gauge then make sure the GaugeUnits array stores the value as null to make sure
                        // the UpdateGauge procedure updates the gauge with the unit of the gauge's channel as per the changes made by 
                        // user for this particular gauge
                        if (f.Unit == "")
                        {
                            this.GaugeUnits[this.ClickedGaugeIdx] = null;
                        }
                        // if user has settled a valid unit which is allowable for the channel gauged then make sure the GaugeUnits array has been updated with
                        // the new unit.
                        else
                        {
                            // get the unit by looking up the unit using the channel info from which user configured the gauge
                            UnitID unitId = ChannelManager.GetChannelInfo(this.GaugeChannels[this.ClickedGaugeIdx]).UnitId;
                            // check if the unitId obtained from channel is valid
                            if ((unitId != null) && (unitId.GenericType != (byte)UnitType.None))
                            {
                                // get the units manager derived unit and assign it to the GaugeUnits array.
                                Unit unit = UnitsManager.GetSelectedUnit((UnitType)unitId.GenericType);
                                this.GaugeUnits[this.ClickedGaugeIdx] = unit.Id;
                            }
                        }
                        gauge.EndUpdate();
                    }
                }
                // The container is invalidated even after Cancel or for an unknown gauge type,
                // which only forces a repaint.
                GaugeContainer.Invalidate();
            }
        }

        private string GetTitle1(BaseGauge gauge)
        {
            string result = "";
            // GetGaugeLabels throws for an unsupported gauge type, so this getter assumes one of
            // the four handled types.
            LabelComponentCollection labels = GetGaugeLabels(gauge);
            // Label 0 holds the first title; a gauge without labels reports an empty title.
            if (labels.Count > 0)
            {
                // title1
                result = (labels[0] as Label).Text;
            }
            return result;
        }

        private void SetTitle1(BaseGauge gauge, string title)
        {
            LabelComponentCollection labels = GetGaugeLabels(gauge);
            if (labels.Count > 0)
            {
                // title1
                (labels[0] as Label).Text = title;
            }
        }

        private string GetTitle2(BaseGauge gauge)
        {
            string result = "";
            LabelComponentCollection labels = GetGaugeLabels(gauge);
            // Label 1 holds the second title, which shows the unit; with fewer than two labels the
            // title is empty and the setter does nothing.
            if (labels.Count > 1)
            {
                // title2
                result = (labels[1] as Label).Text;
            }
            return result;
        }

        /// <summary>
        /// Only circular, linear, digital and state indicator gauges are supported; any other type
        /// throws rather than returning null.
        /// </summary>
        public static LabelComponentCollection GetGaugeLabels(BaseGauge gauge)
        {
            LabelComponentCollection labels = null;
            if (gauge is DigitalGauge)
            {
                labels = (gauge as DigitalGauge).Labels;
            }
            else if (gauge is CircularGauge)
            {
                labels = (gauge as CircularGauge).Labels;
            }
            else if (gauge is LinearGauge)
            {
                labels = (gauge as LinearGauge).Labels;
            }
            else if (gauge is StateIndicatorGauge)
            {
                labels = (gauge as StateIndicatorGauge).Labels;
            }
            else
            {
                throw new Exception("Invalid gauge type found!");
            }
            return labels;
        }

        private void SetTitle2(BaseGauge gauge, string title)
        {
            LabelComponentCollection labels = GetGaugeLabels(gauge);
            if (labels.Count > 1)
            {
                // title2
                (labels[1] as Label).Text = title;
            }
        }

        /// <summary>
        /// Returns null when no minimum can be read, for example a digital gauge with ten or fewer
        /// labels; SetScaleMin ignores null, so a missing value is never written back.
        /// </summary>
        private float? GetScaleMin(BaseGauge gauge)
        {
            float? result = null;
            if (gauge is CircularGauge)
            {
                ArcScaleComponentCollection scales = (gauge as CircularGauge).Scales;
                // Circular and linear gauges read the minimum from their first scale and assume at
                // least one scale exists.
                result = ((scales[0] as BaseArcScale).MinValue);
            }
            else if (gauge is LinearGauge)
            {
                LinearScaleComponentCollection scales = (gauge as LinearGauge).Scales;
                result = ((scales[0] as BaseLinearScale).MinValue);
            }
            else if (gauge is DigitalGauge)
            {
                LabelComponentCollection labels = (gauge as DigitalGauge).Labels;
                if (labels.Count > 9)
                {
                    // The digital gauge stores its minimum as text in label 9, so non-numeric text
                    // there makes Convert.ToSingle throw.
                    result = Convert.ToSingle((labels[9] as Label).Text);
                }
            }
            else if (gauge is StateIndicatorGauge)
            {
                LabelComponentCollection labels = (gauge as StateIndicatorGauge).Labels;
                if (labels.Count > 2)
                {
                    // The state indicator gauge keeps its minimum as text in label 2.
                    result = Convert.ToSingle((labels[2] as Label).Text);
                }
            }
            return result;
        }

        private void SetScaleMin(BaseGauge gauge, float? value)
        {
            if (value != null)
            {
                if (gauge is CircularGauge)
                {
                    if ((gauge as CircularGauge).Scales.Count > 0)
                    {
                        ((gauge as CircularGauge).Scales[0] as BaseArcScale).MinValue = ((float)value);
                    }
                }
                else if (gauge is LinearGauge)
                {
                    if ((gauge as LinearGauge).Scales.Count > 0)
                    {
                        LinearGauge g = gauge as LinearGauge;
                        (g.RangeBars[0] as BaseRangeBar).AnchorValue = (float)value;
                        // All four linear scales share the minimum so they stay aligned, but only
                        // when at least four scales exist; with fewer, only the anchor of bar 0
                        // changes.
                        if (g.Scales.Count > 3)
                        {
                            (g.Scales[0] as LinearScale).MinValue = ((float)value);
                            (g.Scales[1] as LinearScale).MinValue = ((float)value);
                            (g.Scales[2] as LinearScale).MinValue = ((float)value);
                            (g.Scales[3] as LinearScale).MinValue = ((float)value);
                        }
                    }
                }
                else if (gauge is DigitalGauge)
                {
                    LabelComponentCollection labels = (gauge as DigitalGauge).Labels;
                    if (labels.Count > 9)
                    {
                        (labels[9] as Label).Text = Convert.ToString(value);
                    }
                }
                else if (gauge is StateIndicatorGauge)
                {
                    LabelComponentCollection labels = (gauge as StateIndicatorGauge).Labels;
                    if (labels.Count > 2)
                    {
                        (labels[2] as Label).Text = Convert.ToString(value);
                    }
                }
            }
        }

        private int GetDigits(BaseGauge gauge)
        {
            // Six digits is the default when the gauge isn't digital or lacks label 11.
            int result = 6;
            if (gauge is DigitalGauge)
            {
                LabelComponentCollection labels = (gauge as DigitalGauge).Labels;
                if (labels.Count > 11)
                {
                    // Label 11 holds the digit count as text; Convert.ToInt16 throws on
                    // non-numeric text or values outside the Int16 range.
                    result = Convert.ToInt16((labels[11] as Label).Text);
                }
            }
            return result;
        }
        #endregion private functions

    }
}
