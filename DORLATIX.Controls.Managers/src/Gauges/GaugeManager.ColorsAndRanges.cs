/*
 * Reads and writes a gauge's danger range, four colors and two thresholds, choosing the storage by
 * the gauge's concrete type. Linear gauges hold colors as the solid brushes of range bars 0 to 3
 * and thresholds as the anchor values of bars 1 and 2. Digital gauges hold the same settings as
 * text in labels 2, 3 and 5 to 8. State indicator gauges hold thresholds as the names of the first
 * indicator's states 0 and 1. Getters return 0 or null when no branch matches, and setters then
 * change nothing.
 */
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using System;
using System.Drawing;
using System.Globalization;


namespace DORLATIX.Controls.Managers.Gauges
{
	public partial class GaugeManager : IDisposable
	{
		/// <summary>
		/// Treats the gauge as circular and adjusts ranges 1 and 0 of its first scale; any other
		/// gauge type fails at the cast. Range 1 runs from start up to the scale maximum, and range
		/// 0 ends wherever range 1 begins or at the caution start, whichever is larger.
		/// </summary>
		private void SetDangerRange(BaseGauge gauge, float? start)
		{
			// A null start leaves both ranges as they are.
			if (start.HasValue)
			{
				((CircularGauge)(object)gauge).Scales[0].Ranges[1].StartValue = start.Value;
				((CircularGauge)(object)gauge).Scales[0].Ranges[1].EndValue = GetScaleMax(gauge).Value;
				// With a start of zero, range 1 still moves but range 0 keeps its old end.
				if (start.Value != 0f)
				{
					// Example: caution start 60 and start 80 end range 0 at 80; caution start 90
					// and start 80 end it at 90.
					if (GetCautionRangeStart(gauge).Value < start.Value)
					{
						((CircularGauge)(object)gauge).Scales[0].Ranges[0].EndValue = start.Value;
					}
					else
					{
						((CircularGauge)(object)gauge).Scales[0].Ranges[0].EndValue = GetCautionRangeStart(gauge).Value;
					}
				}
			}
		}

		/// <summary>
		/// Returns color 1 as a packed ARGB int, taken from range bar 0's brush or from label 5's
		/// text.
		/// </summary>
		private int GetColor1(BaseGauge gauge)
		{
			Color color = default(Color);
			// The 0 left here for unmatched gauges is the same value as fully transparent black,
			// so callers cannot tell the two apart.
			int result = 0;
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				// The brush is cast with as, so a brush that is not a SolidBrushObject yields null
				// before Color is read.
				color = (((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[0]).AppearanceRangeBar.ContentBrush as SolidBrushObject).Color;
				result = color.ToArgb();
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				// Label 5 exists only when there are more than five labels; with fewer, the result
				// stays 0.
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 5)
				{
					// FromHtml accepts "#RRGGBB" text or a color name, and a parsed hex color
					// always has full alpha.
					color = ColorTranslator.FromHtml(((Label)((BaseReadOnlyList<LabelComponent>)labels)[5]).Text);
					result = color.ToArgb();
				}
			}
			return result;
		}

