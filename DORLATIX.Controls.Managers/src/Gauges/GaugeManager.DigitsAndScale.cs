/*
 * Reads and writes display settings on the manager's gauges. Digital gauges keep their precision
 * and integer digit count as text in label slots 10 and 11, and the sum of the two picks a fixed
 * layout for the frame labels and the effect layer. Circular and linear gauges expose their scale
 * maximum, and circular gauges expose two arc ranges whose start values and thickness change.
 * Since SetDigits reads the stored precision but SetPrecision does not redo the layout, set
 * precision before digits so the layout matches both. After either digital change, the gauge is
 * redrawn from the sample that shares its index in Gauges.
 */
using System;

using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Style;
using DevExpress.XtraGauges.Core.Drawing;

using DORLATIX.Devices.DynoRT;

using DORLATIX.Utils;
using DORLATIX.Maps;
using DORLATIX.Channels;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Controls;

namespace DORLATIX.Controls.Managers.Gauges
{
    public partial class GaugeManager : IDisposable
    {
        #region Digital Gauge Specific
        /// <summary>
        /// Returns the number stored as text in label 10 of a digital gauge. It returns 0 for any
        /// other gauge type or when there are 11 labels or fewer. Convert.ToInt16 throws if that
        /// text is not a valid 16-bit integer.
        /// </summary>
        private int GetPrecision(BaseGauge gauge)
        {
            int value = 0;

            if (gauge is DigitalGauge)
            {
                LabelComponentCollection comp = ((BaseGaugeWin)(gauge as DigitalGauge)).Labels;
                if (comp != null && comp.Count > 10)
                {
                    value = Convert.ToInt16(((Label)comp[10]).Text);
                }
            }

            return value;
        }
        
