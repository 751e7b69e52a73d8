/*
 * Builds complete gauge layouts in code for the DevExpress gauge controls: a full circular dial, a
 * half dial, vertical and horizontal four-bar linear gauges, a digital readout and a state (LED)
 * indicator. Each method creates new components for its gauge type and wraps them and the gauge in
 * ISupportInitialize BeginInit/EndInit. Inside that block it attaches them to the caller's gauge,
 * then sets their geometry and appearance from fixed numbers. Nothing is kept between calls; the
 * only inputs are the gauge and a rectangle that becomes its Bounds. AddRange appends to the
 * gauge's collections, so styling the same gauge twice leaves two sets of parts.
 */
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using System.Collections.Generic;
using System.Drawing;

namespace DORLATIX.Controls.Gauges
{
    /// <summary>
    /// Has no fields, so every method works only on the gauge it is given and the components it
    /// creates, and one instance can style any number of gauges in any order.
    /// </summary>
    internal class IceColdGaugeStylizer : BaseGaugeStylizer
    {
        /// <summary>
        /// Full dial: one arc scale with two colored ranges, two stacked background layers, a
        /// needle, a spindle cap and two red titles. The scale runs up to 100 over a 300-degree arc
        /// that is open at the bottom.
        /// </summary>
        public void StylizeCircularGauge(CircularGauge myCircularGauge, Rectangle bounds)
        {
            // New components are created on every call, before BeginInit, so each one can enter
            // initialization mode before any of its properties are touched.
            ArcScaleComponent scale1 = new ArcScaleComponent();
            ArcScaleBackgroundLayerComponent bg1 = new ArcScaleBackgroundLayerComponent();
            ArcScaleBackgroundLayerComponent bg2 = new ArcScaleBackgroundLayerComponent();
            ArcScaleRange range1 = new ArcScaleRange();
            ArcScaleRange range2 = new ArcScaleRange();
            ArcScaleNeedleComponent needle1 = new ArcScaleNeedleComponent();
            ArcScaleSpindleCapComponent cap1 = new ArcScaleSpindleCapComponent();
            LabelComponent label1 = new LabelComponent();
            LabelComponent label2 = new LabelComponent();

           ((System.ComponentModel.ISupportInitialize)(myCircularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bg2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(needle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cap1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).BeginInit();

            // Parts are attached to the gauge before they are configured; this happens while the
            // gauge and every part are still between BeginInit and EndInit.
            myCircularGauge.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] {bg1, bg2 });
            // The caller's rectangle only places the gauge; the coordinates set below are fixed
            // numbers and do not change with this rectangle.
            myCircularGauge.Bounds = bounds;
            myCircularGauge.Labels.AddRange(new LabelComponent[] { label1, label2 });
            myCircularGauge.Name = "circularGauge1";
            myCircularGauge.Needles.AddRange(new ArcScaleNeedleComponent[] { needle1 });
            myCircularGauge.Scales.AddRange(new ArcScaleComponent[] { scale1 });
            myCircularGauge.SpindleCaps.AddRange(new ArcScaleSpindleCapComponent[] { cap1 });

            // SolidBrushObject is given its color as a "Color:..." string here and as a Color
            // value for the ranges further down; both forms appear in this class.
            scale1.AppearanceTickmarkText.Font = new Font("Tahoma", 12F);
            scale1.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            // A center of (125,125) with radius 122 makes the dial reach from 3 to 247 on each
            // axis.
            scale1.Center = new PointF2D(125F, 125F);
            // From StartAngle -240 to EndAngle 60 the arc covers 60 - (-240) = 300 degrees; with a
            // minimum of 0 and MaxValue 100, each unit of value takes 3 degrees.
            scale1.EndAngle = 60F;
            // The "{0:G}" general format prints whole tick values without decimals, for example 20
            // as "20".
            scale1.MajorTickmark.FormatString = "{0:G}";
            // Both major offsets are negative and the text offset is 15 units larger than the
            // shape offset, so the numbers sit clear of the tick shapes.
            scale1.MajorTickmark.ShapeOffset = -12F;
            scale1.MajorTickmark.ShapeScale = new FactorF2D(0.6F, 0.8F);
            scale1.MajorTickmark.ShapeType = TickmarkShapeType.Rectangle2;
            scale1.MajorTickmark.TextOffset = -27F;
            // Radial orientation turns each tick number along its radius instead of keeping it
            // upright.
            scale1.MajorTickmark.TextOrientation = LabelOrientation.Radial;
            scale1.MaxValue = 100F;
            // Four minor ticks between each pair of majors split every major step into five equal
            // parts.
            scale1.MinorTickCount = 4;
            scale1.MinorTickmark.ShapeOffset = -5F;
            scale1.MinorTickmark.ShapeScale = new FactorF2D(0.6F, 1F);
            scale1.MinorTickmark.ShapeType = TickmarkShapeType.Line2;
            scale1.Name = "scale1";
            // Equal X and Y radii keep the arc circular rather than elliptical.
            scale1.RadiusX = 122F;
            scale1.RadiusY = 122F;
            scale1.StartAngle = -240F;
            // The ranges are added before their values are set further down; their StartValue and
            // EndValue are in scale units, not degrees.
            scale1.Ranges.AddRange(new IRange[] {
            range1,
            range2});
            // Both background layers follow scale1. A lower ZOrder draws in front, so bg2 at 999
            // lies over bg1 at 1000, and the needle (-50), cap (-100) and labels (-1001) lie over
            // both.
            bg1.ArcScale = scale1;
            bg1.Name = "bg1";
            bg1.ShapeType = BackgroundLayerShapeType.Style3;
            bg1.ZOrder = 1000;
            bg2.ArcScale = scale1;
            bg2.Name = "bg2";
            bg2.ShapeType = BackgroundLayerShapeType.Style4;
            // Only bg2 gets an explicit 150×150 size; bg1 keeps its default size.
            bg2.Size = new System.Drawing.SizeF(150F, 150F);
            bg2.ZOrder = 999;

            // The needle follows scale1's Value; its start and end offsets set how far it reaches
            // around the center and toward the arc.
            needle1.ArcScale = scale1;
            needle1.EndOffset = 5F;
            needle1.Name = "needle1";
            needle1.ShapeType = NeedleShapeType.Style5;
            needle1.StartOffset = -21F;
            needle1.ZOrder = -50;

            // The 16×16 cap at ZOrder -100 is drawn over the needle at -50, covering the needle's
            // pivot.
            cap1.ArcScale = scale1;
            cap1.Name = "cap1";
            cap1.ShapeType = SpindleCapShapeType.Style3;
            cap1.Size = new System.Drawing.SizeF(16F, 16F);
            cap1.ZOrder = -100;

            // Both titles sit on x=125, the dial's center line. Label1 at y=85 uses line alignment
            // Far, so its text rests on the bottom of its box, above the center. Label2 at y=150
            // uses Near, so its text hangs from the top of its box, below the center. NoClip lets
            // text run past the label box instead of being cut off.
            label1.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            label1.AppearanceText.Font = new Font("Tahoma", 12F);
            label1.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label1.Name = "circularGauge1_Label1";
            label1.Position = new PointF2D(125F, 85F);
            label1.Text = "Title 1";
            label1.ZOrder = -1001;

            label2.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            label2.AppearanceText.Font = new Font("Tahoma", 12F);
            label2.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Near, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label2.Name = "circularGauge1_Label2";
            label2.Position = new PointF2D(125F, 150F);
            label2.Text = "Title 2";
            label2.ZOrder = -1001;

            // Yellow from 80 to 90 and red from 90 to 100 color the top fifth of the scale. At 3
            // degrees per unit each band is 30 degrees wide, and the red one ends at the arc's
            // 60-degree end. The two bands meet at 90 with no gap.
            range1.AppearanceRange.ContentBrush = new SolidBrushObject(System.Drawing.Color.Yellow);
            range1.StartValue = 80;
            range1.EndValue = 90;
            range2.AppearanceRange.ContentBrush = new SolidBrushObject(System.Drawing.Color.Red);
            range2.StartValue = 90;
            range2.EndValue = 100;

            ((System.ComponentModel.ISupportInitialize)(myCircularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bg2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(needle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cap1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).EndInit();
        }

        /// <summary>
        /// Half dial: one arc scale from -180 to 0 degrees (a 180-degree arc over the top) reading
        /// up to 125, with one background, a needle, a cap, two ranges and two titles.
        /// </summary>
        public void StylizeHalfCircularGauge(CircularGauge myHalfCircularGauge, Rectangle bounds)
        {
            ArcScaleComponent scale1 = new ArcScaleComponent();
            ArcScaleBackgroundLayerComponent bg1 = new ArcScaleBackgroundLayerComponent();
            ArcScaleNeedleComponent needle1 = new ArcScaleNeedleComponent();
            ArcScaleSpindleCapComponent cap1 = new ArcScaleSpindleCapComponent();
            LabelComponent label1 = new LabelComponent();
            LabelComponent label2 = new LabelComponent();
            ArcScaleRange range1 = new ArcScaleRange();
            ArcScaleRange range2 = new ArcScaleRange();

            ((System.ComponentModel.ISupportInitialize)(myHalfCircularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(needle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cap1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).BeginInit();

            // Unlike the full dial, there is only one background layer here.
            myHalfCircularGauge.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] {bg1 });
            myHalfCircularGauge.Bounds = bounds;
            myHalfCircularGauge.Labels.AddRange(new LabelComponent[] { label1, label2 });
            myHalfCircularGauge.Name = "halfCircularGauge1";
            myHalfCircularGauge.Needles.AddRange(new ArcScaleNeedleComponent[] { needle1 });
            myHalfCircularGauge.Scales.AddRange(new ArcScaleComponent[] { scale1 });
            myHalfCircularGauge.SpindleCaps.AddRange(new ArcScaleSpindleCapComponent[] { cap1 });

            scale1.AppearanceTickmarkText.Font = new Font("Tahoma", 12F);
            scale1.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            // The center is moved down to y=165 so the upper half-circle of radius 123 fits: its
            // top reaches 165 - 123 = 42, and its ends lie at x=2 and x=248.
            scale1.Center = new PointF2D(125F, 165F);
            scale1.EndAngle = 0F;
            // With a minimum of 0, six major ticks over 0 to 125 fall every 25 (0, 25, 50, 75,
            // 100, 125). Four minor ticks split each step into 5-unit parts, and "{0:F0}" prints
            // every value with no decimals.
            scale1.MajorTickCount = 6;
            scale1.MajorTickmark.FormatString = "{0:F0}";
            scale1.MajorTickmark.ShapeOffset = -14F;
            scale1.MajorTickmark.ShapeScale = new FactorF2D(0.6F, 0.8F);
            scale1.MajorTickmark.ShapeType = TickmarkShapeType.Rectangle2;
            scale1.MajorTickmark.TextOffset = -27F;
            scale1.MajorTickmark.TextOrientation = LabelOrientation.Radial;
            scale1.MaxValue = 125F;
            scale1.MinorTickCount = 4;
            scale1.MinorTickmark.ShapeOffset = -7F;
            scale1.MinorTickmark.ShapeScale = new FactorF2D(0.6F, 1F);
            scale1.MinorTickmark.ShapeType = TickmarkShapeType.Line2;
            scale1.Name = "scale1";
            scale1.RadiusX = 123F;
            scale1.RadiusY = 123F;
            scale1.StartAngle = -180F;
            // The needle starts at value 0.
            scale1.Value = 0F;
            scale1.Ranges.AddRange(new IRange[] {
            range1,
            range2});

            bg1.ArcScale = scale1;
            bg1.Name = "bg1";
            // ScaleCenterPos is given in fractions of the layer. 0.5 centers the scale across the
            // layer, and 0.71 of the 176-unit height puts the scale center about 125 units down,
            // leaving about 51 units of layer below it.
            bg1.ScaleCenterPos = new PointF2D(0.5F, 0.71F);
            bg1.ShapeType = BackgroundLayerShapeType.Style2;
            bg1.Size = new System.Drawing.SizeF(250F, 176F);
            bg1.ZOrder = 1000;
            // The needle and cap match the full dial, with the cap at -100 drawn over the needle
            // at -50.
            needle1.ArcScale = scale1;
            needle1.EndOffset = 5F;
            needle1.Name = "needle1";
            needle1.ShapeType = NeedleShapeType.Style5;
            needle1.StartOffset = -21F;
            needle1.ZOrder = -50;
            cap1.ArcScale = scale1;
            cap1.Name = "cap1";
            cap1.ShapeType = SpindleCapShapeType.Style3;
            cap1.Size = new System.Drawing.SizeF(16F, 16F);
            cap1.ZOrder = -100;
            // The titles are at y=108 (bottom-aligned) and y=138 (top-aligned). Both are above the
            // scale center at y=165, so they sit inside the half-arc.
            label1.AppearanceText.Font = new Font("Tahoma", 12F);
            label1.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            label1.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label1.Name = "label1";
            label1.Text = "Title 1";
            label1.ZOrder = -1001;
            label1.Position = new PointF2D(125F, 108F);
            label2.AppearanceText.Font = new Font("Tahoma", 12F);
            label2.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            label2.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Near, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label2.Name = "label2";
            label2.Text = "Title 2";
            label2.ZOrder = -1001;
            label2.Position = new PointF2D(125F, 138F);
            // Yellow covers 90 to 100 and red covers 100 to 125. With a minimum of 0, 180 degrees
            // over 125 units is 1.44 degrees per unit, so the yellow band spans 14.4 degrees and
            // the red one 36.
            range1.AppearanceRange.ContentBrush = new SolidBrushObject(System.Drawing.Color.Yellow);
            range1.StartValue = 90;
            range1.EndValue = 100;
            range2.AppearanceRange.ContentBrush = new SolidBrushObject(System.Drawing.Color.Red);
            range2.StartValue = 100;
            range2.EndValue = 125;

            ((System.ComponentModel.ISupportInitialize)(myHalfCircularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(needle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cap1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).EndInit();
        }

        //stylized Vertical 500PSI Linear
        public void StylizeVerticalLinearGauge(LinearGauge myVerticalLinearGauge, Rectangle bounds)
        {
            // Column gauge with four scales up to 500, one range bar per scale, a background, a
            // level and two titles. Scale1 and scale2 run from y=213 up to 37, while scale3 and
            // scale4 run from 230 up to 20.
            LinearScaleComponent scale1 = new LinearScaleComponent();
            LinearScaleComponent scale2 = new LinearScaleComponent();
            LinearScaleComponent scale3 = new LinearScaleComponent();
            LinearScaleComponent scale4 = new LinearScaleComponent();
            LinearScaleBackgroundLayerComponent bg1 = new LinearScaleBackgroundLayerComponent();
            LinearScaleLevelComponent level1 = new LinearScaleLevelComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar1 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar2 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar3 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar4 = new LinearScaleRangeBarComponent();
            LabelComponent label1 = new LabelComponent();
            LabelComponent label2 = new LabelComponent();

            ((System.ComponentModel.ISupportInitialize)(myVerticalLinearGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(level1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).BeginInit();

            // Scales and range bars are added in matching order, and each bar is later linked to
            // the scale with the same number.
            myVerticalLinearGauge.BackgroundLayers.AddRange(new LinearScaleBackgroundLayerComponent[] { bg1 });
            myVerticalLinearGauge.Bounds = bounds;
            myVerticalLinearGauge.Levels.AddRange(new LinearScaleLevelComponent[] { level1 });
            myVerticalLinearGauge.Name = "linearGauge1";
            myVerticalLinearGauge.Scales.AddRange(new LinearScaleComponent[] { scale1, scale2, scale3, scale4 });
            myVerticalLinearGauge.RangeBars.AddRange(new LinearScaleRangeBarComponent[] {linearGauge1_RangeBar1, linearGauge1_RangeBar2, linearGauge1_RangeBar3, linearGauge1_RangeBar4 });
            myVerticalLinearGauge.Labels.AddRange(new LabelComponent[] { label1, label2 });

            // Scale1 places its ticks and numbers on the positive side (offsets 6 and 12, text
            // 32), while the other three scales use -18 and text -32. As a result, numbers appear
            // on both sides of the column.
            scale1.AppearanceTickmarkText.Font = new Font("Tahoma", 8F);
            scale1.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            scale1.EndPoint = new PointF2D(62.5F, 37F);
            // With a minimum of 0, six majors over 500 give steps of 100 (0, 100, ..., 500) and
            // four minors give 20-unit steps. Over scale1's 176-unit length, each 100 takes about
            // 35.2 units.
            scale1.MajorTickCount = 6;
            scale1.MajorTickmark.FormatString = "{0:G}";
            scale1.MajorTickmark.ShapeOffset = 6F;
            scale1.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale1.MajorTickmark.TextOffset = 32F;
            scale1.MaxValue = 500F;
            scale1.MinorTickCount = 4;
            scale1.MinorTickmark.ShapeOffset = 12F;
            scale1.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale1.Name = "scale1";
            // StartPoint lies below EndPoint (y=213 against 37), so values grow upward.
            scale1.StartPoint = new PointF2D(62.5F, 213F);
            // The scale values 0, 100, 200 and 300 match the AnchorValue of the bar on each scale.
            // A range bar spans from its anchor to its scale's Value, so the bars on scales 2 to 4
            // begin with no length.
            scale1.Value = 0F;
            scale1.ZOrder = 0;

            scale2.AppearanceTickmarkText.Font = new Font("Tahoma", 8F);
            scale2.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            scale2.EndPoint = new PointF2D(62.5F, 37F);
            scale2.MajorTickCount = 6;
            scale2.MajorTickmark.FormatString = "{0:G}";
            scale2.MajorTickmark.ShapeOffset = -18F;
            scale2.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale2.MajorTickmark.TextOffset = -32F;
            scale2.MaxValue = 500F;
            scale2.MinorTickCount = 4;
            scale2.MinorTickmark.ShapeOffset = -18F;
            scale2.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale2.Name = "scale2";
            scale2.StartPoint = new PointF2D(62.5F, 213F);
            scale2.Value = 100F;
            scale2.ZOrder = 0;

            // Scale3 and scale4 use a bold font but set no text brush, so their tick text keeps
            // the component's default brush.
            scale3.AppearanceTickmarkText.Font = new Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            // These two scales span 230 - 20 = 210 units instead of 176, so each 100 takes 42
            // units on them.
            scale3.EndPoint = new PointF2D(62.5F, 20F);
            scale3.MajorTickCount = 6;
            scale3.MajorTickmark.FormatString = "{0:G}";
            scale3.MajorTickmark.ShapeOffset = -18F;
            scale3.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale3.MajorTickmark.TextOffset = -32F;
            scale3.MaxValue = 500F;
            scale3.MinorTickCount = 4;
            scale3.MinorTickmark.ShapeOffset = -18F;
            scale3.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale3.Name = "scale2";
            scale3.StartPoint = new PointF2D(62.5F, 230F);
            scale3.Value = 200F;
            scale3.ZOrder = 0;

            scale4.AppearanceTickmarkText.Font = new Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            scale4.EndPoint = new PointF2D(62.5F, 20F);
            scale4.MajorTickCount = 6;
            scale4.MajorTickmark.FormatString = "{0:G}";
            scale4.MajorTickmark.ShapeOffset = -18F;
            scale4.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale4.MajorTickmark.TextOffset = -32F;
            scale4.MaxValue = 500F;
            scale4.MinorTickCount = 4;
            scale4.MinorTickmark.ShapeOffset = -18F;
            scale4.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale4.Name = "scale2";
            scale4.StartPoint = new PointF2D(62.5F, 230F);
            scale4.Value = 300F;
            scale4.ZOrder = 0;

            // The background follows scale1. Its ScaleStartPos and ScaleEndPos are fractions of
            // the layer that center the scale across it and place it near the bottom and top. For
            // a layer about 250 units tall, 0.85 and 0.15 land at 212.5 and 37.5, next to scale1's
            // 213 and 37.
            bg1.LinearScale = scale1;
            bg1.Name = "bg1";
            bg1.ScaleEndPos = new PointF2D(0.5F, 0.15F);
            bg1.ScaleStartPos = new PointF2D(0.5F, 0.85F);
            bg1.ShapeType = BackgroundLayerShapeType.Style5;
            bg1.ZOrder = 1000;
            // The level follows scale1's Value. Its ZOrder of 2000 is higher than the background's
            // 1000, so it is drawn behind the background.
            level1.LinearScale = scale1;
            level1.Name = "level1";
            level1.ShapeType = LevelShapeSetType.Style11;
            level1.ZOrder = 2000;
            level1.Shader = new StyleShader("Colors[Style1:;Style2:]");
            // The bars are lime on scale1, yellow from 100 on scale2, salmon from 200 on scale3
            // and red from 300 on scale4. At ZOrder -100 they are drawn over the background and
            // level but under the titles. Bar1 sets no AnchorValue, so its anchor is the component
            // default.
            linearGauge1_RangeBar1.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Lime");
            linearGauge1_RangeBar1.EndOffset = -14F;
            linearGauge1_RangeBar1.LinearScale = scale1;
            linearGauge1_RangeBar1.Name = "linearGauge1_RangeBar1";
            linearGauge1_RangeBar1.StartOffset = 14F;
            linearGauge1_RangeBar1.ZOrder = -100;
            linearGauge1_RangeBar2.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Yellow");
            linearGauge1_RangeBar2.EndOffset = -14F;
            linearGauge1_RangeBar2.LinearScale = scale2;
            linearGauge1_RangeBar2.Name = "linearGauge1_RangeBar2";
            linearGauge1_RangeBar2.StartOffset = 14F;
            linearGauge1_RangeBar2.ZOrder = -100;
            linearGauge1_RangeBar2.AnchorValue = 100F;
            linearGauge1_RangeBar3.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Salmon");
            linearGauge1_RangeBar3.EndOffset = -14F;
            linearGauge1_RangeBar3.LinearScale = scale3;
            linearGauge1_RangeBar3.Name = "linearGauge1_RangeBar3";
            linearGauge1_RangeBar3.StartOffset = 14F;
            linearGauge1_RangeBar3.ZOrder = -100;
            linearGauge1_RangeBar3.AnchorValue = 200F;
            linearGauge1_RangeBar4.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Red");
            linearGauge1_RangeBar4.EndOffset = -14F;
            linearGauge1_RangeBar4.LinearScale = scale4;
            linearGauge1_RangeBar4.Name = "linearGauge1_RangeBar4";
            linearGauge1_RangeBar4.StartOffset = 14F;
            linearGauge1_RangeBar4.ZOrder = -100;
            linearGauge1_RangeBar4.AnchorValue = 300F;
            // Both titles are centered at x=64 over the column. Label1 at y=-12 is bottom-aligned
            // above the top of the scales, and label2 at y=263 is top-aligned below their bottom.
            label1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label1.AppearanceText.Font = new Font("Tahoma", 12F);
            label1.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label1.Name = "linearGauge1_Label1";
            label1.Position = new PointF2D(64F, -12F);
            label1.Text = "Title 1";
            label1.ZOrder = -1001;
            label2.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label2.AppearanceText.Font = new Font("Tahoma", 12F);
            label2.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Near, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label2.Name = "linearGauge1_Label2";
            label2.Position = new PointF2D(64F, 263F);
            label2.Text = "Title 2";
            label2.ZOrder = -1001;

            ((System.ComponentModel.ISupportInitialize)(myVerticalLinearGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(level1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).EndInit();
        }

        //stylized Horizontal 500PSI Linear
        public void StylizeHorizontalLinearGauge(LinearGauge myHorizontalLinearGauge, Rectangle bounds)
        {
            // Uses the same parts and the same vertical scale points as the vertical method; the
            // gauge's Orientation setting, not these coordinates, produces the horizontal layout.
            // It differs from the vertical method in several ways: 10-point tick text, "{0:F0}",
            // HorizontalUp text, bar offsets of ±12, and one shared span from 213 to 37 for all
            // four scales.
            LinearScaleComponent scale1 = new LinearScaleComponent();
            LinearScaleComponent scale2 = new LinearScaleComponent();
            LinearScaleComponent scale3 = new LinearScaleComponent();
            LinearScaleComponent scale4 = new LinearScaleComponent();
            LinearScaleBackgroundLayerComponent bg1 = new LinearScaleBackgroundLayerComponent();
            LinearScaleLevelComponent level1 = new LinearScaleLevelComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar1 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar2 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar3 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearGauge1_RangeBar4 = new LinearScaleRangeBarComponent();
            LabelComponent label1 = new LabelComponent();
            LabelComponent label2 = new LabelComponent();

            ((System.ComponentModel.ISupportInitialize)(myHorizontalLinearGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(scale4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(level1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).BeginInit();

            myHorizontalLinearGauge.BackgroundLayers.AddRange(new LinearScaleBackgroundLayerComponent[] { bg1 });
            myHorizontalLinearGauge.Bounds = bounds;
            myHorizontalLinearGauge.Levels.AddRange(new LinearScaleLevelComponent[] { level1 });
            myHorizontalLinearGauge.Name = "linearGauge1";

            // Orientation is set inside the initialization block, before the scales are added and
            // configured.
            myHorizontalLinearGauge.Orientation = ScaleOrientation.Horizontal;

            myHorizontalLinearGauge.Scales.AddRange(new LinearScaleComponent[] { scale1, scale2, scale3, scale4 });
            myHorizontalLinearGauge.RangeBars.AddRange(new LinearScaleRangeBarComponent[] { linearGauge1_RangeBar1, linearGauge1_RangeBar2, linearGauge1_RangeBar3, linearGauge1_RangeBar4 });
            myHorizontalLinearGauge.Labels.AddRange(new LabelComponent[] { label1, label2 });

            scale1.AppearanceTickmarkText.Font = new Font("Tahoma", 10F);
            scale1.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            scale1.EndPoint = new PointF2D(62.5F, 37F);
            scale1.MajorTickCount = 6;
            // "{0:F0}" prints tick values as whole numbers, for example 100 as "100".
            scale1.MajorTickmark.FormatString = "{0:F0}";
            scale1.MajorTickmark.ShapeOffset = 6F;
            scale1.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale1.MajorTickmark.TextOffset = 31F;

            // Sets how the tick numbers are turned; the vertical method leaves this at the
            // default.
            scale1.MajorTickmark.TextOrientation = LabelOrientation.HorizontalUp;
            scale1.MaxValue = 500F;
            scale1.MinorTickCount = 4;
            scale1.MinorTickmark.ShapeOffset = 12F;
            scale1.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale1.Name = "scale1";
            scale1.StartPoint = new PointF2D(62.5F, 213F);
            scale1.Value = 0F;
            scale1.ZOrder = 0;

            scale2.AppearanceTickmarkText.Font = new Font("Tahoma", 10F);
            scale2.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            scale2.EndPoint = new PointF2D(62.5F, 37F);
            scale2.MajorTickCount = 6;
            scale2.MajorTickmark.FormatString = "{0:F0}";
            scale2.MajorTickmark.ShapeOffset = -18F;
            scale2.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale2.MajorTickmark.TextOffset = -30F;

            scale2.MajorTickmark.TextOrientation = LabelOrientation.HorizontalUp;
            scale2.MaxValue = 500F;
            scale2.MinorTickCount = 4;
            scale2.MinorTickmark.ShapeOffset = -18F;
            scale2.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale2.Name = "scale2";
            scale2.StartPoint = new PointF2D(62.5F, 213F);
            scale2.Value = 100F;
            scale2.ZOrder = 0;

            // Unlike its vertical counterpart, scale3 here has a black regular-weight font and
            // shares scale1's span, so all four scales line up.
            scale3.AppearanceTickmarkText.Font = new Font("Tahoma", 10F);
            scale3.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            scale3.EndPoint = new PointF2D(62.5F, 37F);
            scale3.MajorTickCount = 6;
            scale3.MajorTickmark.FormatString = "{0:F0}";
            scale3.MajorTickmark.ShapeOffset = -18F;
            scale3.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale3.MajorTickmark.TextOffset = -30F;

            scale3.MajorTickmark.TextOrientation = LabelOrientation.HorizontalUp;
            scale3.MaxValue = 500F;
            scale3.MinorTickCount = 4;
            scale3.MinorTickmark.ShapeOffset = -18F;
            scale3.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale3.Name = "scale3";
            scale3.StartPoint = new PointF2D(62.5F, 213F);
            scale3.Value = 200F;
            scale3.ZOrder = 0;

            scale4.AppearanceTickmarkText.Font = new Font("Tahoma", 10F);
            scale4.AppearanceTickmarkText.TextBrush = new SolidBrushObject("Color:Black");
            scale4.EndPoint = new PointF2D(62.5F, 37F);
            scale4.MajorTickCount = 6;
            scale4.MajorTickmark.FormatString = "{0:F0}";
            scale4.MajorTickmark.ShapeOffset = -18F;
            scale4.MajorTickmark.ShapeType = TickmarkShapeType.Arrow10;
            scale4.MajorTickmark.TextOffset = -30F;

            scale4.MajorTickmark.TextOrientation = LabelOrientation.HorizontalUp;
            scale4.MaxValue = 500F;
            scale4.MinorTickCount = 4;
            scale4.MinorTickmark.ShapeOffset = -18F;
            scale4.MinorTickmark.ShapeType = TickmarkShapeType.Arrow2;
            scale4.Name = "scale4";
            scale4.StartPoint = new PointF2D(62.5F, 213F);
            scale4.Value = 300F;
            scale4.ZOrder = 0;

            // The background and level match the vertical method, including the level's ZOrder of
            // 2000 behind the background's 1000.
            bg1.LinearScale = scale1;
            bg1.Name = "bg1";
            bg1.ScaleEndPos = new PointF2D(0.5F, 0.15F);
            bg1.ScaleStartPos = new PointF2D(0.5F, 0.85F);
            bg1.ShapeType = BackgroundLayerShapeType.Style5;
            bg1.ZOrder = 1000;
            level1.LinearScale = scale1;
            level1.Name = "level1";
            level1.ShapeType = LevelShapeSetType.Style11;
            level1.ZOrder = 2000;
            level1.Shader = new StyleShader("Colors[Style1:;Style2:]");

            // The bars use offsets of ±12 instead of ±14 and keep the same anchors of 100, 200 and
            // 300 on scales whose Values are 100, 200 and 300.
            linearGauge1_RangeBar1.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Lime");
            linearGauge1_RangeBar1.EndOffset = -12F;
            linearGauge1_RangeBar1.LinearScale = scale1;
            linearGauge1_RangeBar1.Name = "linearGauge1_RangeBar1";
            linearGauge1_RangeBar1.StartOffset = 12F;
            linearGauge1_RangeBar1.ZOrder = -100;
            linearGauge1_RangeBar2.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Yellow");
            linearGauge1_RangeBar2.EndOffset = -12F;
            linearGauge1_RangeBar2.LinearScale = scale2;
            linearGauge1_RangeBar2.Name = "linearGauge1_RangeBar2";
            linearGauge1_RangeBar2.StartOffset = 12F;
            linearGauge1_RangeBar2.ZOrder = -100;
            linearGauge1_RangeBar2.AnchorValue = 100F;
            linearGauge1_RangeBar3.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Salmon");
            linearGauge1_RangeBar3.EndOffset = -12F;
            linearGauge1_RangeBar3.LinearScale = scale3;
            linearGauge1_RangeBar3.Name = "linearGauge1_RangeBar3";
            linearGauge1_RangeBar3.StartOffset = 12F;
            linearGauge1_RangeBar3.ZOrder = -100;
            linearGauge1_RangeBar3.AnchorValue = 200F;
            linearGauge1_RangeBar4.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Red");
            linearGauge1_RangeBar4.EndOffset = -12F;
            linearGauge1_RangeBar4.LinearScale = scale4;
            linearGauge1_RangeBar4.Name = "linearGauge1_RangeBar4";
            linearGauge1_RangeBar4.StartOffset = 12F;
            linearGauge1_RangeBar4.ZOrder = -100;
            linearGauge1_RangeBar4.AnchorValue = 300F;
            // Label1 is left-aligned at x=65 and label2 is right-aligned at x=185. Both are
            // bottom-aligned at y=-5, so the two titles sit above the gauge at its left and right.
            label1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label1.AppearanceText.Font = new Font("Tahoma", 12F);
            label1.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label1.Name = "linearGauge1_Label1";
            label1.Position = new PointF2D(65F, -5F);
            label1.Text = "Title 1";
            label1.ZOrder = -1001;
            label2.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label2.AppearanceText.Font = new Font("Tahoma", 12F);
            label2.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label2.Name = "linearGauge1_Label2";
            label2.Position = new PointF2D(185F, -5F);
            label2.Text = "Title 2";
            label2.ZOrder = -1001;

            ((System.ComponentModel.ISupportInitialize)(myHorizontalLinearGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(scale4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(bg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(level1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearGauge1_RangeBar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).EndInit();
        }

        /// <summary>
        /// Digital readout with one background, two visible titles and ten labels whose text is
        /// transparent. The gauge starts showing "0.00" across five digit positions.
        /// </summary>
        public void StylizeDigitalGauge(DigitalGauge myDigitalGauge, Rectangle bounds)
        {
            DigitalBackgroundLayerComponent bg1 = new DigitalBackgroundLayerComponent();
            LabelComponent label1 = new LabelComponent();
            LabelComponent label2 = new LabelComponent();
            LabelComponent digitalGauge1_digits = new LabelComponent();
            LabelComponent digitalGauge1_min = new LabelComponent();
            LabelComponent digitalGauge1_precision = new LabelComponent();
            LabelComponent digitalGauge1_range1 = new LabelComponent();
            LabelComponent digitalGauge1_range2 = new LabelComponent();
            LabelComponent digitalGauge1_range3 = new LabelComponent();
            LabelComponent digitalGauge1_color1 = new LabelComponent();
            LabelComponent digitalGauge1_color2 = new LabelComponent();
            LabelComponent digitalGauge1_color3 = new LabelComponent();
            LabelComponent digitalGauge1_color4 = new LabelComponent();

            ((System.ComponentModel.ISupportInitialize)(bg1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_digits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_precision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_range1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_range2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_range3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(myDigitalGauge)).BeginInit();
            // Here the gauge itself enters initialization after its parts. The off and on
            // appearance brushes color the unlit and lit segments and are given as color strings.
            myDigitalGauge.AppearanceOff.ContentBrush = new SolidBrushObject("Color:#34000000");
            myDigitalGauge.AppearanceOn.ContentBrush = new SolidBrushObject("Color:Black");

            myDigitalGauge.BackgroundLayers.AddRange(new DigitalBackgroundLayerComponent[] { bg1 });
            // All twelve labels are added at once: the titles first, then the ranges, colors, min,
            // precision and digits labels.
            myDigitalGauge.Labels.AddRange(new LabelComponent[] { label1, label2, digitalGauge1_range1, digitalGauge1_range2, digitalGauge1_range3, digitalGauge1_color1, digitalGauge1_color2, digitalGauge1_color3, digitalGauge1_color4, digitalGauge1_min, digitalGauge1_precision, digitalGauge1_digits });
            myDigitalGauge.Bounds = bounds;
            // Five digit positions hold the starting text "0.00".
            myDigitalGauge.DigitCount = 5;
            myDigitalGauge.Name = "digitalGauge1";
            myDigitalGauge.Text = "0.00";

            // The background runs from (20,0) to (259.8125, 99.9625), about 239.8 by 100 units.
            bg1.BottomRight = new PointF2D(259.8125F, 99.9625F);
            bg1.Name = "bg1";
            bg1.ShapeType = DigitalBackgroundShapeSetType.Style5;
            bg1.TopLeft = new PointF2D(20F, 0F);
            bg1.ZOrder = 1000;
            // The titles sit above the background at y=-13. Label1 is left-aligned at x=65 and
            // label2 is right-aligned at x=215.
            label1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label1.AppearanceText.Font = new Font("Tahoma", 12F);
            label1.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label1.Name = "digitalGauge1_Label1";
            label1.Position = new PointF2D(65F, -13F);
            label1.Text = "Title 1";
            label1.ZOrder = -1001;
            label2.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label2.AppearanceText.Font = new Font("Tahoma", 12F);
            label2.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label2.Name = "digitalGauge1_Label2";
            label2.Position = new PointF2D(215F, -13F);
            label2.Text = "Title 2";
            label2.ZOrder = -1001;
            // The ten remaining labels share one pattern: a transparent brush, Near alignment,
            // position (65,-10) and ZOrder -1001. They carry text that is never visible. The
            // digits label holds "3".
            digitalGauge1_digits.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_digits.AppearanceText.Font = new Font("Tahoma", 12F);
            // These labels set Alignment on their existing format object, whereas the titles
            // receive a new StringFormatObject.
            digitalGauge1_digits.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_digits.Name = "digitalGauge1_digits";
            digitalGauge1_digits.Position = new PointF2D(65F, -10F);
            digitalGauge1_digits.Text = "3";
            digitalGauge1_digits.ZOrder = -1001;
            digitalGauge1_min.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_min.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_min.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_min.Name = "digitalGauge1_min";
            digitalGauge1_min.Position = new PointF2D(65F, -10F);
            // Min holds "0". Precision holds "2", matching the two decimals in the starting text
            // "0.00".
            digitalGauge1_min.Text = "0";
            digitalGauge1_min.ZOrder = -1001;
            digitalGauge1_precision.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_precision.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_precision.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_precision.Name = "digitalGauge1_precision";
            digitalGauge1_precision.Position = new PointF2D(65F, -10F);
            digitalGauge1_precision.Text = "2";
            digitalGauge1_precision.ZOrder = -1001;
            // The range labels hold "100.00", "200.00" and "300.00". These are the same numbers as
            // the linear gauges' bar anchors and the LED state names.
            digitalGauge1_range1.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_range1.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_range1.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_range1.Name = "digitalGauge1_range1";
            digitalGauge1_range1.Position = new PointF2D(65F, -10F);
            digitalGauge1_range1.Text = "100.00";
            digitalGauge1_range1.ZOrder = -1001;
            digitalGauge1_range2.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_range2.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_range2.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_range2.Name = "digitalGauge1_range2";
            digitalGauge1_range2.Position = new PointF2D(65F, -10F);
            digitalGauge1_range2.Text = "200.00";
            digitalGauge1_range2.ZOrder = -1001;
            digitalGauge1_range3.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_range3.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_range3.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_range3.Name = "digitalGauge1_range3";
            digitalGauge1_range3.Position = new PointF2D(65F, -10F);
            digitalGauge1_range3.Text = "300.00";
            digitalGauge1_range3.ZOrder = -1001;
            digitalGauge1_color1.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_color1.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_color1.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_color1.Name = "digitalGauge1_color1";
            digitalGauge1_color1.Position = new PointF2D(65F, -10F);
            // The four color labels hold their colors as hex strings in text form.
            digitalGauge1_color1.Text = "#00FF00";
            digitalGauge1_color1.ZOrder = -1001;
            digitalGauge1_color2.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_color2.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_color2.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_color2.Name = "digitalGauge1_color2";
            digitalGauge1_color2.Position = new PointF2D(65F, -10F);
            digitalGauge1_color2.Text = "#FFFF00";
            digitalGauge1_color2.ZOrder = -1001;
            digitalGauge1_color3.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            digitalGauge1_color3.AppearanceText.Font = new Font("Tahoma", 14F);
            digitalGauge1_color3.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_color3.Name = "digitalGauge1_color3";
            digitalGauge1_color3.Position = new PointF2D(65F, -10F);
            digitalGauge1_color3.Text = "#FFAF00";
            digitalGauge1_color3.ZOrder = -1001;
            digitalGauge1_color4.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            // This label builds its font from the family of the font it already has, at 14 points,
            // rather than naming Tahoma. Its family therefore comes from the label's default font.
            digitalGauge1_color4.AppearanceText.Font = new Font(digitalGauge1_color4.AppearanceText.Font.FontFamily.Name, 14F);
            digitalGauge1_color4.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            digitalGauge1_color4.Name = "digitalGauge1_color4";
            digitalGauge1_color4.Position = new PointF2D(65F, -10F);
            digitalGauge1_color4.Text = "#FF0000";
            digitalGauge1_color4.ZOrder = -1001;

            ((System.ComponentModel.ISupportInitialize)(bg1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_digits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_precision)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_range1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_range2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_range3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalGauge1_color4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(myDigitalGauge)).EndInit();
        }

        /// <summary>
        /// State indicator with four states and three labels. StateIndex 0 shows the first state
        /// until it is changed.
        /// </summary>
        public void StylizeLedGauge(StateIndicatorGauge myLedGauge, Rectangle bounds)
        {
            IndicatorState indicatorState1 = new IndicatorState();
            IndicatorState indicatorState2 = new IndicatorState();
            IndicatorState indicatorState3 = new IndicatorState();
            IndicatorState indicatorState4 = new IndicatorState();
            StateIndicatorComponent stateIndicatorComponent1 = new StateIndicatorComponent();
            LabelComponent label1 = new LabelComponent();
            LabelComponent label2 = new LabelComponent();
            LabelComponent label3 = new LabelComponent();

            ((System.ComponentModel.ISupportInitialize)(stateIndicatorComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(myLedGauge)).BeginInit();

            myLedGauge.Bounds = bounds;
            myLedGauge.Indicators.AddRange(new StateIndicatorComponent[] { stateIndicatorComponent1 });
            myLedGauge.Name = "stateIndicatorGauge1";
            myLedGauge.Labels.AddRange(new LabelComponent[] { label1, label2, label3 });

            // The indicator is centered at (124,124).
            stateIndicatorComponent1.Center = new PointF2D(124F, 124F);
            stateIndicatorComponent1.Name = "stateIndicatorComponent1";
            stateIndicatorComponent1.StateIndex = 0;
            // States keep their list order and StateIndex picks by position. Index 0 is
            // indicatorState1 ("100.00", Style1) and index 3 is indicatorState4 ("0.00", Style4).
            stateIndicatorComponent1.States.AddRange(new IIndicatorState[] { indicatorState1, indicatorState2, indicatorState3, indicatorState4 });

            // Each state pairs a numeric name string with its own shape style, Style1 through
            // Style4 in order.
            indicatorState1.Name = "100.00";
            indicatorState1.ShapeType = StateIndicatorShapeType.Style1;
            indicatorState2.Name = "200.00";
            indicatorState2.ShapeType = StateIndicatorShapeType.Style2;
            indicatorState3.Name = "300.00";
            indicatorState3.ShapeType = StateIndicatorShapeType.Style3;
            indicatorState4.Name = "0.00";
            indicatorState4.ShapeType = StateIndicatorShapeType.Style4;
            // Label1 is 30-point black text in a 500×50 box at (500,117), left-aligned and
            // vertically centered. An x of 500 places it far to the right of the indicator's
            // center at 124.
            label1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            label1.AppearanceText.Font = new Font("Tahoma", 30F);
            label1.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            label1.Name = "stateIndicatorGauge1_Label1";
            label1.Position = new PointF2D(500F, 117F);
            label1.Size = new System.Drawing.SizeF(500F, 50F);
            label1.Text = "Title 1";
            label1.ZOrder = -1001;
            // Label2 shares label1's box but has transparent text, top alignment and trimming by
            // character.
            label2.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            label2.AppearanceText.Font = new Font("Tahoma", 30F);
            label2.AppearanceText.Format = new StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near, System.Drawing.StringTrimming.Character, System.Drawing.StringFormatFlags.NoClip);
            label2.Name = "stateIndicatorGauge1_Label2";
            label2.Position = new PointF2D(500F, 117F);
            label2.Size = new System.Drawing.SizeF(500F, 50F);
            label2.Text = "Title 2";
            label2.ZOrder = -1001;
            // Label3, named as a min label, holds "0" with a transparent brush and zero size at
            // the origin, so it carries text without taking space or being seen.
            label3.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            label3.AppearanceText.Font = new Font("Tahoma", 30F);
            label3.Name = "stateIndicatorGauge1_min";
            label3.Position = new PointF2D(0F, 0F);
            label3.Size = new System.Drawing.SizeF(0F, 0F);
            label3.Text = "0";
            label3.ZOrder = -1001;

            ((System.ComponentModel.ISupportInitialize)(stateIndicatorComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(myLedGauge)).EndInit();
        }
    }
}
