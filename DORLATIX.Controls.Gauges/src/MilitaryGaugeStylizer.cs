/*
 * Builds complete gauge layouts in one visual style on DevExpress XtraGauges objects that the
 * caller supplies, through six public methods: full circular, half circular, vertical linear,
 * horizontal linear, digital and state indicator. Each method creates new scale, needle, range,
 * level, background and label components as locals, adds them to the given gauge's collections and
 * fills in fixed model coordinates, colors and fonts. The only value taken from the caller is the
 * bounds argument, which becomes the gauge's Bounds. All of this sits between
 * ISupportInitialize.BeginInit and EndInit calls on the gauge and its new parts, so the objects
 * treat the property changes as one setup block. The methods share no state and can be called in
 * any order, but none of them clears a gauge's collections first, so styling one gauge twice
 * appends a second set of components.
 */
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;

using System.Drawing;

namespace DORLATIX.Controls.Gauges
{
    /// <summary>
    /// Holds no fields. Each method touches only the gauge passed to it and the components it
    /// creates, and it keeps no reference to either after it returns.
    /// </summary>
    class MilitaryGaugeStylizer : BaseGaugeStylizer
    {
        /// <summary>
        /// Turns the given CircularGauge into a full dial with one arc scale, one needle, one
        /// background layer, two red titles and two warning ranges at the top of the scale. The
        /// needle and the background are bound to the scale through their ArcScale properties, so
        /// the needle follows the scale's Value and the background is laid out around the scale.
        /// Every coordinate below is a fixed model number and does not depend on the bounds
        /// argument.
        /// </summary>
        public void StylizeCircularGauge(CircularGauge myCircularGauge, Rectangle bounds)
        {
            // These components are locals and belong to the gauge once they are added to its
            // collections. Later code reaches them through those collections or through the Name
            // values set below.
            ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1 = new ArcScaleBackgroundLayerComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            // There is one needle and one scale. Moving the needle means changing this scale's
            // Value after the method returns.
            ArcScaleNeedleComponent arcScaleNeedleComponent1 = new ArcScaleNeedleComponent();
            ArcScaleComponent arcScaleComponent1 = new ArcScaleComponent();
            // The two ranges are added to the scale's Ranges collection below and get their colors
            // and limits at the end of the method.
            ArcScaleRange arcScaleRange1 = new ArcScaleRange();
            ArcScaleRange arcScaleRange2 = new ArcScaleRange();
            ((System.ComponentModel.ISupportInitialize)(myCircularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            // The gauge and its parts are in initialization mode from this point, so the
            // collection adds and property sets that follow form one batch that closes with the
            // EndInit calls at the end.
            myCircularGauge.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] {
            arcScaleBackgroundLayerComponent1});
            // Bounds is the only input from the caller. The scale center, radii and label
            // positions below are fixed model values.
            myCircularGauge.Bounds = bounds;
            myCircularGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            // Name is a fixed string, so every gauge styled by this method carries the same name.
            myCircularGauge.Name = "circularGauge1";
            myCircularGauge.Needles.AddRange(new ArcScaleNeedleComponent[] {
            arcScaleNeedleComponent1});
            // This is the single scale. The background and the needle are bound to it below, so
            // all three share one geometry and one Value.
            myCircularGauge.Scales.AddRange(new ArcScaleComponent[] {
            arcScaleComponent1});
            // Tick numbers use bold Tahoma at 8.25 pt, and a new Font object is created on each
            // call.
            arcScaleComponent1.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            // A center of (125,125) with both radii at 105 places the dial in a 250 by 250 model
            // square, with the scale running from 20 to 230 on both axes.
            arcScaleComponent1.Center = new PointF2D(125F, 125F);
            // EndAngle 60 with StartAngle -240 gives a 300-degree sweep. If the scale minimum is
            // 0, each value unit is 3 degrees, so a Value of 50 points the needle at -240 + 150 =
            // -90 degrees.
            arcScaleComponent1.EndAngle = 60F;
            // The general format prints tick values without forced decimals, for example 20 rather
            // than 20.00.
            arcScaleComponent1.MajorTickmark.FormatString = "{0:G}";
            // The major ticks (-7) and the minor ticks (4) are shifted in opposite directions from
            // the scale radius, so the two tick sets do not sit on the same line. TextOffset 10
            // sets how far the numbers sit from the ticks.
            arcScaleComponent1.MajorTickmark.ShapeOffset = -7F;
            arcScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Circular_Style13_2;
            arcScaleComponent1.MajorTickmark.TextOffset = 10F;
            // With Circular orientation each number is rotated to follow the arc instead of
            // staying upright.
            arcScaleComponent1.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.Circular;
            // MaxValue 100 is the top of the scale, and the red range below ends exactly there.
            arcScaleComponent1.MaxValue = 100F;
            // Four minor ticks between each pair of majors split every major interval into five
            // parts.
            arcScaleComponent1.MinorTickCount = 4;
            arcScaleComponent1.MinorTickmark.ShapeOffset = 4F;
            arcScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Circular_Style13_1;
            arcScaleComponent1.Name = "scale1";
            // Equal X and Y radii keep the arc circular. Different values would stretch it into an
            // ellipse.
            arcScaleComponent1.RadiusX = 105F;
            arcScaleComponent1.RadiusY = 105F;
            // StartAngle is the low end of the scale, so values increase from -240 toward 60
            // degrees.
            arcScaleComponent1.StartAngle = -240F;
            // The needle starts at 0 until the caller changes this Value.
            arcScaleComponent1.Value = 0F;
            // Both ranges go into the scale's collection now. Their colors and limits are set on
            // the same objects further down.
            arcScaleComponent1.Ranges.AddRange(new IRange[] {
            arcScaleRange1,
            arcScaleRange2});
            // The background takes its placement from the scale. ZOrder 1000 keeps it behind the
            // needle (-50) and the labels (-1001), because in this library a larger ZOrder is
            // drawn further back.
            arcScaleBackgroundLayerComponent1.ArcScale = arcScaleComponent1;
            arcScaleBackgroundLayerComponent1.Name = "bg1";
            // This is a full-circle background shape, to match the 300-degree arc; the half dial
            // below uses a half-circle shape instead.
            arcScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.CircularFull_Style13;
            arcScaleBackgroundLayerComponent1.ZOrder = 1000;
            // The needle reads the same scale instance, so a change to that scale's Value moves
            // it.
            arcScaleNeedleComponent1.ArcScale = arcScaleComponent1;
            // The start and end offsets shorten the needle at the hub and at the tip, measured
            // from the scale center and radius.
            arcScaleNeedleComponent1.EndOffset = -7.5F;
            arcScaleNeedleComponent1.Name = "needle";
            // The full-circle needle shape is also reused by the half dial.
            arcScaleNeedleComponent1.ShapeType = NeedleShapeType.CircularFull_Style13;
            arcScaleNeedleComponent1.StartOffset = -5F;
            arcScaleNeedleComponent1.ZOrder = -50;
            // Both titles use a red brush given in the library's string color form, with 12 pt
            // Tahoma text.
            labelComponent1.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            labelComponent1.AppearanceText.Font = new Font("Tahoma", 12F);
            // The text is centered horizontally on x = 125 and aligned to the far (bottom) edge of
            // its layout, so the upper title ends at y = 85, above the dial center at y = 125.
            labelComponent1.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "circularGauge1_Label1";
            labelComponent1.Position = new PointF2D(125F, 85F);
            labelComponent1.Text = "Title 1";
            // ZOrder -1001 draws the titles in front of the needle (-50) and the background
            // (1000).
            labelComponent1.ZOrder = -1001;
            labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            labelComponent2.AppearanceText.Font = new Font("Tahoma", 12F);
            // The lower title uses Near line alignment, so its text starts at y = 150, 25 units
            // below the center. NoClip lets either title draw past its layout box.
            labelComponent2.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Near, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "circularGauge1_Label2";
            labelComponent2.Position = new PointF2D(125F, 150F);
            labelComponent2.Text = "Title 2";
            // Both titles share ZOrder -1001. They do not overlap because their anchors are 65
            // units apart vertically.
            labelComponent2.ZOrder = -1001;
            // The yellow band runs from 80 to 90. With a minimum of 0 and 3 degrees per unit, it
            // covers 30 degrees of the arc.
            arcScaleRange1.AppearanceRange.ContentBrush = new SolidBrushObject(Color.Yellow);
            arcScaleRange1.StartValue = 80F;
            arcScaleRange1.EndValue = 90F;
            // The red band starts at 90, where the yellow band ends, so the two bands meet at the
            // same boundary.
            arcScaleRange2.AppearanceRange.ContentBrush = new SolidBrushObject(Color.Red);
            arcScaleRange2.StartValue = 90F;
            // With an EndValue of 100, equal to MaxValue, the red band reaches the end of the arc.
            arcScaleRange2.EndValue = 100F;
            ((System.ComponentModel.ISupportInitialize)(myCircularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
        }
        /// <summary>
        /// Builds a half dial with the same set of components as the full dial, but with a
        /// 180-degree arc from -180 to 0, a MaxValue of 125, whole-number tick labels and a
        /// half-circle background with its own size and center point. Only the bounds argument
        /// comes from the caller. The method shares nothing with the full-dial method, so either
        /// one can be changed without affecting the other.
        /// </summary>
        public void StylizeHalfCircularGauge(CircularGauge myHalfCircularGauge, Rectangle bounds)
        {
            // These are fresh local components, created the same way as in the full dial and owned
            // by the gauge once they are added.
            ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1 = new ArcScaleBackgroundLayerComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            ArcScaleNeedleComponent arcScaleNeedleComponent1 = new ArcScaleNeedleComponent();
            ArcScaleComponent arcScaleComponent1 = new ArcScaleComponent();
            ArcScaleRange arcScaleRange1 = new ArcScaleRange();
            ArcScaleRange arcScaleRange2 = new ArcScaleRange();
            ((System.ComponentModel.ISupportInitialize)(myHalfCircularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            myHalfCircularGauge.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] {
            arcScaleBackgroundLayerComponent1});
            // Bounds is again the only input from the caller; all positions below are fixed.
            myHalfCircularGauge.Bounds = bounds;
            myHalfCircularGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            // The gauge name is fixed, and the labels below keep the circularGauge1 label names
            // used by the full dial.
            myHalfCircularGauge.Name = "halfCircularGauge1";
            myHalfCircularGauge.Needles.AddRange(new ArcScaleNeedleComponent[] {
            arcScaleNeedleComponent1});
            myHalfCircularGauge.Scales.AddRange(new ArcScaleComponent[] {
            arcScaleComponent1});
            arcScaleComponent1.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            // A center of (125,165) with radius 105 puts the two arc ends at x = 20 and x = 230 on
            // the line y = 165, since the arc runs from -180 to 0 degrees.
            arcScaleComponent1.Center = new PointF2D(125F, 165F);
            // EndAngle 0 with StartAngle -180 gives a 180-degree sweep, which is 1.44 degrees per
            // unit over 0 to 125.
            arcScaleComponent1.EndAngle = 0F;
            // Six major ticks over a maximum of 125 fall every 25 units if the minimum is 0 (0,
            // 25, ..., 125), which puts them 36 degrees apart.
            arcScaleComponent1.MajorTickCount = 6;
            // F0 prints each tick as a whole number, for example 25.0 as 25.
            arcScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            arcScaleComponent1.MajorTickmark.ShapeOffset = -7F;
            arcScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Circular_Style13_2;
            arcScaleComponent1.MajorTickmark.TextOffset = 10F;
            arcScaleComponent1.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.Circular;
            // MaxValue 125 is higher than the full dial's 100, and the ranges below are set
            // against this higher top.
            arcScaleComponent1.MaxValue = 125F;
            arcScaleComponent1.MinorTickCount = 4;
            arcScaleComponent1.MinorTickmark.ShapeOffset = 4F;
            arcScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Circular_Style13_1;
            arcScaleComponent1.Name = "scale1";
            arcScaleComponent1.RadiusX = 105F;
            arcScaleComponent1.RadiusY = 105F;
            // A StartAngle of -180 makes the low end of the scale the left end of the arc line.
            arcScaleComponent1.StartAngle = -180F;
            arcScaleComponent1.Value = 0F;
            arcScaleComponent1.Ranges.AddRange(new IRange[] {
            arcScaleRange1,
            arcScaleRange2});
            arcScaleBackgroundLayerComponent1.ArcScale = arcScaleComponent1;
            arcScaleBackgroundLayerComponent1.Name = "bg";
            // ScaleCenterPos is relative to the layer. In the 250 by 152 layer set below, 0.5 ×
            // 250 = 125 across and 0.822 × 152 ≈ 125 down, which is where the arc center sits on
            // the shape.
            arcScaleBackgroundLayerComponent1.ScaleCenterPos = new PointF2D(0.5F, 0.822F);
            // This is a half-circle shape, to match the 180-degree arc.
            arcScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.CircularHalf_Style13;
            // ScaleCenterPos above is a fraction of this size, so the two values have to be
            // changed together.
            arcScaleBackgroundLayerComponent1.Size = new Size(250, 152);
            // ZOrder 1000 keeps the half background behind the needle and the labels.
            arcScaleBackgroundLayerComponent1.ZOrder = 1000;
            arcScaleNeedleComponent1.ArcScale = arcScaleComponent1;
            arcScaleNeedleComponent1.EndOffset = -7.5F;
            arcScaleNeedleComponent1.Name = "needle";
            // The needle uses the full-circle shape and the same offsets as the full dial.
            arcScaleNeedleComponent1.ShapeType = NeedleShapeType.CircularFull_Style13;
            arcScaleNeedleComponent1.StartOffset = -5F;
            arcScaleNeedleComponent1.ZOrder = -50;
            // The titles use the same red 12 pt style as the full dial.
            labelComponent1.AppearanceText.Font = new Font("Tahoma", 12F);
            labelComponent1.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            labelComponent1.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "circularGauge1_Label1";
            // The upper title ends at y = 105 (Far) and the lower one starts at y = 142 (Near).
            // Both are above the arc's center line at y = 165.
            labelComponent1.Position = new PointF2D(125F, 105F);
            labelComponent1.Text = "Title 1";
            labelComponent1.ZOrder = -1001;
            labelComponent2.AppearanceText.Font = new Font("Tahoma", 12F);
            labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:Red");
            labelComponent2.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Near, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "circularGauge1_Label2";
            // The lower title starts 37 units below the upper title's anchor, which is closer than
            // on the full dial because the half dial has less room.
            labelComponent2.Position = new PointF2D(125F, 142F);
            labelComponent2.Text = "Title 2";
            labelComponent2.ZOrder = -1001;
            // The yellow band from 90 to 100 spans 10 units, which is 14.4 degrees at 1.44 degrees
            // per unit (180 over 125, with a minimum of 0).
            arcScaleRange1.AppearanceRange.ContentBrush = new SolidBrushObject(Color.Yellow);
            arcScaleRange1.StartValue = 90F;
            arcScaleRange1.EndValue = 100F;
            // The red band runs from 100 to the maximum of 125, which is 36 degrees, and meets the
            // yellow band at 100.
            arcScaleRange2.AppearanceRange.ContentBrush = new SolidBrushObject(Color.Red);
            arcScaleRange2.StartValue = 100F;
            arcScaleRange2.EndValue = 125F;
            ((System.ComponentModel.ISupportInitialize)(myHalfCircularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
        }
        /// <summary>
        /// Builds a vertical bar gauge from four linear scales that share one start point and one
        /// end point and therefore lie exactly on top of each other. Scale 1 carries the
        /// background, the level and a lime range bar. Scales 2 to 4 each carry one range bar whose
        /// AnchorValue equals that scale's starting Value (100, 200, 300). A range bar spans from
        /// its anchor to its scale's Value, so bars 2 to 4 start with zero length and only grow
        /// once their scale's Value moves. Two black titles sit above and below the bar.
        /// </summary>
        public void StylizeVerticalLinearGauge(LinearGauge myVerticalLinearGauge, Rectangle bounds)
        {
            // Four separate scales are needed because each range bar follows the Value of the
            // scale it is bound to, and one scale can drive only one moving end.
            LinearScaleComponent linearScaleComponent1 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent2 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent3 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent4 = new LinearScaleComponent();
            // There is a single background and a single level, both bound to scale 1 below.
            LinearScaleBackgroundLayerComponent linearScaleBackgroundLayerComponent1 = new LinearScaleBackgroundLayerComponent();
            LinearScaleLevelComponent linearScaleLevelComponent1 = new LinearScaleLevelComponent();
            // Each of the four range bars is bound to its own scale below: bar 1 to scale 1, bar 2
            // to scale 2, and so on.
            LinearScaleRangeBarComponent linearScaleRangeBarComponent1 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent2 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent3 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent4 = new LinearScaleRangeBarComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            ((System.ComponentModel.ISupportInitialize)(myVerticalLinearGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleLevelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            // The collections are filled before the components are configured, and everything
            // stays in initialization mode until the EndInit calls at the end.
            myVerticalLinearGauge.BackgroundLayers.AddRange(new LinearScaleBackgroundLayerComponent[] {
            linearScaleBackgroundLayerComponent1});
            myVerticalLinearGauge.Bounds = bounds;
            // The level is added here and bound to scale 1 further down.
            myVerticalLinearGauge.Levels.AddRange(new LinearScaleLevelComponent[] {
            linearScaleLevelComponent1});
            myVerticalLinearGauge.Name = "linearGauge1";
            // The scales are added in the order 1 to 4, which matches their scale1 to scale4
            // names.
            myVerticalLinearGauge.Scales.AddRange(new LinearScaleComponent[] {
            linearScaleComponent1,
            linearScaleComponent2,
            linearScaleComponent3,
            linearScaleComponent4});
            // The range bars are added in the order 1 to 4 to the gauge's RangeBars collection.
            myVerticalLinearGauge.RangeBars.AddRange(new LinearScaleRangeBarComponent[] {
            linearScaleRangeBarComponent1,
            linearScaleRangeBarComponent2,
            linearScaleRangeBarComponent3,
            linearScaleRangeBarComponent4});
            myVerticalLinearGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            // 
            // linearScaleComponent1
            // 
            linearScaleComponent1.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            // StartPoint (62.5,230) is the low end and EndPoint (62.5,20) is the high end, so
            // values rise upward along a 210-unit line. With a minimum of 0 and a maximum of 500,
            // each value is 0.42 units, so a Value of 100 sits at y = 230 - 42 = 188.
            linearScaleComponent1.EndPoint = new PointF2D(62.5F, 20F);
            // With a minimum of 0, six major ticks over 500 put numbers every 100, and four minor
            // ticks per gap put a minor tick every 20.
            linearScaleComponent1.MajorTickCount = 6;
            linearScaleComponent1.MajorTickmark.FormatString = "{0:G}";
            // Scale 1 places its ticks and numbers at positive offsets (5, minor 10, text 32).
            // Scales 2 to 4 use -17 and -30, so their marks fall on the other side of the line and
            // coincide with each other, because those three scales share the same geometry and
            // offsets.
            linearScaleComponent1.MajorTickmark.ShapeOffset = 5F;
            linearScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent1.MajorTickmark.TextOffset = 32F;
            // All four scales share MaxValue 500 and the same endpoints, so a value maps to the
            // same height on every one of them.
            linearScaleComponent1.MaxValue = 500F;
            linearScaleComponent1.MinorTickCount = 4;
            linearScaleComponent1.MinorTickmark.ShapeOffset = 10F;
            linearScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent1.Name = "scale1";
            linearScaleComponent1.StartPoint = new PointF2D(62.5F, 230F);
            // Scale 1 starts at Value 0. The level and the lime bar both read this scale.
            linearScaleComponent1.Value = 0F;
            linearScaleComponent1.ZOrder = 0;
            // 
            // linearScaleComponent2
            // 
            linearScaleComponent2.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            // These are the same endpoints as scale 1, so scale 2 lies on top of it and uses the
            // same mapping from value to position.
            linearScaleComponent2.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent2.MajorTickCount = 6;
            linearScaleComponent2.MajorTickmark.FormatString = "{0:G}";
            linearScaleComponent2.MajorTickmark.ShapeOffset = -17F;
            linearScaleComponent2.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent2.MajorTickmark.TextOffset = -30F;
            linearScaleComponent2.MaxValue = 500F;
            linearScaleComponent2.MinorTickCount = 4;
            linearScaleComponent2.MinorTickmark.ShapeOffset = -17F;
            linearScaleComponent2.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent2.Name = "scale2";
            linearScaleComponent2.StartPoint = new PointF2D(62.5F, 230F);
            // The starting Value of 100 equals range bar 2's AnchorValue, so that bar has zero
            // length until this Value changes.
            linearScaleComponent2.Value = 100F;
            linearScaleComponent2.ZOrder = 0;
            // 
            // linearScaleComponent3
            // 
            linearScaleComponent3.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            linearScaleComponent3.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent3.MajorTickCount = 6;
            linearScaleComponent3.MajorTickmark.FormatString = "{0:G}";
            linearScaleComponent3.MajorTickmark.ShapeOffset = -17F;
            linearScaleComponent3.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent3.MajorTickmark.TextOffset = -30F;
            linearScaleComponent3.MaxValue = 500F;
            linearScaleComponent3.MinorTickCount = 4;
            linearScaleComponent3.MinorTickmark.ShapeOffset = -17F;
            linearScaleComponent3.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent3.Name = "scale3";
            linearScaleComponent3.StartPoint = new PointF2D(62.5F, 230F);
            // The starting Value of 200 equals range bar 3's AnchorValue.
            linearScaleComponent3.Value = 200F;
            linearScaleComponent3.ZOrder = 0;
            // 
            // linearScaleComponent4
            // 
            linearScaleComponent4.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            linearScaleComponent4.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent4.MajorTickCount = 6;
            linearScaleComponent4.MajorTickmark.FormatString = "{0:G}";
            linearScaleComponent4.MajorTickmark.ShapeOffset = -17F;
            linearScaleComponent4.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent4.MajorTickmark.TextOffset = -30F;
            linearScaleComponent4.MaxValue = 500F;
            linearScaleComponent4.MinorTickCount = 4;
            linearScaleComponent4.MinorTickmark.ShapeOffset = -17F;
            linearScaleComponent4.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent4.Name = "scale4";
            linearScaleComponent4.StartPoint = new PointF2D(62.5F, 230F);
            // The starting Value of 300 equals range bar 4's AnchorValue.
            linearScaleComponent4.Value = 300F;
            linearScaleComponent4.ZOrder = 0;
            // 
            // linearScaleBackgroundLayerComponent1
            // 
            linearScaleBackgroundLayerComponent1.LinearScale = linearScaleComponent1;
            // Only scale 1 has a background. Because all four scales share geometry, it also fits
            // under the other three.
            linearScaleBackgroundLayerComponent1.Name = "bg1";
            // ScaleStartPos (0.5,0.92) and ScaleEndPos (0.5,0.08) are fractions of the background
            // shape, so the scale runs up its middle from 92% to 8% of its height, matching the
            // bottom-to-top direction of StartPoint and EndPoint.
            linearScaleBackgroundLayerComponent1.ScaleEndPos = new PointF2D(0.5F, 0.08F);
            linearScaleBackgroundLayerComponent1.ScaleStartPos = new PointF2D(0.5F, 0.92F);
            linearScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.Linear_Style13;
            // ZOrder 1000 puts the background behind the range bars (-100) and the titles (-1001).
            linearScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // linearScaleLevelComponent1
            // 
            linearScaleLevelComponent1.LinearScale = linearScaleComponent1;
            // The level is bound to scale 1 and therefore reflects scale 1's Value.
            linearScaleLevelComponent1.Name = "level1";
            linearScaleLevelComponent1.ShapeType = LevelShapeSetType.Style13;
            // ZOrder 2000 is the largest value used in this gauge.
            linearScaleLevelComponent1.ZOrder = 2000;
            // 
            // linearScaleRangeBarComponent1
            // 
            linearScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Lime");
            // All four bars use StartOffset 14 and EndOffset -12, so they occupy the same strip
            // across the scale line and overlap wherever their value spans overlap.
            linearScaleRangeBarComponent1.EndOffset = -12F;
            linearScaleRangeBarComponent1.LinearScale = linearScaleComponent1;
            // No AnchorValue is set for bar 1, so it keeps the library's default anchor and spans
            // from there to scale 1's Value.
            linearScaleRangeBarComponent1.Name = "linearGauge1_RangeBar1";
            linearScaleRangeBarComponent1.StartOffset = 14F;
            // ZOrder -100 puts every bar in front of the background and behind the titles.
            linearScaleRangeBarComponent1.ZOrder = -100;
            // 
            // linearScaleRangeBarComponent2
            // 
            linearScaleRangeBarComponent2.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Yellow");
            linearScaleRangeBarComponent2.EndOffset = -12F;
            // Bar 2 follows scale 2. With a minimum of 0, moving scale 2's Value to 180 would
            // paint yellow from 100 to 180, which is from y = 188 to y = 230 - 75.6 = 154.4.
            linearScaleRangeBarComponent2.LinearScale = linearScaleComponent2;
            linearScaleRangeBarComponent2.Name = "linearGauge1_RangeBar2";
            linearScaleRangeBarComponent2.StartOffset = 14F;
            linearScaleRangeBarComponent2.ZOrder = -100;
            // The bar starts at this anchor instead of at the scale's low end. It matches scale
            // 2's starting Value, so the bar begins empty.
            linearScaleRangeBarComponent2.AnchorValue = 100F;
            // 
            // linearScaleRangeBarComponent3
            // 
            linearScaleRangeBarComponent3.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Salmon");
            linearScaleRangeBarComponent3.EndOffset = -12F;
            // Bar 3 follows scale 3 and is anchored at 200, which is y = 230 - 84 = 146 with a
            // minimum of 0.
            linearScaleRangeBarComponent3.LinearScale = linearScaleComponent3;
            linearScaleRangeBarComponent3.Name = "linearGauge1_RangeBar3";
            linearScaleRangeBarComponent3.StartOffset = 14F;
            linearScaleRangeBarComponent3.ZOrder = -100;
            linearScaleRangeBarComponent3.AnchorValue = 200F;
            // 
            // linearScaleRangeBarComponent4
            // 
            linearScaleRangeBarComponent4.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Red");
            linearScaleRangeBarComponent4.EndOffset = -12F;
            // Bar 4 follows scale 4 and is anchored at 300, which is y = 230 - 126 = 104 with a
            // minimum of 0.
            linearScaleRangeBarComponent4.LinearScale = linearScaleComponent4;
            linearScaleRangeBarComponent4.Name = "linearGauge1_RangeBar4";
            linearScaleRangeBarComponent4.StartOffset = 14F;
            linearScaleRangeBarComponent4.ZOrder = -100;
            linearScaleRangeBarComponent4.AnchorValue = 300F;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent1.AppearanceText.Font = new Font("Tahoma", 12F);
            // The top title is centered on x = 64 with Far line alignment at y = -12, above the
            // scale's high end at y = 20. NoClip keeps the text from being cut at its layout box.
            labelComponent1.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "linearGauge1_Label1";
            labelComponent1.Position = new PointF2D(64F, -12F);
            labelComponent1.Text = "Title 1";
            labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent2.AppearanceText.Font = new Font("Tahoma", 12F);
            // The bottom title uses Near line alignment at y = 263, so its text starts below the
            // scale's low end at y = 230.
            labelComponent2.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Near, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "linearGauge1_Label2";
            // The two title anchors are 275 units apart, one at each end of the 210-unit scale.
            labelComponent2.Position = new PointF2D(64F, 263F);
            labelComponent2.Text = "Title 2";
            labelComponent2.ZOrder = -1001;
            ((System.ComponentModel.ISupportInitialize)(myVerticalLinearGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleLevelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
        }
        /// <summary>
        /// Builds a horizontal bar gauge with the same layout as the vertical one: four overlapping
        /// scales, four range bars, a level and a background. It uses the same vertical model
        /// coordinates and relies on the gauge's Orientation property to lay the result out
        /// horizontally. The differences are wider tick and bar offsets, whole-number tick labels
        /// with BottomToTop text orientation, and both titles placed on one line at y = -15 with
        /// opposite horizontal alignment.
        /// </summary>
        public void StylizeHorizontalLinearGauge(LinearGauge myHorizontalLinearGauge, Rectangle bounds)
        {
            // These locals follow the same pattern as the vertical gauge; nothing is shared
            // between the two methods.
            LinearScaleComponent linearScaleComponent1 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent2 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent3 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent4 = new LinearScaleComponent();
            LinearScaleBackgroundLayerComponent linearScaleBackgroundLayerComponent1 = new LinearScaleBackgroundLayerComponent();
            LinearScaleLevelComponent linearScaleLevelComponent1 = new LinearScaleLevelComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent1 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent2 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent3 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent4 = new LinearScaleRangeBarComponent();
            ((System.ComponentModel.ISupportInitialize)(myHorizontalLinearGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleLevelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent4)).BeginInit();
            myHorizontalLinearGauge.BackgroundLayers.AddRange(new LinearScaleBackgroundLayerComponent[] {
            linearScaleBackgroundLayerComponent1});
            myHorizontalLinearGauge.Bounds = bounds;
            myHorizontalLinearGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            myHorizontalLinearGauge.Levels.AddRange(new LinearScaleLevelComponent[] {
            linearScaleLevelComponent1});
            myHorizontalLinearGauge.Name = "horizontalLinearGauge1";
            // Orientation is the only setting that makes this gauge horizontal. The scale points
            // below still describe the vertical line from (62.5,230) to (62.5,20).
            myHorizontalLinearGauge.Orientation = DevExpress.XtraGauges.Core.Model.ScaleOrientation.Horizontal;
            myHorizontalLinearGauge.RangeBars.AddRange(new LinearScaleRangeBarComponent[] {
            linearScaleRangeBarComponent1,
            linearScaleRangeBarComponent2,
            linearScaleRangeBarComponent3,
            linearScaleRangeBarComponent4});
            // The scales are added in the order 1 to 4, and range bar N below is bound to scale N.
            myHorizontalLinearGauge.Scales.AddRange(new LinearScaleComponent[] {
            linearScaleComponent1,
            linearScaleComponent2,
            linearScaleComponent3,
            linearScaleComponent4});
            // 
            // linearScaleComponent1
            // 
            linearScaleComponent1.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            // These are the same endpoints as the vertical gauge: 210 units for 500 values, or
            // 0.42 units per value with a minimum of 0.
            linearScaleComponent1.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent1.MajorTickCount = 6;
            // F0 prints whole numbers here, where the vertical gauge uses the G format.
            linearScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            // Scale 1's offsets (major 8, minor 15, text 35) are larger than the vertical gauge's
            // 5, 10 and 32, which moves its marks further from the line.
            linearScaleComponent1.MajorTickmark.ShapeOffset = 8F;
            linearScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent1.MajorTickmark.TextOffset = 35F;
            // All four scales in this gauge use BottomToTop text orientation, so their numbers are
            // rotated the same way.
            linearScaleComponent1.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.BottomToTop;
            linearScaleComponent1.MaxValue = 500F;
            linearScaleComponent1.MinorTickCount = 4;
            linearScaleComponent1.MinorTickmark.ShapeOffset = 15F;
            linearScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent1.Name = "scale1";
            linearScaleComponent1.StartPoint = new PointF2D(62.5F, 230F);
            linearScaleComponent1.Value = 0F;
            linearScaleComponent1.ZOrder = 0;
            // 
            // linearScaleComponent2
            // 
            linearScaleComponent2.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            linearScaleComponent2.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent2.MajorTickCount = 6;
            linearScaleComponent2.MajorTickmark.FormatString = "{0:F0}";
            // Scales 2 to 4 share the offsets -20 and -32, which puts their marks on the side
            // opposite scale 1. Because the three are identical, their marks coincide.
            linearScaleComponent2.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent2.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent2.MajorTickmark.TextOffset = -32F;
            linearScaleComponent2.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.BottomToTop;
            linearScaleComponent2.MaxValue = 500F;
            linearScaleComponent2.MinorTickCount = 4;
            linearScaleComponent2.MinorTickmark.ShapeOffset = -20F;
            linearScaleComponent2.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent2.Name = "scale2";
            linearScaleComponent2.StartPoint = new PointF2D(62.5F, 230F);
            // The starting Value of 100 equals bar 2's AnchorValue, so that bar starts empty.
            linearScaleComponent2.Value = 100F;
            linearScaleComponent2.ZOrder = 0;
            // 
            // linearScaleComponent3
            // 
            linearScaleComponent3.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            linearScaleComponent3.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent3.MajorTickCount = 6;
            linearScaleComponent3.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent3.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent3.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent3.MajorTickmark.TextOffset = -32F;
            linearScaleComponent3.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.BottomToTop;
            linearScaleComponent3.MaxValue = 500F;
            linearScaleComponent3.MinorTickCount = 4;
            linearScaleComponent3.MinorTickmark.ShapeOffset = -20F;
            linearScaleComponent3.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent3.Name = "scale2";
            linearScaleComponent3.StartPoint = new PointF2D(62.5F, 230F);
            // The starting Value of 200 equals bar 3's AnchorValue.
            linearScaleComponent3.Value = 200F;
            linearScaleComponent3.ZOrder = 0;
            // 
            // linearScaleComponent4
            // 
            linearScaleComponent4.AppearanceTickmarkText.Font = new Font("Tahoma", 8.25F,System.Drawing.FontStyle.Bold);
            linearScaleComponent4.EndPoint = new PointF2D(62.5F, 20F);
            linearScaleComponent4.MajorTickCount = 6;
            linearScaleComponent4.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent4.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent4.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_2;
            linearScaleComponent4.MajorTickmark.TextOffset = -32F;
            linearScaleComponent4.MajorTickmark.TextOrientation = DevExpress.XtraGauges.Core.Model.LabelOrientation.BottomToTop;
            linearScaleComponent4.MaxValue = 500F;
            linearScaleComponent4.MinorTickCount = 4;
            linearScaleComponent4.MinorTickmark.ShapeOffset = -20F;
            linearScaleComponent4.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Linear_Style13_1;
            linearScaleComponent4.Name = "scale2";
            linearScaleComponent4.StartPoint = new PointF2D(62.5F, 230F);
            // The starting Value of 300 equals bar 4's AnchorValue.
            linearScaleComponent4.Value = 300F;
            linearScaleComponent4.ZOrder = 0;
            // 
            // linearScaleBackgroundLayerComponent1
            // 
            linearScaleBackgroundLayerComponent1.LinearScale = linearScaleComponent1;
            linearScaleBackgroundLayerComponent1.Name = "bg1";
            // The background places the scale from 92% to 8% along its middle line, the same as in
            // the vertical gauge.
            linearScaleBackgroundLayerComponent1.ScaleEndPos = new PointF2D(0.5F, 0.08F);
            linearScaleBackgroundLayerComponent1.ScaleStartPos = new PointF2D(0.5F, 0.92F);
            linearScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.Linear_Style13;
            linearScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // linearScaleLevelComponent1
            // 
            linearScaleLevelComponent1.LinearScale = linearScaleComponent1;
            linearScaleLevelComponent1.Name = "level1";
            // The level uses the same shape set as in the vertical gauge and again follows scale
            // 1.
            linearScaleLevelComponent1.ShapeType = LevelShapeSetType.Style13;
            linearScaleLevelComponent1.ZOrder = 2000;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent1.AppearanceText.Font = new Font("Tahoma", 12F);
            labelComponent1.Name = "linearGauge1_Label1";
            labelComponent1.Position = new PointF2D(65F, -15F);
            // Title 1 is Near-aligned, so its text starts at x = 65 and runs rightward. It shares
            // y = -15 and Far line alignment with Title 2.
            labelComponent1.AppearanceText.Format = new StringFormatObject(StringAlignment.Near, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Text = "Title 1";
            labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent2.AppearanceText.Font = new Font("Tahoma", 12F);
            labelComponent2.Name = "linearGauge1_Label2";
            // Title 2's text ends at x = 185 because of its Far alignment below. The two anchors
            // are 120 units apart, so titles whose combined width exceeds that would overlap.
            labelComponent2.Position = new PointF2D(185F, -15F);
            labelComponent2.AppearanceText.Format = new StringFormatObject(StringAlignment.Far, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Text = "Title 2";
            labelComponent2.ZOrder = -1001;
            // 
            // linearScaleRangeBarComponent1
            // 
            linearScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Lime");
            // These bars use StartOffset 15 and EndOffset -13, one unit more on each side than in
            // the vertical gauge, and all four share those values.
            linearScaleRangeBarComponent1.EndOffset = -13F;
            linearScaleRangeBarComponent1.LinearScale = linearScaleComponent1;
            linearScaleRangeBarComponent1.Name = "linearGauge1_RangeBar1";
            linearScaleRangeBarComponent1.StartOffset = 15F;
            linearScaleRangeBarComponent1.ZOrder = -100;
            // 
            // linearScaleRangeBarComponent2
            // 
            linearScaleRangeBarComponent2.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Yellow");
            linearScaleRangeBarComponent2.EndOffset = -13F;
            linearScaleRangeBarComponent2.LinearScale = linearScaleComponent2;
            linearScaleRangeBarComponent2.Name = "linearGauge1_RangeBar2";
            linearScaleRangeBarComponent2.StartOffset = 15F;
            linearScaleRangeBarComponent2.ZOrder = -100;
            // Bar 2 is anchored at 100, the same as scale 2's starting Value, so it starts with
            // zero length.
            linearScaleRangeBarComponent2.AnchorValue = 100F;
            // 
            // linearScaleRangeBarComponent3
            // 
            linearScaleRangeBarComponent3.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Salmon");
            linearScaleRangeBarComponent3.EndOffset = -13F;
            linearScaleRangeBarComponent3.LinearScale = linearScaleComponent3;
            linearScaleRangeBarComponent3.Name = "linearGauge1_RangeBar3";
            linearScaleRangeBarComponent3.StartOffset = 15F;
            linearScaleRangeBarComponent3.ZOrder = -100;
            // Bar 3 is anchored at 200, which matches scale 3's starting Value.
            linearScaleRangeBarComponent3.AnchorValue = 200F;
            // 
            // linearScaleRangeBarComponent4
            // 
            linearScaleRangeBarComponent4.AppearanceRangeBar.ContentBrush = new SolidBrushObject("Color:Red");
            linearScaleRangeBarComponent4.EndOffset = -13F;
            linearScaleRangeBarComponent4.LinearScale = linearScaleComponent4;
            linearScaleRangeBarComponent4.Name = "linearGauge1_RangeBar4";
            linearScaleRangeBarComponent4.StartOffset = 15F;
            linearScaleRangeBarComponent4.ZOrder = -100;
            // Bar 4 is anchored at 300, which matches scale 4's starting Value.
            linearScaleRangeBarComponent4.AnchorValue = 300F;
            ((System.ComponentModel.ISupportInitialize)(myHorizontalLinearGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleLevelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleRangeBarComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
        }
        /// <summary>
        /// Sets up a digital gauge with five digit positions, red lit segments over a faint unlit
        /// color, a background frame, two visible black titles and ten labels drawn with a
        /// transparent brush. The hidden labels store plain text values under names ending in _min,
        /// _digits, _precision, _range1 to _range3 and _color1 to _color4. Nothing in this method
        /// reads those values back or applies them to the gauge's brushes or digit count.
        /// </summary>
        public void StylizeDigitalGauge(DigitalGauge myDigitalGauge, Rectangle bounds)
        {
            // There is one background and twelve labels; the variable numbers skip 3 and 4.
            DigitalBackgroundLayerComponent digitalBackgroundLayerComponent1 = new DigitalBackgroundLayerComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            LabelComponent labelComponent5 = new LabelComponent();
            LabelComponent labelComponent6 = new LabelComponent();
            LabelComponent labelComponent7 = new LabelComponent();
            LabelComponent labelComponent8 = new LabelComponent();
            LabelComponent labelComponent9 = new LabelComponent();
            LabelComponent labelComponent10 = new LabelComponent();
            LabelComponent labelComponent11 = new LabelComponent();
            LabelComponent labelComponent12 = new LabelComponent();
            LabelComponent labelComponent13 = new LabelComponent();
            LabelComponent labelComponent14 = new LabelComponent();
            ((System.ComponentModel.ISupportInitialize)(digitalBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(myDigitalGauge)).BeginInit();
            // AppearanceOff colors the unlit segments with a value in the library's string color
            // form. AppearanceOn below colors the lit segments red with a 1-unit gray border.
            myDigitalGauge.AppearanceOff.ContentBrush = new SolidBrushObject("Color:#20A0A0A0");
            myDigitalGauge.AppearanceOn.BorderBrush = new SolidBrushObject("Color:Gray");
            myDigitalGauge.AppearanceOn.BorderWidth = 1F;
            myDigitalGauge.AppearanceOn.ContentBrush = new SolidBrushObject("Color:Red");
            myDigitalGauge.BackgroundLayers.AddRange(new DigitalBackgroundLayerComponent[] {
            digitalBackgroundLayerComponent1});
            // The labels are added in the order 1, 2, 8 to 14, 5, 7, 6 rather than by variable
            // number, so a label's index in Labels does not match its number, and its Name is what
            // identifies it.
            myDigitalGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2,
            labelComponent8,
            labelComponent9,
            labelComponent10,
            labelComponent11,
            labelComponent12,
            labelComponent13,
            labelComponent14,
            labelComponent5,
            labelComponent7,
            labelComponent6});
            myDigitalGauge.Bounds = bounds;
            // DigitCount 5 sets the number of digit positions.
            myDigitalGauge.DigitCount = 5;
            myDigitalGauge.Name = "digitalGauge1";
            // The gauge shows "0.00" until the caller assigns new text.
            myDigitalGauge.Text = "0.00";
            // 
            // digitalBackgroundLayerComponent1
            // 
            digitalBackgroundLayerComponent1.BottomRight = new PointF2D(259.8125F, 99.9625F);
            // The frame runs from TopLeft (20,0) to BottomRight (259.8125,99.9625), a box of about
            // 239.8 by 100 model units.
            digitalBackgroundLayerComponent1.Name = "digitalBackgroundLayerComponent13";
            digitalBackgroundLayerComponent1.ShapeType = DevExpress.XtraGauges.Core.Model.DigitalBackgroundShapeSetType.Style13;
            digitalBackgroundLayerComponent1.TopLeft = new PointF2D(20F, 0F);
            // ZOrder 1000 keeps the frame behind every label, all of which use -1001.
            digitalBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent1.AppearanceText.Font = new Font("Tahoma", 12F);
            // Title 1 is Near-aligned, so its text starts at x = 65 on the line y = -13, above the
            // frame's top edge at y = 0.
            labelComponent1.AppearanceText.Format = new StringFormatObject(StringAlignment.Near, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "digitalGauge1_Label1";
            labelComponent1.Position = new PointF2D(65F, -13F);
            labelComponent1.Text = "Title 1";
            labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent2.AppearanceText.Font = new Font("Tahoma", 12F);
            // Title 2 is Far-aligned, so its text ends at x = 215 on the same line as Title 1, and
            // the two anchors are 150 units apart.
            labelComponent2.AppearanceText.Format = new StringFormatObject(StringAlignment.Far, StringAlignment.Far, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "digitalGauge1_Label2";
            labelComponent2.Position = new PointF2D(215F, -13F);
            labelComponent2.Text = "Title 2";
            labelComponent2.ZOrder = -1001;
            // 
            // labelComponent5
            // 
            labelComponent5.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            // This label's transparent brush, set just above, hides its text. Its 14 pt font
            // reuses the family of the font it already has, while the other hidden labels name
            // Tahoma directly.
            labelComponent5.AppearanceText.Font = new Font(labelComponent5.AppearanceText.Font.FontFamily.Name, 14F);
            labelComponent5.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            // The _min label holds "0", _digits holds "3" and _precision holds "2". These are
            // label texts only and are separate from the gauge's own DigitCount of 5 and Text of
            // "0.00".
            labelComponent5.Name = "digitalGauge1_min";
            // Every hidden label shares Position (65,-10) and ZOrder -1001, so they sit almost on
            // Title 1's anchor at (65,-13). Only the transparent brush keeps them from showing.
            labelComponent5.Position = new PointF2D(65F, -10F);
            labelComponent5.Text = "0";
            labelComponent5.ZOrder = -1001;
            // 
            // labelComponent6
            // 
            labelComponent6.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent6.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent6.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent6.Name = "digitalGauge1_digits";
            labelComponent6.Position = new PointF2D(65F, -10F);
            labelComponent6.Text = "3";
            labelComponent6.ZOrder = -1001;
            // 
            // labelComponent7
            // 
            labelComponent7.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent7.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent7.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent7.Name = "digitalGauge1_precision";
            labelComponent7.Position = new PointF2D(65F, -10F);
            labelComponent7.Text = "2";
            labelComponent7.ZOrder = -1001;
            // 
            // labelComponent8
            // 
            labelComponent8.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent8.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent8.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            // The three _range labels hold "100.00", "200.00" and "300.00". These are the same
            // numbers used as anchors and starting Values in the linear gauges and as state names
            // in the LED gauge.
            labelComponent8.Name = "digitalGauge1_range1";
            labelComponent8.Position = new PointF2D(65F, -10F);
            labelComponent8.Text = "100.00";
            labelComponent8.ZOrder = -1001;
            // 
            // labelComponent9
            // 
            labelComponent9.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent9.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent9.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent9.Name = "digitalGauge1_range2";
            labelComponent9.Position = new PointF2D(65F, -10F);
            labelComponent9.Text = "200.00";
            labelComponent9.ZOrder = -1001;
            // 
            // labelComponent10
            // 
            labelComponent10.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent10.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent10.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent10.Name = "digitalGauge1_range3";
            labelComponent10.Position = new PointF2D(65F, -10F);
            labelComponent10.Text = "300.00";
            labelComponent10.ZOrder = -1001;
            // 
            // labelComponent11
            // 
            labelComponent11.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent11.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent11.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            // The four _color labels hold hex color strings, one more than there are range labels.
            // They are text only, and no brush in this method uses them.
            labelComponent11.Name = "digitalGauge1_color1";
            labelComponent11.Position = new PointF2D(65F, -10F);
            labelComponent11.Text = "#00FF00";
            labelComponent11.ZOrder = -1001;
            // 
            // labelComponent12
            // 
            labelComponent12.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent12.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent12.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent12.Name = "digitalGauge1_color2";
            labelComponent12.Position = new PointF2D(65F, -10F);
            labelComponent12.Text = "#FFFF00";
            labelComponent12.ZOrder = -1001;
            // 
            // labelComponent13
            // 
            labelComponent13.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent13.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent13.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent13.Name = "digitalGauge1_color3";
            labelComponent13.Position = new PointF2D(65F, -10F);
            labelComponent13.Text = "#FFAF00";
            labelComponent13.ZOrder = -1001;
            // 
            // labelComponent14
            // 
            labelComponent14.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent14.AppearanceText.Font = new Font("Tahoma", 14F);
            labelComponent14.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent14.Name = "digitalGauge1_color4";
            labelComponent14.Position = new PointF2D(65F, -10F);
            labelComponent14.Text = "#FF0000";
            labelComponent14.ZOrder = -1001;
            ((System.ComponentModel.ISupportInitialize)(digitalBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(myDigitalGauge)).EndInit();
        }
        /// <summary>
        /// Sets up a state indicator gauge with one indicator that holds four light-shaped states,
        /// plus three labels. The indicator shows the state selected by StateIndex, which is the
        /// first one here. The state names are the number strings "100.00", "200.00", "300.00" and
        /// "0.00", the same texts the digital gauge stores in its _range labels plus "0.00". Title
        /// 1 is visible to the right of the indicator, while Title 2 and the _min label are drawn
        /// with a transparent brush.
        /// </summary>
        public void StylizeLedGauge(StateIndicatorGauge myLedGauge, Rectangle bounds)
        {
            // There is one indicator. The four states belong to it and are not added to the gauge
            // directly.
            StateIndicatorComponent stateIndicatorComponent1 = new StateIndicatorComponent();
            IndicatorState indicatorState1 = new IndicatorState();
            IndicatorState indicatorState2 = new IndicatorState();
            IndicatorState indicatorState3 = new IndicatorState();
            IndicatorState indicatorState4 = new IndicatorState();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            LabelComponent labelComponent3 = new LabelComponent();
            ((System.ComponentModel.ISupportInitialize)(stateIndicatorComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(myLedGauge)).BeginInit();
            myLedGauge.Bounds = bounds;
            // The indicator is the only component in the gauge's Indicators collection, so it is
            // at index 0.
            myLedGauge.Indicators.AddRange(new StateIndicatorComponent[] {
            stateIndicatorComponent1});
            myLedGauge.Name = "stateIndicatorGauge1";
            myLedGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2,
            labelComponent3});
            // The light is centered at (124,124). The titles below are placed at x = 500, to its
            // right.
            stateIndicatorComponent1.Center = new PointF2D(124F, 124F);
            stateIndicatorComponent1.Name = "stateIndicatorComponent1";
            // StateIndex 0 shows indicatorState1 (ElectricLight1). Setting it to 3 would show the
            // fourth state, named "0.00".
            stateIndicatorComponent1.StateIndex = 0;
            // The states are indexed in the order they are added: 0 is "100.00", 1 is "200.00", 2
            // is "300.00" and 3 is "0.00".
            stateIndicatorComponent1.States.AddRange(new IIndicatorState[] {
            indicatorState1,
            indicatorState2,
            indicatorState3,
            indicatorState4});
            // Each state pairs a number-string name with its own light shape, ElectricLight1 to
            // ElectricLight4 in the same order.
            indicatorState1.Name = "100.00";
            indicatorState1.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ElectricLight1;
            indicatorState2.Name = "200.00";
            indicatorState2.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ElectricLight2;
            indicatorState3.Name = "300.00";
            indicatorState3.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ElectricLight3;
            indicatorState4.Name = "0.00";
            indicatorState4.ShapeType = DevExpress.XtraGauges.Core.Model.StateIndicatorShapeType.ElectricLight4;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.TextBrush = new SolidBrushObject("Color:Black");
            labelComponent1.AppearanceText.Font = new Font("Tahoma", 30F);
            // Title 1 is left-aligned (Near) and vertically centered in a 500 by 50 layout box at
            // Position (500,117), in 30 pt text, which is much larger than the 12 pt titles of the
            // other gauges.
            labelComponent1.AppearanceText.Format = new StringFormatObject(StringAlignment.Near, StringAlignment.Center, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "stateIndicatorGauge1_Label1";
            labelComponent1.Position = new PointF2D(500F, 117F);
            // This 500 by 50 Size gives the 30 pt text a fixed layout box instead of growing with
            // the text.
            labelComponent1.Size = new Size(500, 50);
            labelComponent1.Text = "Title 1";
            labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent2.AppearanceText.Font = new Font("Tahoma", 30F);
            // Title 2 has the same box, position and font as Title 1, but centered text and a
            // transparent brush, so it overlaps Title 1 without showing.
            labelComponent2.AppearanceText.Format = new StringFormatObject(StringAlignment.Center, StringAlignment.Center, StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "stateIndicatorGauge1_Label2";
            labelComponent2.Position = new PointF2D(500F, 117F);
            labelComponent2.Size = new Size(500, 50);
            labelComponent2.Text = "Title 2";
            labelComponent2.ZOrder = -1001;
            // 
            // labelComponent3
            // 
            labelComponent3.AppearanceText.TextBrush = new SolidBrushObject("Color:Transparent");
            labelComponent3.AppearanceText.Font = new Font("Tahoma", 30F);
            // The _min label is drawn transparent with zero Size at the origin, and it only holds
            // the text "0".
            labelComponent3.Name = "stateIndicatorGauge1_min";
            labelComponent3.Position = new PointF2D(0F, 0F);
            // With a zero Size, this label has no layout area of its own, unlike the two 500 by 50
            // titles.
            labelComponent3.Size = new Size(0, 0);
            labelComponent3.Text = "0";
            labelComponent3.ZOrder = -1001;
            ((System.ComponentModel.ISupportInitialize)(stateIndicatorComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(myLedGauge)).EndInit();
        }
    }
}