        /// <summary>
        /// Stores the integer digit count in label 11, then adds the stored precision to get the
        /// total number of digit cells. For example, 3 digits with precision 2 gives 5 cells, so
        /// label 1 moves to x 216.5 and the effect layer's bottom right to x 280.
        /// </summary>
        private void SetDigits(BaseGauge gauge, int value)
        {
            if (gauge is DigitalGauge)
            {
                LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
                // Label 11 is written only when it exists, but the layout branches below index
                // labels 0 and 1 and effect layer 0 without a check, so a laid-out gauge must have
                // them.
                if (labels.Count>11)
                    ((Label)labels[11]).Text = Convert.ToString(value);

                // The precision is read after label 11 is written, so later reads of both slots
                // agree with this call.
                int precsion = GetPrecision(gauge);
                int digitCount = value + precsion;

                ((DigitalGauge)gauge).DigitCount = digitCount;
                // Only totals from 1 through 13 have a layout. Any other total still sets
                // DigitCount but leaves the label positions and effect layer where they were. From
                // 5 cells on, label 0 stays at x 64, and label 1 and the layer edge move about 47
                // units per extra cell.
                if (digitCount == 1)
                {
                    ((Label)labels[0]).Position	= new PointF2D(-20, -13);
                    ((Label)labels[1]).Position	= new PointF2D(108.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(88f, 52f);
                }
                else if (digitCount == 2)
                {
                    ((Label)labels[0]).Position	= new PointF2D(10, -13);
                    ((Label)labels[1]).Position	= new PointF2D(137.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(135f, 52f);
                }
                else if (digitCount == 3)
                {
                    ((Label)labels[0]).Position	= new PointF2D(31, -13);
                    ((Label)labels[1]).Position	= new PointF2D(157.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(183f, 52f);
                }
                else if (digitCount == 4)
                {
                    ((Label)labels[0]).Position	= new PointF2D(44, -13);
                    ((Label)labels[1]).Position	= new PointF2D(188f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(230f, 52f);
                }
                else if (digitCount == 5)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(216.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(280f, 52f);
                }
                else if (digitCount == 6)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(261.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(325f, 52f);
                }
                else if (digitCount == 7)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(309.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(373f, 52f);
                }
                else if (digitCount == 8)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(357f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(420f, 52f);
                }
                else if (digitCount == 9)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(405.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(468f, 52f);
                }
                else if (digitCount == 10)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(453.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(514f, 52f);
                }
                else if (digitCount == 11)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(500.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(563f, 52f);
                }
                else if (digitCount == 12)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(547.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(610f, 52f);
                }
                else if (digitCount == 13)
                {
                    ((Label)labels[0]).Position	= new PointF2D(64, -13);
                    ((Label)labels[1]).Position	= new PointF2D(594.5f, -13f);
                    ((DigitalEffectLayer)((DigitalGauge)gauge).EffectLayers[0]).BottomRight	= new PointF2D(658f, 52f);
                }
                // Pushes the current sample again so the value is drawn with the new digit count.
                RefreshGaugeValue(gauge);
            }
        }
        
        /// <summary>
        /// Writes the precision into label 10, where GetPrecision and SetDigits read it. It does
        /// not change DigitCount or the layout, so SetDigits must run afterwards for the cell count
        /// to include it.
        /// </summary>
        private void SetPrecision(BaseGauge gauge, int value)
        {
            if (gauge is DigitalGauge)
            {
                LabelComponentCollection labels = ((BaseGaugeWin)(gauge as DigitalGauge)).Labels;
                if (labels.Count > 10)
                    ((Label)labels[10]).Text = Convert.ToString(value);

                RefreshGaugeValue(gauge);
            }
        }
        #endregion

        #region General Gauge
        /// <summary>
        /// Finds the gauge's position in Gauges and uses it as the index into GaugeSamples, so the
        /// two lists must stay in the same order. The value falls back to 0 when the gauge is not
        /// listed, has no sample at that index, or its sample is not valid.
        /// </summary>
        private void RefreshGaugeValue(BaseGauge gauge)
        {
            int gaugeIndex = Gauges.IndexOf(gauge);
            double val = 0;

            if ((gaugeIndex >= 0) && (gaugeIndex < GaugeSamples.Count))
            {
                Sample sample = GaugeSamples[gaugeIndex];
                if (sample.IsValid())
                {
                    val = sample.Value;
                }
            }
            SetGaugeValue(gauge, val);
        }

        /// <summary>
        /// Reads MaxValue from the first scale only, so a circular or linear gauge must have at
        /// least one scale. Any other gauge type returns null.
        /// </summary>
        private float? GetScaleMax(BaseGauge gauge)
        {
            float? value = null;
            if (gauge is CircularGauge)
            {
                ArcScaleComponentCollection comp = ((CircularGauge)gauge).Scales;
                value = ((ArcScale)comp[0]).MaxValue;
            }
            else if (gauge is LinearGauge)
            {
                LinearScaleComponentCollection comp = ((LinearGauge)gauge).Scales;
                value = ((LinearScale)comp[0]).MaxValue;
            }
            return value;
        }
        
        /// <summary>
        /// A null value leaves the gauge unchanged. Circular gauges set only their first scale and
        /// throw if GetScaleMin reports no minimum. Linear gauges need more than three scales, and
        /// then all four of the first four receive the same maximum.
        /// </summary>
        private void SetScaleMax(BaseGauge gauge, float? value)
        {
            if (value != null)
            {
                if (gauge is CircularGauge)
                {
                    if (((CircularGauge)gauge).Scales.Count > 0)
                    {
                        float? min = GetScaleMin(gauge);
                        if (min == null) { throw new InvalidOperationException("You must set the min value of a gauge prior to setting the max value."); }

                        // Adjust Max
                        ((ArcScale)((CircularGauge)gauge).Scales[0]).MaxValue = value.Value;
                    }
                }
                else if (gauge is LinearGauge)
                {
                    // Given the second test, the first one never decides the result.
                    if ((((LinearGauge)gauge).Scales.Count > 0) &&
                        (((LinearGauge)gauge).Scales.Count > 3))
                    {
                        ((LinearScale)((LinearGauge)gauge).Scales[0]).MaxValue = value.Value;
                        ((LinearScale)((LinearGauge)gauge).Scales[1]).MaxValue = value.Value;
                        ((LinearScale)((LinearGauge)gauge).Scales[2]).MaxValue = value.Value;
                        ((LinearScale)((LinearGauge)gauge).Scales[3]).MaxValue = value.Value;
                    }
                }
            }
        }
        #endregion

        #region Circular Gauge Specific
        /// <summary>
        /// Returns the start value of range 0 on the first arc scale. The cast fails for a gauge
        /// that is not circular.
        /// </summary>
        private float? GetCautionRangeStart(BaseGauge gauge)
        {
            return ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[0].StartValue;
        }
        
        /// <summary>
        /// Changes only the start thickness of range 1; the end stays 12 either way. Hiding narrows
        /// the start from 6 to 1, so the band tapers instead of disappearing.
        /// </summary>
        private void SetCautionHidden(BaseGauge gauge, bool hidden)
        {
            if (hidden)
            {
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[1].StartThickness = 1.0f;
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[1].EndThickness = 12.0f;
            }
            else
            {
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[1].StartThickness = 6.0f;
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[1].EndThickness = 12.0f;
            }
        }
        
        /// <summary>
        /// Moves the start of range 0; a null start leaves it as it is.
        /// </summary>
        private void SetCautionRange(BaseGauge gauge, float? start)
        {
            if (start != null)
            {
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[0].StartValue = start.Value;
            }
        }
        
        /// <summary>
        /// Returns the start value of range 1 on the first arc scale, the range whose thickness
        /// SetCautionHidden changes.
        /// </summary>
        private float? GetDangerRangeStart(BaseGauge gauge)
        {
            return ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[1].StartValue;
        }
        
        /// <summary>
        /// Acts on range 0 and keeps the start thickness at 1. Hiding widens the end thickness to
        /// 12, and showing sets it back to 6.
        /// </summary>
        private void SetDangerHidden(BaseGauge gauge, bool hidden)
        {
            if (hidden)
            {
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[0].StartThickness = 1.0f;
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[0].EndThickness = 12.0f;
            }
            else
            {
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[0].StartThickness = 1.0f;
                ((ArcScale)((CircularGauge)gauge).Scales[0]).Ranges[0].EndThickness = 6.0f;
            }
        }
        #endregion
    }
    
}