		/// <summary>
		/// Stores color 1 in the same place GetColor1 reads it, so values set here read back there.
		/// </summary>
		private void SetColor1(BaseGauge gauge, int colorInt)
		{
			// FromArgb keeps the alpha from the top byte of colorInt.
			Color color = Color.FromArgb(colorInt);
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[0]).AppearanceRangeBar.ContentBrush = (BrushObject)(object)GetOrCreateBrush(color);
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				// ToHtml writes the color as "#RRGGBB" and drops alpha, so on digital gauges
				// 0x80FF0000 is stored as "#FF0000" and reads back as 0xFFFF0000 (-65536).
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 5)
				{
					((Label)((BaseReadOnlyList<LabelComponent>)labels)[5]).Text = ColorTranslator.ToHtml(color);
				}
			}
		}

		/// <summary>
		/// Color 2 follows the color 1 pattern with range bar 1 and label 6, which needs more than
		/// six labels.
		/// </summary>
		private int GetColor2(BaseGauge gauge)
		{
			Color color = default(Color);
			int result = 0;
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				color = (((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[1]).AppearanceRangeBar.ContentBrush as SolidBrushObject).Color;
				result = color.ToArgb();
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 6)
				{
					color = ColorTranslator.FromHtml(((Label)((BaseReadOnlyList<LabelComponent>)labels)[6]).Text);
					result = color.ToArgb();
				}
			}
			return result;
		}

		/// <summary>
		/// Writes color 2 where GetColor2 reads it: range bar 1's brush or label 6's text.
		/// </summary>
		private void SetColor2(BaseGauge gauge, int colorInt)
		{
			Color color = Color.FromArgb(colorInt);
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[1]).AppearanceRangeBar.ContentBrush = (BrushObject)(object)GetOrCreateBrush(color);
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 6)
				{
					((Label)((BaseReadOnlyList<LabelComponent>)labels)[6]).Text = ColorTranslator.ToHtml(color);
				}
			}
		}

		/// <summary>
		/// Color 3 uses range bar 2 and label 7, which needs more than seven labels.
		/// </summary>
		private int GetColor3(BaseGauge gauge)
		{
			Color color = default(Color);
			int result = 0;
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				color = (((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[2]).AppearanceRangeBar.ContentBrush as SolidBrushObject).Color;
				result = color.ToArgb();
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 7)
				{
					color = ColorTranslator.FromHtml(((Label)((BaseReadOnlyList<LabelComponent>)labels)[7]).Text);
					result = color.ToArgb();
				}
			}
			return result;
		}

		/// <summary>
		/// Writes color 3 where GetColor3 reads it: range bar 2's brush or label 7's text.
		/// </summary>
		private void SetColor3(BaseGauge gauge, int colorInt)
		{
			Color color = Color.FromArgb(colorInt);
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[2]).AppearanceRangeBar.ContentBrush = (BrushObject)(object)GetOrCreateBrush(color);
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 7)
				{
					((Label)((BaseReadOnlyList<LabelComponent>)labels)[7]).Text = ColorTranslator.ToHtml(color);
				}
			}
		}

		/// <summary>
		/// Color 4 uses range bar 3 and label 8, which needs more than eight labels.
		/// </summary>
		private int GetColor4(BaseGauge gauge)
		{
			Color color = default(Color);
			int result = 0;
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				color = (((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[3]).AppearanceRangeBar.ContentBrush as SolidBrushObject).Color;
				result = color.ToArgb();
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 8)
				{
					color = ColorTranslator.FromHtml(((Label)((BaseReadOnlyList<LabelComponent>)labels)[8]).Text);
					result = color.ToArgb();
				}
			}
			return result;
		}

		/// <summary>
		/// Writes color 4 where GetColor4 reads it: range bar 3's brush or label 8's text.
		/// </summary>
		private void SetColor4(BaseGauge gauge, int colorInt)
		{
			Color color = Color.FromArgb(colorInt);
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[3]).AppearanceRangeBar.ContentBrush = (BrushObject)(object)GetOrCreateBrush(color);
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 8)
				{
					((Label)((BaseReadOnlyList<LabelComponent>)labels)[8]).Text = ColorTranslator.ToHtml(color);
				}
			}
		}

		/// <summary>
		/// Returns the first threshold as a float, or null when the gauge is none of the three
		/// handled types or a digital gauge has too few labels.
		/// </summary>
		private float? GetRange1(BaseGauge gauge)
		{
			float? result = null;
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				// The threshold is range bar 1's anchor, the same bar whose brush holds color 2.
				result = ((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[1]).AnchorValue;
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 2)
				{
					// Parsing uses the current culture, so text such as "2,5" reads as 2.5 under a
					// comma-decimal culture; text that is not a number throws FormatException.
					result = Convert.ToSingle(((Label)((BaseReadOnlyList<LabelComponent>)labels)[2]).Text, CultureInfo.CurrentCulture);
				}
			}
			else if (gauge is StateIndicatorGauge)
			{
				// The number is stored as the name of the first indicator's first state.
				result = Convert.ToSingle(((StateIndicator)((BaseReadOnlyList<StateIndicatorComponent>)((StateIndicatorGauge)(object)gauge).Indicators)[0]).States[0].Name, CultureInfo.CurrentCulture);
			}
			return result;
		}

		/// <summary>
		/// Stores the first threshold where GetRange1 reads it; a null value changes nothing.
		/// </summary>
		private void SetRange1(BaseGauge gauge, float? topOfRange)
		{
			if (topOfRange.HasValue)
			{
				if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
				{
					((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[1]).AnchorValue = topOfRange.Value;
				}
				else if (gauge is DigitalGauge)
				{
					LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
					if (((BaseReadOnlyList<LabelComponent>)labels).Count > 2)
					{
						((Label)((BaseReadOnlyList<LabelComponent>)labels)[2]).Text = Convert.ToString((object)topOfRange);
					}
				}
				else if (gauge is StateIndicatorGauge)
				{
					((StateIndicator)((BaseReadOnlyList<StateIndicatorComponent>)((StateIndicatorGauge)(object)gauge).Indicators)[0]).States[0].Name = Convert.ToString((object)topOfRange);
				}
			}
		}

		/// <summary>
		/// Reads the second threshold the same way as GetRange1, from range bar 2, label 3 (needing
		/// more than three labels) or state 1's name.
		/// </summary>
		private float? GetRange2(BaseGauge gauge)
		{
			float? result = null;
			if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
			{
				result = ((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[2]).AnchorValue;
			}
			else if (gauge is DigitalGauge)
			{
				LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
				if (((BaseReadOnlyList<LabelComponent>)labels).Count > 3)
				{
					result = Convert.ToSingle(((Label)((BaseReadOnlyList<LabelComponent>)labels)[3]).Text, CultureInfo.CurrentCulture);
				}
			}
			else if (gauge is StateIndicatorGauge)
			{
				result = Convert.ToSingle(((StateIndicator)((BaseReadOnlyList<StateIndicatorComponent>)((StateIndicatorGauge)(object)gauge).Indicators)[0]).States[1].Name, CultureInfo.CurrentCulture);
			}
			return result;
		}

		/// <summary>
		/// Stores the second threshold where GetRange2 reads it, formatting text with the current
		/// culture as SetRange1 does.
		/// </summary>
		private void SetRange2(BaseGauge gauge, float? topOfRange)
		{
			if (topOfRange.HasValue)
			{
				if (gauge is LinearGauge && ((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars).Count > 0)
				{
					((LinearScaleRangeBarComponent)((BaseReadOnlyList<LinearScaleRangeBarComponent>)((LinearGauge)(object)gauge).RangeBars)[2]).AnchorValue = topOfRange.Value;
				}
				else if (gauge is DigitalGauge)
				{
					LabelComponentCollection labels = ((DigitalGauge)gauge).Labels;
					if (((BaseReadOnlyList<LabelComponent>)labels).Count > 3)
					{
						((Label)((BaseReadOnlyList<LabelComponent>)labels)[3]).Text = Convert.ToString((object)topOfRange);
					}
				}
				else if (gauge is StateIndicatorGauge)
				{
					((StateIndicator)((BaseReadOnlyList<StateIndicatorComponent>)((StateIndicatorGauge)(object)gauge).Indicators)[0]).States[1].Name = Convert.ToString((object)topOfRange);
				}
			}
		}
	}
}
