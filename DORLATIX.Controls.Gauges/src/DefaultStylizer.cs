/*
 * Configures DevExpress XtraGauges objects with one fixed look. Each of the six methods takes a
 * gauge the caller has already created and a bounds rectangle. It builds new scales, layers,
 * labels and pointers, binds them to one another and to the gauge's collections, and then sets
 * literal shapes, colours, fonts and positions. Data moves one way, from constants into the
 * components; nothing is read back and nothing is returned. Components are created afresh on every
 * call, and the gauge's collections are not cleared first. Title text comes from project
 * resources, and some labels hold settings as text under a transparent brush.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Primitive;
using System.Drawing;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.State;
using DevExpress.XtraEditors;

namespace DORLATIX.Controls.Gauges
{
	/// <summary>
	/// Declares no fields, and no method touches shared state, so the six methods are independent
	/// and can be called in any order. Inside every method, centers, offsets, sizes and label
	/// positions are literal model-space numbers. The bounds argument reaches only the gauge's
	/// Bounds, so those numbers never change with the rectangle the caller passes.
	/// </summary>
	public class DefaultStylizer : BaseGaugeStylizer
    {
        /// <summary>
        /// Builds a round gauge with a 300-degree dial. One arc scale carries two tapered coloured
        /// ranges, and a background, a faint glass effect layer, a needle and a marker are all
        /// bound to that same scale, so they share its center and radius. Two labels sit above and
        /// below the pivot. The setup is bracketed by ISupportInitialize BeginInit and EndInit so
        /// the gauge and its parts take the settings as one initialization. A component added here
        /// needs its own BeginInit and EndInit pair and its own AddRange entry.
        /// </summary>
        public void StylizeCircularGauge(CircularGauge myCircularGauge, Rectangle bounds)
        {
            // The ranges are created before the scale that owns them and are attached later
            // through arcScaleComponent1.Ranges. Nothing is wired until the blocks further down,
            // so the order of these declarations has no effect on the result.
            ArcScaleRange iRange1 = new ArcScaleRange();
            ArcScaleRange iRange2 = new ArcScaleRange();
            // The background and effect layers get no center of their own. Each is placed by
            // binding its ArcScale property to arcScaleComponent1 further down.
            ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1 = new ArcScaleBackgroundLayerComponent();
            ArcScaleEffectLayerComponent arcScaleEffectLayerComponent5 = new ArcScaleEffectLayerComponent();
            // There are two text labels: the first shows the resource title above the pivot, the
            // second shows the second resource string below it.
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            // The needle and the marker are separate pointer components. Both are later bound to
            // arcScaleComponent1, so both are measured along that scale's arc and around its
            // center.
            ArcScaleNeedleComponent arcScaleNeedleComponent1 = new ArcScaleNeedleComponent();
            ArcScaleComponent arcScaleComponent1 = new ArcScaleComponent();
            ArcScaleMarkerComponent arcScaleMarkerComponent1 = new ArcScaleMarkerComponent();
            ((System.ComponentModel.ISupportInitialize)(myCircularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleEffectLayerComponent5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleMarkerComponent1)).BeginInit();
            // 
            // myCircularGauge
            // 
            myCircularGauge.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] {
            arcScaleBackgroundLayerComponent1});
            // Only the gauge's placement uses the caller's rectangle. Every center, radius, offset
            // and label position set below is a constant, so a different rectangle moves or
            // resizes the gauge as a whole without changing these numbers.
            myCircularGauge.Bounds = bounds;
            // The components are attached while still inside their initialization bracket, and
            // their properties are filled in further down. This attach-then-configure order works
            // because the EndInit calls come only after every property has been set.
            myCircularGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            myCircularGauge.Name = "circularGauge1";
            // The gauge draws from these collections. A component that is configured below but
            // left out of every AddRange would have its settings and still not be part of the
            // gauge.
            myCircularGauge.Needles.AddRange(new ArcScaleNeedleComponent[] {
            arcScaleNeedleComponent1});
            // There is a single scale. The background, needle, effect layer and marker all hold a
            // reference to this same arcScaleComponent1 object, not to its Name.
            myCircularGauge.Scales.AddRange(new ArcScaleComponent[] {
            arcScaleComponent1});
            myCircularGauge.EffectLayers.AddRange(new ArcScaleEffectLayerComponent[] {
            arcScaleEffectLayerComponent5});
            myCircularGauge.Markers.AddRange(new ArcScaleMarkerComponent[] {
            arcScaleMarkerComponent1});
            // 
            // arcScaleComponent1
            // 
            arcScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 8F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // Tick numbers are centered horizontally and vertically on their anchor point and
            // trimmed at word boundaries. NoClip lets glyphs extend past the layout box instead of
            // being cut at its edge.
            arcScaleComponent1.AppearanceTickmarkText.Format = new StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, (System.Drawing.StringFormatFlags)(StringFormatFlags.NoClip));
            // Brushes are given as DevExpress serialized strings. "Color:Gainsboro" names a
            // System.Drawing known colour, which the tick numbers and both circular-gauge labels
            // share.
            arcScaleComponent1.AppearanceTickmarkText.TextBrush = (BrushObject)new SolidBrushObject("Color:Gainsboro");
            // RadiusX and RadiusY are both 105, so the arc stays within 125 - 105 = 20 and 125 +
            // 105 = 230 on each axis.
            arcScaleComponent1.Center = new PointF2D(125F, 125F); //means the center of the circle. 
            // EndAngle 60 paired with StartAngle -240 gives a sweep of 60 - (-240) = 300 degrees.
            // The remaining 60 degrees of the circle carry no ticks.
            arcScaleComponent1.EndAngle = 60F;
            // F0 prints tick values with no decimal places; a value of 37.4 would show as "37".
            // With 11 majors over 0..100 every tick value is whole anyway.
            arcScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            // Tick offsets are measured from the 105-unit arc along the radius. Majors at -10 and
            // minors at -4 are drawn at different distances from the arc, and both are on the
            // negative side.
            arcScaleComponent1.MajorTickmark.ShapeOffset = -10F;
            // FactorF2D(1, 0.5) keeps the tick shape at full size along one axis and halves it
            // along the other. The minor ticks use the same factor, so both kinds keep the same
            // proportions.
            arcScaleComponent1.MajorTickmark.ShapeScale = new FactorF2D(1F, 0.5F);
            arcScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style20;
            // TextOffset -28 has the same sign as the -10 shape offset but is larger, so the
            // numbers sit further out on that side than the tick shapes and do not overlap them.
            arcScaleComponent1.MajorTickmark.TextOffset = -28F;
            // LeftToRight draws each tick number as ordinary horizontal text, whatever its
            // position around the arc.
            arcScaleComponent1.MajorTickmark.TextOrientation = LabelOrientation.LeftToRight;
            // Worked example, assuming the minimum stays 0: 11 major ticks over 0..100 give 10
            // intervals. Ticks fall at 0, 10, 20 … 100, each 300 / 10 = 30 degrees apart around
            // the sweep.
            arcScaleComponent1.MajorTickCount = 11;
            arcScaleComponent1.MaxValue = 100F;

            // Nine minor ticks between each pair of majors split every 10-unit interval into 10
            // steps of 1 unit. Each step covers 30 / 10 = 3 degrees of arc.
            arcScaleComponent1.MinorTickCount = 9;
            arcScaleComponent1.MinorTickmark.ShapeOffset = -4F;
            arcScaleComponent1.MinorTickmark.ShapeScale = new FactorF2D(1F, 0.5F);
            arcScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style21;

            // The Name is an identifier only. The background, needle, effect layer and marker
            // reach the scale through an object reference, so renaming it does not unbind them.
            arcScaleComponent1.Name = "scale1";
            // Equal radii make the arc a circle. Different RadiusX and RadiusY values would
            // stretch the scale into an ellipse around the same center.
            arcScaleComponent1.RadiusX = 105F;
            arcScaleComponent1.RadiusY = 105F;

            // The 11 major ticks are spread over whatever sweep the two angles define, so changing
            // either angle changes the tick spacing. For example, -225 to 45 is 270 degrees, which
            // gives 27 degrees between majors.
            arcScaleComponent1.StartAngle = -240F;
            // Both ranges are drawn along this scale in the order listed. Their brushes,
            // thicknesses and offsets are set in the two blocks that follow.
            arcScaleComponent1.Ranges.AddRange(new IRange[] {
            iRange1,
            iRange2});

            // 
            // iRange1
            // 
            iRange1.AppearanceRange.ContentBrush = ((BrushObject)(new LinearGradientBrushObject("Geometry[Start:0, 0;End:0, 5] Colors[Start:Black;End:MediumBlue]")));
            // The gradient string runs over 5 units from black to the end colour. The thickness
            // grows from 1 to 6 along this first range, and the second range continues from 6 to
            // 12, so the band widens without a jump where one ends and the other begins.
            iRange1.StartThickness = 1F;
            iRange1.EndThickness = 6F;
            // ShapeOffset 0 keeps the band on the 105-unit arc itself. The tick shapes, by
            // contrast, are pushed 4 and 10 units off it.
            iRange1.ShapeOffset = 0F;
            // 
            // iRange2
            // 
            iRange2.AppearanceRange.ContentBrush = ((BrushObject)(new LinearGradientBrushObject("Geometry[Start:0, 0;End:0, 5] Colors[Start:Black;End:Red]")));
            // This StartThickness of 6 equals the first range's EndThickness. Changing only one of
            // the two numbers would put a visible step into the band where the ranges meet.
            iRange2.StartThickness = 6F;
            iRange2.EndThickness = 12F;
            iRange2.ShapeOffset = 0F;
            // 
            // arcScaleBackgroundLayerComponent1
            // 
            arcScaleBackgroundLayerComponent1.ArcScale = arcScaleComponent1;
            arcScaleBackgroundLayerComponent1.Name = "bg1";
            // StyleShader replaces the shape's two built-in style colours with Black and Silver.
            // The background keeps its shading pattern and takes on these colours.
            arcScaleBackgroundLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Black;Style2:Silver]")));
            // Style19 picks one of the predefined DevExpress background shapes. Swapping it
            // changes the dial-face outline but leaves the scale's center, radius and angles as
            // they are.
            arcScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.Style19;
            // At 1000 the background has the largest ZOrder in this method, and the effect layer's
            // -1000 is the smallest. The marker at -100 and the needle at -50 fall between those
            // two values.
            arcScaleBackgroundLayerComponent1.ZOrder = 1000;
         
            // 
            // arcScaleNeedleComponent1
            // 
            arcScaleNeedleComponent1.ArcScale = arcScaleComponent1;
            // Binding to the scale makes the needle pivot on the scale's center. No Value is set
            // in this method, so the needle's angle comes from whatever value the scale holds.
            arcScaleNeedleComponent1.Name = "needle1";
            arcScaleNeedleComponent1.ShapeType = NeedleShapeType.Style5;
            // StartOffset -20 moves the needle's start 20 units back past the center, which gives
            // it a short tail on the far side of the pivot.
            arcScaleNeedleComponent1.StartOffset = -20F;
            arcScaleNeedleComponent1.ZOrder = -50;
            // 
            // arcScaleEffectLayerComponent5
            // 
            arcScaleEffectLayerComponent5.ArcScale = arcScaleComponent1;
            arcScaleEffectLayerComponent5.Name = "circularGauge_EffectLayerComponent2";
            // OpacityShader at 0.05 makes the glass highlight only 5 percent opaque. It tints the
            // dial faintly without hiding the ticks beneath it.
            arcScaleEffectLayerComponent5.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.OpacityShader("Opacity[0.05]")));
            arcScaleEffectLayerComponent5.ShapeType = EffectLayerShapeType.Style4;
            // A size of 208 by 94 makes the highlight about 2.2 times wider than it is tall.
            // Unlike the background, this layer's size is set explicitly.
            arcScaleEffectLayerComponent5.Size = new System.Drawing.SizeF(208F, 94F);
            arcScaleEffectLayerComponent5.ZOrder = -1000;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // The format matches the tick numbers: centered, word-trimmed and unclipped. The font
            // is 10 points instead of 8, so the titles read larger than the scale numbers.
            labelComponent1.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.AppearanceText.TextBrush = ((DevExpress.XtraGauges.Core.Drawing.BrushObject)(new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Gainsboro")));
            labelComponent1.Name = "circularGauge1_Label1";
            // At y 94.7 the title sits 125 - 94.7 = 30.3 units above the dial center, well inside
            // the 105-unit radius.
            labelComponent1.Position = new PointF2D(125F, 94.7F); //title position 
            // The resource string is copied into the label once, at this point. A gauge that has
            // already been styled keeps the text it received here.
            labelComponent1.Text = Properties.Resources.test;
            // The 185 by 50 box gives a long title room to wrap at word boundaries onto a second
            // 10-point line before trimming applies.
            labelComponent1.Size = new SizeF(185, 50);
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            labelComponent2.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.AppearanceText.TextBrush = ((DevExpress.XtraGauges.Core.Drawing.BrushObject)(new DevExpress.XtraGauges.Core.Drawing.SolidBrushObject("Color:Gainsboro")));
            labelComponent2.Name = "circularGauge1_Label2";
            // At y 164.6 this label sits 39.6 units below the center, on the opposite side of the
            // pivot from the title. It gets no Size, so it keeps the component's default box
            // instead of 185 by 50.
            labelComponent2.Position = new PointF2D(125F, 164.6F);
            labelComponent2.Text = Properties.Resources.Title2;
            // 
            // arcScaleMarkerComponent1
            // 
            arcScaleMarkerComponent1.ArcScale = arcScaleComponent1;
            arcScaleMarkerComponent1.Name = "circularGauge1_Marker1";
            // Both style colours are Yellow, so the marker is drawn in one flat colour rather than
            // the two-tone shading the background gets from Black and Silver.
            arcScaleMarkerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Yellow;Style2:Yellow]")));
            arcScaleMarkerComponent1.ShapeType = MarkerPointerShapeType.Style5;
            arcScaleMarkerComponent1.ZOrder = -100;
            // The factor 0.75 on both axes shrinks the marker evenly to three quarters of its
            // shape's size, so its proportions are kept.
            arcScaleMarkerComponent1.ShapeScale = new FactorF2D(0.75F, 0.75F);
            // ShapeOffset 3 moves the marker 3 units off the arc. This is the last property set;
            // the EndInit calls that follow close the bracket for the gauge first and then for the
            // scale, the needle, both layers, the two labels and the marker.
            arcScaleMarkerComponent1.ShapeOffset = 3F;
          
            ((System.ComponentModel.ISupportInitialize)(myCircularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleEffectLayerComponent5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleMarkerComponent1)).EndInit();
        }

        /// <summary>
        /// Builds a half-dial variant of the circular gauge with the same kinds of components. The
        /// arc runs 180 degrees from -180 to 0 and holds values up to 125. A shorter background
        /// with an explicit size has the scale center placed near its lower part, and both labels
        /// sit above the pivot, inside the half that holds the arc.
        /// </summary>
        public void StylizeHalfCircularGauge(CircularGauge myHalfCircularGauge, Rectangle bounds)
        {
            // The same nine components as the full circular gauge are created. Here the scale is
            // declared first, which again has no effect, because nothing is wired until the blocks
            // below.
            ArcScaleComponent arcScaleComponent1 = new ArcScaleComponent();
            ArcScaleRange iRange1 = new ArcScaleRange();
            ArcScaleRange iRange2 = new ArcScaleRange();
            ArcScaleBackgroundLayerComponent arcScaleBackgroundLayerComponent1 = new ArcScaleBackgroundLayerComponent();
            ArcScaleNeedleComponent arcScaleNeedleComponent1 = new ArcScaleNeedleComponent();
            ArcScaleEffectLayerComponent arcScaleEffectLayerComponent1 = new ArcScaleEffectLayerComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            ArcScaleMarkerComponent arcScaleMarkerComponent1 = new ArcScaleMarkerComponent();
            ((System.ComponentModel.ISupportInitialize)(myHalfCircularGauge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleEffectLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleMarkerComponent1)).BeginInit();
            // 
            // myHalfCircularGauge
            // 
            myHalfCircularGauge.BackgroundLayers.AddRange(new ArcScaleBackgroundLayerComponent[] {
            arcScaleBackgroundLayerComponent1});
            myHalfCircularGauge.Bounds = bounds;
            myHalfCircularGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            myHalfCircularGauge.Name = "halfCircularGauge1";
            // As in the full dial, one scale serves the background, needle, effect layer and
            // marker, so all four move with any change to its center or radius.
            myHalfCircularGauge.Needles.AddRange(new ArcScaleNeedleComponent[] {
            arcScaleNeedleComponent1});
            myHalfCircularGauge.Scales.AddRange(new ArcScaleComponent[] {
            arcScaleComponent1});
            myHalfCircularGauge.EffectLayers.AddRange(new ArcScaleEffectLayerComponent[] {
            arcScaleEffectLayerComponent1});
            myHalfCircularGauge.Markers.AddRange(new ArcScaleMarkerComponent[] {
            arcScaleMarkerComponent1});
            // 
            // arcScaleComponent1
            // 
            arcScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 8F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // The tick text matches the full circular gauge: an 8-point font, a Gainsboro brush
            // and the centered, word-trimmed, NoClip format.
            arcScaleComponent1.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            arcScaleComponent1.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            // The center and the 105 radius match the full gauge. At -180 and 0 degrees the arc's
            // ends lie at x = 125 - 105 = 20 and x = 125 + 105 = 230.
            arcScaleComponent1.Center = new PointF2D(125F, 125F);
            arcScaleComponent1.EndAngle = 0F;
            // Assuming a minimum of 0, six majors over 0..125 give 5 intervals of 25: 0, 25, 50,
            // 75, 100, 125. The 180-degree sweep from -180 to 0 spaces them 180 / 5 = 36 degrees
            // apart.
            arcScaleComponent1.MajorTickCount = 6;
            arcScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            arcScaleComponent1.MajorTickmark.ShapeOffset = -10F;
            arcScaleComponent1.MajorTickmark.ShapeScale = new FactorF2D(1F, 0.5F);
            arcScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style20;
            // Majors are placed as on the full dial: shapes at -10 and numbers at -28, with
            // horizontal text and whole-number formatting.
            arcScaleComponent1.MajorTickmark.TextOffset = -28F;
            arcScaleComponent1.MajorTickmark.TextOrientation = LabelOrientation.LeftToRight;
            arcScaleComponent1.MaxValue = 125F;
            // Nine minors per interval split each 25 units into 10 steps of 2.5. Each step is 36 /
            // 10 = 3.6 degrees of arc.
            arcScaleComponent1.MinorTickCount = 9;
            arcScaleComponent1.MinorTickmark.ShapeOffset = -4F;
            arcScaleComponent1.MinorTickmark.ShapeScale = new FactorF2D(1F, 0.5F);
            arcScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style21;
            arcScaleComponent1.Name = "scale1";
            arcScaleComponent1.RadiusX = 105F;
            arcScaleComponent1.RadiusY = 105F;
            arcScaleComponent1.StartAngle = -180F;
            // Value 0 puts the needle at the start of the scale, the -180-degree end, until
            // another value is assigned.
            arcScaleComponent1.Value = 0F;
            arcScaleComponent1.Ranges.AddRange(new IRange[] {
            iRange1,
            iRange2});
            // 
            // iRange1
            // 
            iRange1.AppearanceRange.ContentBrush = ((BrushObject)(new LinearGradientBrushObject("Geometry[Start:0, 0;End:0, 5] Colors[Start:Black;End:MediumBlue]")));
            // The two bands repeat the full circular gauge's taper of 1 to 6, then 6 to 12, with
            // the same black-to-blue and black-to-red gradients.
            iRange1.StartThickness = 1F;
            iRange1.EndThickness = 6F;
            iRange1.ShapeOffset = 0F;
            // 
            // iRange2
            // 
            iRange2.AppearanceRange.ContentBrush = ((BrushObject)(new LinearGradientBrushObject("Geometry[Start:0, 0;End:0, 5] Colors[Start:Black;End:Red]")));
            iRange2.StartThickness = 6F;
            iRange2.EndThickness = 12F;
            iRange2.ShapeOffset = 0F;
            // 
            // arcScaleBackgroundLayerComponent1
            // 
            arcScaleBackgroundLayerComponent1.ArcScale = arcScaleComponent1;
            arcScaleBackgroundLayerComponent1.Name = "bg1";
            // ScaleCenterPos places the scale center at fractions of the background shape. 0.5 of
            // the 250 width is 125, and 0.71 of the 176 height is about 125, which matches the
            // scale Center of (125, 125).
            arcScaleBackgroundLayerComponent1.ScaleCenterPos = new PointF2D(0.5F, 0.71F);
            // Style09 replaces the full dial's Style19. It is used together with the explicit 250
            // by 176 size set just below.
            arcScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.Style09;
            arcScaleBackgroundLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Black;Style2:Silver]")));
            // The height is 176 / 250 = 0.704 of the width. With the center at 0.71 of that
            // height, most of the shape lies on the same side of the pivot as the arc.
            arcScaleBackgroundLayerComponent1.Size = new System.Drawing.SizeF(250F, 176F);
            arcScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // arcScaleNeedleComponent1
            // 
            arcScaleNeedleComponent1.ArcScale = arcScaleComponent1;
            // EndOffset 5 shifts the needle's tip end by 5 units. The full circular gauge leaves
            // EndOffset unset and keeps only the -20 tail.
            arcScaleNeedleComponent1.EndOffset = 5F;
            arcScaleNeedleComponent1.Name = "needle1";
            arcScaleNeedleComponent1.ShapeType = NeedleShapeType.Style5;
            arcScaleNeedleComponent1.StartOffset = -20F;
            arcScaleNeedleComponent1.ZOrder = -50;
            // 
            // arcScaleEffectLayerComponent1
            // 
            arcScaleEffectLayerComponent1.ArcScale = arcScaleComponent1;
            arcScaleEffectLayerComponent1.Name = "circularGauge_EffectLayerComponent2";
            // The glass effect has the same 5-percent opacity, Style4 shape, 208 by 94 size and
            // -1000 ZOrder as in the full circular gauge.
            arcScaleEffectLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.OpacityShader("Opacity[0.05]")));
            arcScaleEffectLayerComponent1.ShapeType = EffectLayerShapeType.Style4;
            arcScaleEffectLayerComponent1.Size = new System.Drawing.SizeF(208F, 94F);
            arcScaleEffectLayerComponent1.ZOrder = -1000;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            labelComponent1.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            labelComponent1.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            // These labels are named label1 and label2 rather than the gauge-prefixed names used
            // in the full gauge. Nothing in this file looks a label up by its name.
            labelComponent1.Name = "label1";
            labelComponent1.Text = Properties.Resources.test;
            // Both labels lie above the pivot: 125 - 70 = 55 units up for the title and 125 - 100
            // = 25 units up for the second label, inside the 105-unit arc.
            labelComponent1.Position = new PointF2D(125F, 70F);
            // The box is 140 wide, narrower than the full gauge's 185, so a long title wraps to a
            // second line sooner.
            labelComponent1.Size = new SizeF(140, 50);
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            labelComponent2.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            labelComponent2.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "label2";
            labelComponent2.Text = Properties.Resources.Title2;
            // This label sits 30 units below the title and gets no Size, so its box stays at the
            // component default.
            labelComponent2.Position = new PointF2D(125F, 100F);
            // 
            // arcScaleMarkerComponent1
            // 
            arcScaleMarkerComponent1.ArcScale = arcScaleComponent1;
            arcScaleMarkerComponent1.Name = "circularGauge1_Marker1";
            // The marker block matches the full circular gauge's: flat yellow, Style5,
            // three-quarter scale, offset 3, ZOrder -100.
            arcScaleMarkerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Yellow;Style2:Yellow]")));
            arcScaleMarkerComponent1.ShapeType = MarkerPointerShapeType.Style5;
            arcScaleMarkerComponent1.ZOrder = -100;
            arcScaleMarkerComponent1.ShapeScale = new FactorF2D(0.75F, 0.75F);
            arcScaleMarkerComponent1.ShapeOffset = 3F;
            ((System.ComponentModel.ISupportInitialize)(myHalfCircularGauge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleNeedleComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleEffectLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(arcScaleMarkerComponent1)).EndInit();

        }

        /// <summary>
        /// Builds an upright bar gauge from four overlapping linear scales. They share one axis
        /// from (62.5, 210) up to (62.5, 0) and a maximum of 500, and each scale drives its own
        /// coloured range bar. Bars 2 to 4 are anchored at 100, 200 and 300, so each shows colour
        /// only once its scale's Value moves away from that anchor. With the initial values of 100,
        /// 200 and 300 those three bars start empty. The level, background, effect layer and both
        /// markers all hang on scale1.
        /// </summary>
        public void StylizeVerticalLinearGauge(LinearGauge myVerticalLinearGauge, Rectangle bounds)
        {
            // The four scales have identical geometry and range. Scale1 draws its ticks on the
            // positive side of the axis, while scales 2 to 4 draw the same ticks and numbers on
            // the negative side, stacked exactly over one another.
            LinearScaleComponent linearScaleComponent1 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent2 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent3 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent4 = new LinearScaleComponent();
            LinearScaleBackgroundLayerComponent linearScaleBackgroundLayerComponent1 = new LinearScaleBackgroundLayerComponent();
            LinearScaleLevelComponent linearScaleLevelComponent1 = new LinearScaleLevelComponent();
            // There is one range bar per scale. Each bar spans from its AnchorValue to its own
            // scale's Value, which is why the scales are not shared between bars.
            LinearScaleRangeBarComponent linearScaleRangeBarComponent1 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent2 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent3 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent4 = new LinearScaleRangeBarComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            LinearScaleEffectLayerComponent linearScaleEffectLayerComponent1 = new LinearScaleEffectLayerComponent();
            // Both markers are bound to scale1 and placed on opposite sides of the bar by offsets
            // of +25 and -25.
            LinearScaleMarkerComponent linearScaleMarkerComponent1 = new LinearScaleMarkerComponent();
            LinearScaleMarkerComponent linearScaleMarkerComponent2 = new LinearScaleMarkerComponent();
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
            ((System.ComponentModel.ISupportInitialize)(linearScaleEffectLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent2)).BeginInit();
            // 
            // myVerticalLinearGauge
            // 
            myVerticalLinearGauge.BackgroundLayers.AddRange(new LinearScaleBackgroundLayerComponent[] {
            linearScaleBackgroundLayerComponent1});
            myVerticalLinearGauge.Bounds = bounds;
            // The level component is the fill element bound to scale1, so it tracks scale1's value
            // and not the values of scales 2 to 4.
            myVerticalLinearGauge.Levels.AddRange(new LinearScaleLevelComponent[] {
            linearScaleLevelComponent1});
            myVerticalLinearGauge.Name = "linearGauge1";
            // This order sets each scale's index in the Scales collection only. The range bars,
            // level, layers and markers find their scale through direct references, not through
            // this order.
            myVerticalLinearGauge.Scales.AddRange(new LinearScaleComponent[] {
            linearScaleComponent1,
            linearScaleComponent2,
            linearScaleComponent3,
            linearScaleComponent4});
            myVerticalLinearGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            myVerticalLinearGauge.RangeBars.AddRange(new LinearScaleRangeBarComponent[] {
            linearScaleRangeBarComponent1,
            linearScaleRangeBarComponent2,
            linearScaleRangeBarComponent3,
            linearScaleRangeBarComponent4});
            myVerticalLinearGauge.EffectLayers.AddRange(new LinearScaleEffectLayerComponent[] {
            linearScaleEffectLayerComponent1});
            myVerticalLinearGauge.Markers.AddRange(new LinearScaleMarkerComponent[] {
            linearScaleMarkerComponent1,
            linearScaleMarkerComponent2});
            // 
            // linearScaleEffectLayerComponent1
            // 
            linearScaleEffectLayerComponent1.LinearScale = linearScaleComponent1;
            linearScaleEffectLayerComponent1.Name = "effect1";
            // Opacity 0.2 makes this highlight four times as strong as the circular gauges' 0.05.
            linearScaleEffectLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.OpacityShader("Opacity[0.2]")));
            // The effect layer maps scale1's end to 2 and its start to 0.15 along the layer's
            // height. The background uses 0.15 and 0.85, so the two layers are sized and placed
            // independently of each other.
            linearScaleEffectLayerComponent1.ScaleEndPos = new PointF2D(0.5F, 2F);
            linearScaleEffectLayerComponent1.ScaleStartPos = new PointF2D(0.5F, 0.15F);
            linearScaleEffectLayerComponent1.ShapeType = EffectLayerShapeType.Style19;
            // At -1000 this layer has the smallest ZOrder among the layers; only the labels at
            // -1001 go lower.
            linearScaleEffectLayerComponent1.ZOrder = -1000;
            // 
            // linearScaleComponent1
            // 
            linearScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // Tick text is 7 points, one size below the circular gauges' 8, with the same
            // Gainsboro brush and centered, unclipped format.
            linearScaleComponent1.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent1.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            // EndPoint y 0 and StartPoint y 210 make a vertical axis 210 units long, with values
            // rising from the bottom at y 210 toward the top at y 0. Worked number: 210 / 500 =
            // 0.42 units per value, so a value of 100 sits at y = 210 - 42 = 168.
            linearScaleComponent1.EndPoint = new PointF2D(62.5F, 0F);
            // Assuming a minimum of 0, six majors over 0..500 give ticks every 100. They land
            // exactly on the range bar anchors 100, 200 and 300.
            linearScaleComponent1.MajorTickCount = 6;
            linearScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            // Positive offsets put scale1's major ticks at 5, its minors at 12 and its numbers at
            // 45 on one side of the axis. Scales 2 to 4 use negative offsets to mirror them.
            linearScaleComponent1.MajorTickmark.ShapeOffset = 5F;
            linearScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent1.MajorTickmark.TextOffset = 45F;
            // All four scales keep the same MaxValue and end points. If any one differed, equal
            // values would land at different heights and the coloured bars would stop meeting at
            // the anchors.
            linearScaleComponent1.MaxValue = 500F;
            // Four minors per interval split each 100 into five steps of 20, that is 8.4 units
            // apart on the 0.42-per-value axis.
            linearScaleComponent1.MinorTickCount = 4;
            // Minor tick shapes sit at 12, further from the axis than the majors at 5 on the same
            // side.
            linearScaleComponent1.MinorTickmark.ShapeOffset = 12F;
            linearScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent1.Name = "scale1";
            linearScaleComponent1.StartPoint = new PointF2D(62.5F, 210F);
            // Scale1 starts at 0. Its range bar gets no AnchorValue in this method, so that bar
            // runs from the component's default anchor.
            linearScaleComponent1.Value = 0F;
            // 
            // linearScaleComponent2
            // 
            linearScaleComponent2.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent2.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent2.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            linearScaleComponent2.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent2.MajorTickCount = 6;
            linearScaleComponent2.MajorTickmark.FormatString = "{0:F0}";
            // Negative offsets put scale2's ticks and numbers on the side opposite scale1's.
            // Scales 3 and 4 repeat exactly these values, so their ticks and numbers are drawn
            // over scale2's.
            linearScaleComponent2.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent2.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent2.MajorTickmark.TextOffset = -45F;
            linearScaleComponent2.MaxValue = 500F;
            linearScaleComponent2.MinorTickCount = 4;
            // Minors at -17 on this side correspond to +12 on scale1's side, again slightly
            // further out than the majors.
            linearScaleComponent2.MinorTickmark.ShapeOffset = -17F;
            linearScaleComponent2.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent2.Name = "scale2";
            linearScaleComponent2.StartPoint = new PointF2D(62.5F, 210F);
            // Value 100 equals this scale's bar anchor of 100, so the yellow bar starts with zero
            // length. Raising the value to 150 would paint it from y 168 up 0.42 × 50 = 21 units.
            linearScaleComponent2.Value = 100F;
            // 
            // linearScaleComponent3
            // 
            linearScaleComponent3.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent3.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent3.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            linearScaleComponent3.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent3.MajorTickCount = 6;
            linearScaleComponent3.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent3.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent3.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent3.MajorTickmark.TextOffset = -45F;
            linearScaleComponent3.MaxValue = 500F;
            linearScaleComponent3.MinorTickCount = 4;
            linearScaleComponent3.MinorTickmark.ShapeOffset = -17F;
            linearScaleComponent3.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent3.Name = "scale2";
            linearScaleComponent3.StartPoint = new PointF2D(62.5F, 210F);
            // Value 200 matches bar 3's anchor of 200, so the salmon bar also starts with zero
            // length.
            linearScaleComponent3.Value = 200F;
            // 
            // linearScaleComponent4
            // 
            linearScaleComponent4.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent4.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent4.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            linearScaleComponent4.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent4.MajorTickCount = 6;
            linearScaleComponent4.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent4.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent4.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent4.MajorTickmark.TextOffset = -45F;
            linearScaleComponent4.MaxValue = 500F;
            linearScaleComponent4.MinorTickCount = 4;
            linearScaleComponent4.MinorTickmark.ShapeOffset = -17F;
            linearScaleComponent4.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent4.Name = "scale2";
            linearScaleComponent4.StartPoint = new PointF2D(62.5F, 210F);
            // Value 300 matches bar 4's anchor of 300, so the red bar starts with zero length.
            linearScaleComponent4.Value = 300F;
            // 
            // linearScaleBackgroundLayerComponent1
            // 
            linearScaleBackgroundLayerComponent1.LinearScale = linearScaleComponent1;
            linearScaleBackgroundLayerComponent1.Name = "bg1";
            // The background maps scale1's end to 0.15 and its start to 0.85 of the layer's
            // height. The 210-unit axis therefore covers 0.7 of the layer, which makes the layer
            // about 210 / 0.7 = 300 units tall.
            linearScaleBackgroundLayerComponent1.ScaleEndPos = new PointF2D(0.5F, 0.15F);
            linearScaleBackgroundLayerComponent1.ScaleStartPos = new PointF2D(0.5F, 0.85F);
            linearScaleBackgroundLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Black;Style2:Silver]")));
            linearScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.Style18;
            linearScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // linearScaleLevelComponent1
            // 
            linearScaleLevelComponent1.LinearScale = linearScaleComponent1;
            linearScaleLevelComponent1.Name = "level1";
            linearScaleLevelComponent1.ShapeType = LevelShapeSetType.Style12;
            linearScaleLevelComponent1.ZOrder = 1000;
            // The level uses the same Black/Silver shader as the background and the same ZOrder of
            // 1000.
            linearScaleLevelComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Black;Style2:Silver]")));

            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            labelComponent1.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // With Center horizontal and Far vertical alignment, the text sits at the bottom of
            // its 150 by 40 box, on the side toward the scale below it.
            labelComponent1.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "linearGauge1_Label1";
            // At y -70 the title sits 70 units above the scale's top end at y 0.
            labelComponent1.Position = new PointF2D(64F, -70F);
            labelComponent1.Text = Properties.Resources.test;
            // ZOrder -1001 is one below the effect layer's -1000 and is the lowest value in this
            // gauge; both labels use it.
            labelComponent1.ZOrder = -1001;
            // A 150 by 40 box leaves room for two 10-point lines before word trimming applies.
            labelComponent1.Size = new SizeF(150F, 40F);
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            labelComponent2.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // Near vertical alignment mirrors the title's Far: this text sits at the top of its
            // box, on the side toward the scale above it.
            labelComponent2.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Near, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "linearGauge1_Label2";
            // At y 280 this label sits 280 - 210 = 70 units below the scale's bottom end, the same
            // distance as the title keeps above the top.
            labelComponent2.Position = new PointF2D(64F, 280F);
            labelComponent2.Text = Properties.Resources.Title2;
            labelComponent2.ZOrder = -1001;
            // 
            // linearScaleRangeBarComponent1
            // 
            linearScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Chartreuse")));
            // EndOffset -14 and StartOffset 14 set the bar's two edges 14 units either side of the
            // axis, 28 across. All four bars use this pair, so they form a single column.
            linearScaleRangeBarComponent1.EndOffset = -14F;
            // Bar 1 follows scale1, which is also the scale carrying the level, background, effect
            // layer and markers.
            linearScaleRangeBarComponent1.LinearScale = linearScaleComponent1;
            linearScaleRangeBarComponent1.Name = "linearGauge1_RangeBar1";
            linearScaleRangeBarComponent1.StartOffset = 14F;
            // All four bars share ZOrder -100, so ZOrder alone does not decide which of them is
            // drawn over another.
            linearScaleRangeBarComponent1.ZOrder = -100;
            // 
            // linearScaleRangeBarComponent2
            // 
            linearScaleRangeBarComponent2.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Yellow")));
            linearScaleRangeBarComponent2.EndOffset = -14F;
            // Each bar is bound to its own scale, so each can read a different Value. Bound to one
            // shared scale, all four bars would read the same value.
            linearScaleRangeBarComponent2.LinearScale = linearScaleComponent2;
            linearScaleRangeBarComponent2.Name = "linearGauge1_RangeBar2";
            linearScaleRangeBarComponent2.StartOffset = 14F;
            linearScaleRangeBarComponent2.ZOrder = -100;
            // Anchor 100 is the lower end of the yellow band, at y = 210 - 0.42 × 100 = 168.
            linearScaleRangeBarComponent2.AnchorValue = 100F;
            // 
            // linearScaleRangeBarComponent3
            // 
            linearScaleRangeBarComponent3.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Salmon")));
            linearScaleRangeBarComponent3.EndOffset = -14F;
            linearScaleRangeBarComponent3.LinearScale = linearScaleComponent3;
            linearScaleRangeBarComponent3.Name = "linearGauge1_RangeBar3";
            linearScaleRangeBarComponent3.StartOffset = 14F;
            linearScaleRangeBarComponent3.ZOrder = -100;
            // Anchor 200 is the lower end of the salmon band, at y = 210 - 0.42 × 200 = 126.
            linearScaleRangeBarComponent3.AnchorValue = 200F;
            // 
            // linearScaleRangeBarComponent4
            // 
            linearScaleRangeBarComponent4.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Red")));
            linearScaleRangeBarComponent4.EndOffset = -14F;
            linearScaleRangeBarComponent4.LinearScale = linearScaleComponent4;
            linearScaleRangeBarComponent4.Name = "linearGauge1_RangeBar4";
            linearScaleRangeBarComponent4.StartOffset = 14F;
            linearScaleRangeBarComponent4.ZOrder = -100;
            // Anchor 300 is the lower end of the red band, at y = 210 - 0.42 × 300 = 84.
            linearScaleRangeBarComponent4.AnchorValue = 300F;
            // 
            // linearScaleMarkerComponent1
            // 
            linearScaleMarkerComponent1.LinearScale = linearScaleComponent1;
            linearScaleMarkerComponent1.Name = "linearGauge1_Marker1";
            linearScaleMarkerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Yellow;Style2:Yellow]")));
            // An offset of +25 puts this marker on scale1's positive side, beyond its ticks at 5
            // and 12.
            linearScaleMarkerComponent1.ShapeOffset = 25F;
            linearScaleMarkerComponent1.ShapeScale = new FactorF2D(0.8F, 0.8F);
            linearScaleMarkerComponent1.ShapeType = MarkerPointerShapeType.Style5;
            linearScaleMarkerComponent1.ZOrder = -100;
            // 
            // linearScaleMarkerComponent2
            // 
            linearScaleMarkerComponent2.LinearScale = linearScaleComponent1;
            linearScaleMarkerComponent2.Name = "linearGauge1_Marker2";
            linearScaleMarkerComponent2.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Yellow;Style2:Yellow]")));
            // An offset of -25 puts the second marker on the negative side, beyond scale2's ticks
            // at -20 and -17. Its Style16 shape differs from the first marker's Style5.
            linearScaleMarkerComponent2.ShapeOffset = -25F;
            linearScaleMarkerComponent2.ShapeScale = new FactorF2D(0.8F, 0.8F);
            linearScaleMarkerComponent2.ShapeType = MarkerPointerShapeType.Style16;
            // After this, EndInit runs for the gauge first and then for each of the fifteen
            // components, in the same order as their BeginInit calls.
            linearScaleMarkerComponent2.ZOrder = -100;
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
            ((System.ComponentModel.ISupportInitialize)(linearScaleEffectLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent2)).EndInit();
        }

        /// <summary>
        /// Builds a sideways version of the bar gauge. The four scales, the anchors 100, 200 and
        /// 300, the bars, level, layers and markers use the same upright coordinates as the
        /// vertical gauge, and Orientation Horizontal turns the whole layout. The differences are
        /// BottomToTop tick text, slightly smaller tick and bar offsets, distinct scale names, a
        /// level at ZOrder 2000, and two titles placed side by side on one row.
        /// </summary>
        public void StylizeHorizontalLinearGauge(LinearGauge myHorizontalLinearGauge, Rectangle bounds)
        {
            LinearScaleComponent linearScaleComponent1 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent2 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent3 = new LinearScaleComponent();
            LinearScaleComponent linearScaleComponent4 = new LinearScaleComponent();
            LinearScaleBackgroundLayerComponent linearScaleBackgroundLayerComponent1 = new LinearScaleBackgroundLayerComponent();
            LinearScaleLevelComponent linearScaleLevelComponent1 = new LinearScaleLevelComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent1 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent2 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent3 = new LinearScaleRangeBarComponent();
            LinearScaleRangeBarComponent linearScaleRangeBarComponent4 = new LinearScaleRangeBarComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            LinearScaleEffectLayerComponent linearScaleEffectLayerComponent1 = new LinearScaleEffectLayerComponent();
            LinearScaleMarkerComponent linearScaleMarkerComponent1 = new LinearScaleMarkerComponent();
            LinearScaleMarkerComponent linearScaleMarkerComponent2 = new LinearScaleMarkerComponent();
            ((System.ComponentModel.ISupportInitialize)(myHorizontalLinearGauge)).BeginInit();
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
            ((System.ComponentModel.ISupportInitialize)(linearScaleEffectLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent2)).BeginInit();
            // 
            // myHorizontalLinearGauge
            // 
            myHorizontalLinearGauge.BackgroundLayers.AddRange(new LinearScaleBackgroundLayerComponent[] {
            linearScaleBackgroundLayerComponent1});
            myHorizontalLinearGauge.Bounds = bounds;
            myHorizontalLinearGauge.Levels.AddRange(new LinearScaleLevelComponent[] {
            linearScaleLevelComponent1});
            myHorizontalLinearGauge.Name = "linearGauge1";
            // This is the only Orientation setting in the file. Every point below still uses the
            // vertical layout's numbers, such as (62.5, 210) to (62.5, 0).
            myHorizontalLinearGauge.Orientation = ScaleOrientation.Horizontal;
            myHorizontalLinearGauge.Scales.AddRange(new LinearScaleComponent[] {
            linearScaleComponent1,
            linearScaleComponent2,
            linearScaleComponent3,
            linearScaleComponent4});
            myHorizontalLinearGauge.RangeBars.AddRange(new LinearScaleRangeBarComponent[] {
            linearScaleRangeBarComponent1,
            linearScaleRangeBarComponent2,
            linearScaleRangeBarComponent3,
            linearScaleRangeBarComponent4});
            myHorizontalLinearGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2});
            myHorizontalLinearGauge.EffectLayers.AddRange(new LinearScaleEffectLayerComponent[] {
            linearScaleEffectLayerComponent1});
            myHorizontalLinearGauge.Markers.AddRange(new LinearScaleMarkerComponent[] {
            linearScaleMarkerComponent1,
            linearScaleMarkerComponent2});
            // 
            // linearScaleEffectLayerComponent1
            // 
            linearScaleEffectLayerComponent1.LinearScale = linearScaleComponent1;
            linearScaleEffectLayerComponent1.Name = "effect1";
            linearScaleEffectLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.OpacityShader("Opacity[0.2]")));
            // The effect layer is placed as in the vertical gauge: scale end at 2 and scale start
            // at 0.15 of the layer.
            linearScaleEffectLayerComponent1.ScaleEndPos = new PointF2D(0.5F, 2F);
            linearScaleEffectLayerComponent1.ScaleStartPos = new PointF2D(0.5F, 0.15F);
            linearScaleEffectLayerComponent1.ShapeType = EffectLayerShapeType.Style19;
            linearScaleEffectLayerComponent1.ZOrder = -1000;
            // 
            // linearScaleComponent1
            // 
            linearScaleComponent1.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent1.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent1.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            // The axis is the same 210 units long as in the vertical gauge, so a value v still
            // sits 0.42 × v units from the start, now along the turned axis.
            linearScaleComponent1.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent1.MajorTickCount = 6;
            linearScaleComponent1.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent1.MajorTickmark.ShapeOffset = 5F;
            linearScaleComponent1.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent1.MajorTickmark.TextOffset = 45F;
            // BottomToTop text orientation is set here and on the other three scales. The vertical
            // gauge leaves it unset.
            linearScaleComponent1.MajorTickmark.TextOrientation = LabelOrientation.BottomToTop;
            linearScaleComponent1.MaxValue = 500F;
            linearScaleComponent1.MinorTickCount = 4;
            // Minor ticks sit at 10 rather than the vertical gauge's 12, closer to the majors at
            // 5.
            linearScaleComponent1.MinorTickmark.ShapeOffset = 10F;
            linearScaleComponent1.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent1.Name = "scale1";
            linearScaleComponent1.StartPoint = new PointF2D(62.5F, 210F);
            // Scale1 starts at 0, and scales 2 to 4 again start at their bars' anchors, so only
            // scale1 can show colour at first.
            linearScaleComponent1.Value = 0F;
            // 
            // linearScaleComponent2
            // 
            linearScaleComponent2.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent2.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent2.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            linearScaleComponent2.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent2.MajorTickCount = 6;
            linearScaleComponent2.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent2.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent2.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent2.MajorTickmark.TextOffset = -45F;
            linearScaleComponent2.MajorTickmark.TextOrientation = LabelOrientation.BottomToTop;
            linearScaleComponent2.MaxValue = 500F;
            linearScaleComponent2.MinorTickCount = 4;
            // Minors on the negative side sit at -15 instead of the vertical gauge's -17.
            linearScaleComponent2.MinorTickmark.ShapeOffset = -15F;
            linearScaleComponent2.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent2.Name = "scale2";
            linearScaleComponent2.StartPoint = new PointF2D(62.5F, 210F);
            linearScaleComponent2.Value = 100F;
            // 
            // linearScaleComponent3
            // 
            linearScaleComponent3.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent3.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent3.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            linearScaleComponent3.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent3.MajorTickCount = 6;
            linearScaleComponent3.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent3.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent3.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent3.MajorTickmark.TextOffset = -45F;
            linearScaleComponent3.MajorTickmark.TextOrientation = LabelOrientation.BottomToTop;
            linearScaleComponent3.MaxValue = 500F;
            linearScaleComponent3.MinorTickCount = 4;
            linearScaleComponent3.MinorTickmark.ShapeOffset = -15F;
            linearScaleComponent3.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            // The names here run from scale1 to scale4, one per scale.
            linearScaleComponent3.Name = "scale3";
            linearScaleComponent3.StartPoint = new PointF2D(62.5F, 210F);
            linearScaleComponent3.Value = 200F;
            // 
            // linearScaleComponent4
            // 
            linearScaleComponent4.AppearanceTickmarkText.Font = new System.Drawing.Font("Vibrocentric", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            linearScaleComponent4.AppearanceTickmarkText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Gainsboro")));
            linearScaleComponent4.AppearanceTickmarkText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            linearScaleComponent4.EndPoint = new PointF2D(62.5F, 0F);
            linearScaleComponent4.MajorTickCount = 6;
            linearScaleComponent4.MajorTickmark.FormatString = "{0:F0}";
            linearScaleComponent4.MajorTickmark.ShapeOffset = -20F;
            linearScaleComponent4.MajorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style24;
            linearScaleComponent4.MajorTickmark.TextOffset = -45F;
            linearScaleComponent4.MajorTickmark.TextOrientation = LabelOrientation.BottomToTop;
            linearScaleComponent4.MaxValue = 500F;
            linearScaleComponent4.MinorTickCount = 4;
            linearScaleComponent4.MinorTickmark.ShapeOffset = -15F;
            linearScaleComponent4.MinorTickmark.ShapeType = DevExpress.XtraGauges.Core.Model.TickmarkShapeType.Style23;
            linearScaleComponent4.Name = "scale4";
            linearScaleComponent4.StartPoint = new PointF2D(62.5F, 210F);
            linearScaleComponent4.Value = 300F;
            // 
            // linearScaleBackgroundLayerComponent1
            // 
            linearScaleBackgroundLayerComponent1.LinearScale = linearScaleComponent1;
            linearScaleBackgroundLayerComponent1.Name = "bg1";
            // The background mapping matches the vertical gauge's: scale end at 0.15 and scale
            // start at 0.85 of the layer, so the layer is again about 300 units long.
            linearScaleBackgroundLayerComponent1.ScaleEndPos = new PointF2D(0.5F, 0.15F);
            linearScaleBackgroundLayerComponent1.ScaleStartPos = new PointF2D(0.5F, 0.85F);
            linearScaleBackgroundLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Black;Style2:Silver]")));
            linearScaleBackgroundLayerComponent1.ShapeType = BackgroundLayerShapeType.Style18;
            linearScaleBackgroundLayerComponent1.ZOrder = 1000;
            // 
            // linearScaleLevelComponent1
            // 
            linearScaleLevelComponent1.LinearScale = linearScaleComponent1;
            linearScaleLevelComponent1.Name = "level1";
            linearScaleLevelComponent1.ShapeType = LevelShapeSetType.Style12;
            // ZOrder 2000 is above the background's 1000 and is the largest value in this method.
            // The vertical gauge puts its level at 1000.
            linearScaleLevelComponent1.ZOrder = 2000;
            linearScaleLevelComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:;Style2:]")));

            // 
            // linearScaleRangeBarComponent1
            // 
            linearScaleRangeBarComponent1.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Chartreuse")));
            // Edges at ±12 make these bars 24 across, narrower than the vertical gauge's 28.
            linearScaleRangeBarComponent1.EndOffset = -12F;
            linearScaleRangeBarComponent1.LinearScale = linearScaleComponent1;
            linearScaleRangeBarComponent1.Name = "linearGauge1_RangeBar1";
            linearScaleRangeBarComponent1.StartOffset = 12F;
            linearScaleRangeBarComponent1.ZOrder = -100;
            // 
            // linearScaleRangeBarComponent2
            // 
            linearScaleRangeBarComponent2.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Yellow")));
            linearScaleRangeBarComponent2.EndOffset = -12F;
            linearScaleRangeBarComponent2.LinearScale = linearScaleComponent2;
            linearScaleRangeBarComponent2.Name = "linearGauge1_RangeBar2";
            linearScaleRangeBarComponent2.StartOffset = 12F;
            linearScaleRangeBarComponent2.ZOrder = -100;
            // The anchors 100, 200 and 300 carry over from the vertical gauge and match the
            // initial values of scales 2 to 4, so those bars start empty here too.
            linearScaleRangeBarComponent2.AnchorValue = 100F;
            // 
            // linearScaleRangeBarComponent3
            // 
            linearScaleRangeBarComponent3.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Salmon")));
            linearScaleRangeBarComponent3.EndOffset = -12F;
            linearScaleRangeBarComponent3.LinearScale = linearScaleComponent3;
            linearScaleRangeBarComponent3.Name = "linearGauge1_RangeBar3";
            linearScaleRangeBarComponent3.StartOffset = 12F;
            linearScaleRangeBarComponent3.ZOrder = -100;
            linearScaleRangeBarComponent3.AnchorValue = 200F;
            // 
            // linearScaleRangeBarComponent4
            // 
            linearScaleRangeBarComponent4.AppearanceRangeBar.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Red")));
            linearScaleRangeBarComponent4.EndOffset = -12F;
            linearScaleRangeBarComponent4.LinearScale = linearScaleComponent4;
            linearScaleRangeBarComponent4.Name = "linearGauge1_RangeBar4";
            linearScaleRangeBarComponent4.StartOffset = 12F;
            linearScaleRangeBarComponent4.ZOrder = -100;
            linearScaleRangeBarComponent4.AnchorValue = 300F;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            labelComponent1.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // This title uses Near horizontal and Far vertical alignment. labelComponent2 uses
            // Far, Far at x 220, so the two titles share the row y -28, each aligned toward its
            // own end.
            labelComponent1.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "linearGauge1_Label1";
            labelComponent1.Position = new PointF2D(65F, -28F);
            labelComponent1.Text = Properties.Resources.test;
            labelComponent1.ZOrder = -1001;
            // A 150 by 20 box holds one 10-point line, where the vertical gauge gives its title
            // 150 by 40.
            labelComponent1.Size = new SizeF(150F, 20F);
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            labelComponent2.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            labelComponent2.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "linearGauge1_Label2";
            // At x 220 the second title sits 220 - 65 = 155 units from the first, on the same row.
            labelComponent2.Position = new PointF2D(220F, -28F);
            labelComponent2.Text = Properties.Resources.Title2;
            labelComponent2.ZOrder = -1001;
            // 
            // linearScaleMarkerComponent1
            // 
            linearScaleMarkerComponent1.LinearScale = linearScaleComponent1;
            linearScaleMarkerComponent1.Name = "linearGauge1_Marker1";
            linearScaleMarkerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Yellow;Style2:Yellow]")));
            // The markers match the vertical gauge: both on scale1, Style5 at +25 and Style16 at
            // -25, scaled to 0.8.
            linearScaleMarkerComponent1.ShapeOffset = 25F;
            linearScaleMarkerComponent1.ShapeScale = new FactorF2D(0.8F, 0.8F);
            linearScaleMarkerComponent1.ShapeType = MarkerPointerShapeType.Style5;
            linearScaleMarkerComponent1.ZOrder = -100;
            // 
            // linearScaleMarkerComponent2
            // 
            linearScaleMarkerComponent2.LinearScale = linearScaleComponent1;
            linearScaleMarkerComponent2.Name = "linearGauge1_Marker2";
            linearScaleMarkerComponent2.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.StyleShader("Colors[Style1:Yellow;Style2:Yellow]")));
            linearScaleMarkerComponent2.ShapeOffset = -25F;
            linearScaleMarkerComponent2.ShapeScale = new FactorF2D(0.8F, 0.8F);
            linearScaleMarkerComponent2.ShapeType = MarkerPointerShapeType.Style16;
            // The sixteen EndInit calls that follow match the sixteen BeginInit calls at the top,
            // starting with the gauge.
            linearScaleMarkerComponent2.ZOrder = -100;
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
            ((System.ComponentModel.ISupportInitialize)(linearScaleEffectLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(linearScaleMarkerComponent2)).EndInit();
        }

        /// <summary>
        /// Sets up a five-character, fourteen-segment text display with colours for lit and unlit
        /// segments, a background plate, a 20-percent glass effect and two visible titles. Ten more
        /// labels use a transparent brush, so the gauge carries their text without showing it: a
        /// digit count, a minimum, a precision, three range limits and four hex colour strings.
        /// Unlike the other methods, the gauge's own BeginInit comes after those of its parts, and
        /// its EndInit comes last.
        /// </summary>
        public void StylizeDigitalGauge(DigitalGauge myDigitalGauge, Rectangle bounds)
        {
            DigitalBackgroundLayerComponent digitalBackgroundLayerComponent1 = new DigitalBackgroundLayerComponent();
            LabelComponent labelComponent1 = new LabelComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            DigitalEffectLayerComponent digitalEffectLayerComponent1 = new DigitalEffectLayerComponent();
            // Labels 13, 14 and 15 hold the digit count, minimum and precision. Labels 3 to 9 hold
            // the three range limits and the four colours.
            LabelComponent labelComponent13 = new LabelComponent();
            LabelComponent labelComponent14 = new LabelComponent();
            LabelComponent labelComponent15 = new LabelComponent();
            LabelComponent labelComponent3 = new LabelComponent();
            LabelComponent labelComponent4 = new LabelComponent();
            LabelComponent labelComponent5 = new LabelComponent();
            LabelComponent labelComponent6 = new LabelComponent();
            LabelComponent labelComponent7 = new LabelComponent();
            LabelComponent labelComponent8 = new LabelComponent();
            LabelComponent labelComponent9 = new LabelComponent();
            ((System.ComponentModel.ISupportInitialize)(digitalBackgroundLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(digitalEffectLayerComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(myDigitalGauge)).BeginInit();
            // 
            // myDigitalGauge
            // 
            myDigitalGauge.AppearanceOff.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:#202020")));
            myDigitalGauge.AppearanceOn.ContentBrush = ((BrushObject)(new SolidBrushObject("Color:Chartreuse")));
            myDigitalGauge.BackgroundLayers.AddRange(new DigitalBackgroundLayerComponent[] {
            digitalBackgroundLayerComponent1});
            myDigitalGauge.Bounds = bounds;
            // DigitCount 5 sizes the display for five character cells.
            myDigitalGauge.DigitCount = 5;
            // Fourteen-segment cells can form letters as well as digits, which a seven-segment
            // layout cannot.
            myDigitalGauge.DisplayMode = DigitalGaugeDisplayMode.FourteenSegment;
            myDigitalGauge.EffectLayers.AddRange(new DigitalEffectLayerComponent[] {
            digitalEffectLayerComponent1});
            // The collection order differs from the numeric suffixes: labels 1 to 9 come first,
            // then 14, 15 and 13. A label's index in Labels is therefore not its suffix minus one.
            myDigitalGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent1,
            labelComponent2,
            labelComponent3,
            labelComponent4,
            labelComponent5,
            labelComponent6,
            labelComponent7,
            labelComponent8,
            labelComponent9,
            labelComponent14,
            labelComponent15,
            labelComponent13});
            myDigitalGauge.Name = "digitalGauge1";
            // 
            // digitalBackgroundLayerComponent1
            // 
            digitalBackgroundLayerComponent1.BottomRight = new PointF2D(297.65F, 106.075F);
            digitalBackgroundLayerComponent1.Name = "Gauge0_BackgroundLayer1";
            digitalBackgroundLayerComponent1.ShapeType = DigitalBackgroundShapeSetType.Style10;
            digitalBackgroundLayerComponent1.TopLeft = new PointF2D(20F, 0F);
            digitalBackgroundLayerComponent1.ZOrder = 1000;

            // 
            // digitalEffectLayerComponent1
            // 
            digitalEffectLayerComponent1.BottomRight = new PointF2D(280F, 52F);
            digitalEffectLayerComponent1.Name = "digitalGauge1_EffectLayer1";
            // Opacity 0.2 gives the same strength as the linear gauges' effect layers.
            digitalEffectLayerComponent1.Shader = ((DevExpress.XtraGauges.Core.Drawing.BaseColorShader)(new DevExpress.XtraGauges.Core.Drawing.OpacityShader("Opacity[0.2]")));
            digitalEffectLayerComponent1.ZOrder = -1000;
            // 
            // labelComponent1
            // 
            labelComponent1.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            labelComponent1.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            // Near horizontal and Far vertical alignment in a 150 by 20 box, the same layout the
            // horizontal linear gauge gives its first title.
            labelComponent1.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent1.Name = "digitalGauge1_Label1";
            // At y -15 the title sits above the plate, whose top edge is at y 0.
            labelComponent1.Position = new PointF2D(65F, -15F);
            labelComponent1.Size = new System.Drawing.SizeF(150F, 20F);
            labelComponent1.Text = Properties.Resources.test;
            labelComponent1.ZOrder = -1001;
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            labelComponent2.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            labelComponent2.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Far, System.Drawing.StringTrimming.Word, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "digitalGauge1_Label2";
            // At (220, -15) with Far, Far alignment, the second title is right-aligned on the same
            // row as the first.
            labelComponent2.Position = new PointF2D(220F, -15F);
            labelComponent2.Text = Properties.Resources.Title2;
            labelComponent2.ZOrder = -1001;

            // 
            // labelComponent13
            // 
            labelComponent13.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent13.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            // Only Alignment is changed on the existing Format object. These hidden labels keep
            // the component's other format defaults instead of the centered, word-trimmed, NoClip
            // format the visible titles get.
            labelComponent13.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            // The name suffix, "digits", is what distinguishes this value. All ten hidden labels
            // share position (65, -10), so their positions do not tell them apart.
            labelComponent13.Name = "digitalGauge1_digits";
            labelComponent13.Position = new PointF2D(65F, -10F);
            // The value is the text "3", set independently of the DigitCount of 5 on the gauge
            // above.
            labelComponent13.Text = "3";
            // Every hidden label uses ZOrder -1001, the same as the two visible titles.
            labelComponent13.ZOrder = -1001;
            // 
            // labelComponent14
            // 
            labelComponent14.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent14.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent14.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent14.Name = "digitalGauge1_min";
            labelComponent14.Position = new PointF2D(65F, -10F);
            // The minimum is "0". The LED gauge stores the same text in a hidden label whose name
            // also ends in _min.
            labelComponent14.Text = "0";
            labelComponent14.ZOrder = -1001;
            // 
            // labelComponent15
            // 
            labelComponent15.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent15.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent15.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent15.Name = "digitalGauge1_precision";
            labelComponent15.Position = new PointF2D(65F, -10F);
            // The precision is "2", held as text like the other hidden values.
            labelComponent15.Text = "2";
            labelComponent15.ZOrder = -1001;
            // 
            // labelComponent3
            // 
            labelComponent3.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent3.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent3.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent3.Name = "digitalGauge1_range1";
            labelComponent3.Position = new PointF2D(65F, -10F);
            // The values 100, 200 and 300 in range1 to range3 are the same three numbers the
            // linear gauges use as range bar anchors.
            labelComponent3.Text = "100";
            labelComponent3.ZOrder = -1001;
            // 
            // labelComponent4
            // 
            labelComponent4.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent4.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent4.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent4.Name = "digitalGauge1_range2";
            labelComponent4.Position = new PointF2D(65F, -10F);
            labelComponent4.Text = "200";
            labelComponent4.ZOrder = -1001;
            // 
            // labelComponent5
            // 
            labelComponent5.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent5.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent5.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent5.Name = "digitalGauge1_range3";
            labelComponent5.Position = new PointF2D(65F, -10F);
            labelComponent5.Text = "300";
            labelComponent5.ZOrder = -1001;
            // 
            // labelComponent6
            // 
            labelComponent6.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent6.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent6.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent6.Name = "digitalGauge1_color1";
            labelComponent6.Position = new PointF2D(65F, -10F);
            // There are four colour strings for three range limits, because three limits divide a
            // value span into four bands. The linear gauges likewise use four bars around three
            // anchors.
            labelComponent6.Text = "#00FF00";
            labelComponent6.ZOrder = -1001;
            // 
            // labelComponent7
            // 
            labelComponent7.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent7.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent7.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent7.Name = "digitalGauge1_color2";
            labelComponent7.Position = new PointF2D(65F, -10F);
            labelComponent7.Text = "#FFFF00";
            labelComponent7.ZOrder = -1001;
            // 
            // labelComponent8
            // 
            labelComponent8.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent8.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent8.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent8.Name = "digitalGauge1_color3";
            labelComponent8.Position = new PointF2D(65F, -10F);
            labelComponent8.Text = "#FFAF00";
            labelComponent8.ZOrder = -1001;
            // 
            // labelComponent9
            // 
            labelComponent9.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent9.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 12F);
            labelComponent9.AppearanceText.Format.Alignment = System.Drawing.StringAlignment.Near;
            labelComponent9.Name = "digitalGauge1_color4";
            labelComponent9.Position = new PointF2D(65F, -10F);
            labelComponent9.Text = "#FF0000";
            // After this label, EndInit runs for each part and finally for the gauge, in the same
            // order as the BeginInit calls at the top.
            labelComponent9.ZOrder = -1001;
            ((System.ComponentModel.ISupportInitialize)(digitalBackgroundLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(digitalEffectLayerComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(myDigitalGauge)).EndInit();
        }

        /// <summary>
        /// Sets up a lamp gauge: one state indicator with four ElectricLight states, showing the
        /// first one at start. A large visible 30-point title sits to the right of the lamp, and
        /// two transparent labels carry the second resource string and a _min value of "0".
        /// </summary>
        public void StylizeLedGauge(StateIndicatorGauge myLedGauge, Rectangle bounds)
        {
            // The four states are created here and attached through States.AddRange. Their
            // position in that list is what StateIndex selects.
            IndicatorState iIndicatorState1 = new IndicatorState();
            IndicatorState iIndicatorState2 = new IndicatorState();
            IndicatorState iIndicatorState3 = new IndicatorState();
            IndicatorState iIndicatorState4 = new IndicatorState();
            StateIndicatorComponent stateIndicatorComponent1 = new StateIndicatorComponent();
            LabelComponent labelComponent2 = new LabelComponent();
            LabelComponent labelComponent24 = new LabelComponent();
            LabelComponent labelComponent12 = new LabelComponent();
            ((System.ComponentModel.ISupportInitialize)(stateIndicatorComponent1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(myLedGauge)).BeginInit();
            // 
            // myLedGauge
            // 
            myLedGauge.Bounds = bounds;
            myLedGauge.Indicators.AddRange(new StateIndicatorComponent[] {
            stateIndicatorComponent1});
            myLedGauge.Name = "stateIndicatorGauge1";
            // Labels are added in the order 2, 24, 12, so the suffixes do not follow the
            // collection order.
            myLedGauge.Labels.AddRange(new LabelComponent[] {
            labelComponent2,
            labelComponent24,
            labelComponent12});
            // 
            // stateIndicatorComponent1
            // 
            stateIndicatorComponent1.Center = new PointF2D(124F, 124F);
            stateIndicatorComponent1.Name = "stateIndicatorComponent1";
            // StateIndex 0 selects iIndicatorState1 and its ElectricLight1 shape. Index 3 would
            // select iIndicatorState4 and ElectricLight4.
            stateIndicatorComponent1.StateIndex = 0;
            stateIndicatorComponent1.States.AddRange(new IIndicatorState[] {
              iIndicatorState1,
            iIndicatorState2,
            iIndicatorState3,
            iIndicatorState4});
            // 
            // indicatorState1
            // 
            iIndicatorState1.Name = "0";
            iIndicatorState1.ShapeType = StateIndicatorShapeType.ElectricLight1;
            // 
            // indicatorState2
            // 
            iIndicatorState2.Name = Convert.ToString(0.5);
            iIndicatorState2.ShapeType = StateIndicatorShapeType.ElectricLight2;
            // 
            // indicatorState3
            // 
            iIndicatorState3.Name = "1";
            iIndicatorState3.ShapeType = StateIndicatorShapeType.ElectricLight3;
            // 
            // indicatorState4
            // 
            iIndicatorState4.Name = "0";
            // ElectricLight4 is the last of the four shapes, reached at StateIndex 3.
            iIndicatorState4.ShapeType = StateIndicatorShapeType.ElectricLight4;
            // 
            // labelComponent2
            // 
            labelComponent2.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Black")));
            // The text is 30 points, three times the 10 points used for titles in the other
            // gauges.
            labelComponent2.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 30F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // Near horizontal and Center vertical alignment with StringTrimming.None: the title
            // starts at the left of its box, is centered vertically, and is never shortened with
            // trimming.
            labelComponent2.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Center, System.Drawing.StringTrimming.None, System.Drawing.StringFormatFlags.NoClip);
            labelComponent2.Name = "stateIndicatorGauge1_Label1";
            labelComponent2.Position = new PointF2D(500F, 117F);
            // The box is 500 by 50. The hidden second label uses the same position and size, so
            // both occupy the same rectangle.
            labelComponent2.Size = new System.Drawing.SizeF(500F, 50F);
            labelComponent2.Text = Properties.Resources.test;
            labelComponent2.ZOrder = -1001;
            // 
            // labelComponent24
            // 
            labelComponent24.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent24.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 30F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            // This label trims at character boundaries and aligns Near, Near, where the visible
            // title uses no trimming and Center vertical alignment.
            labelComponent24.AppearanceText.Format = new DevExpress.XtraGauges.Core.Drawing.StringFormatObject(System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near, System.Drawing.StringTrimming.Character, System.Drawing.StringFormatFlags.NoClip);
            labelComponent24.Name = "stateIndicatorGauge1_Label2";
            labelComponent24.Position = new PointF2D(500F, 117F);
            labelComponent24.Size = new System.Drawing.SizeF(500F, 50F);
            labelComponent24.Text = Properties.Resources.Title2;
            labelComponent24.ZOrder = -1001;
            // 
            // labelComponent12
            // 
            labelComponent12.AppearanceText.TextBrush = ((BrushObject)(new SolidBrushObject("Color:Transparent")));
            labelComponent12.AppearanceText.Font = new System.Drawing.Font("Vibrocentric", 30F);
            labelComponent12.Name = "stateIndicatorGauge1_min";
            // Position (0, 0) and a 0 by 0 size give this label no layout area. Its value is
            // carried only by its Name and Text.
            labelComponent12.Position = new PointF2D(0F, 0F);
            labelComponent12.Size = new System.Drawing.SizeF(0F, 0F);
            labelComponent12.Text = "0";
            // After this, EndInit runs for the indicator and the three labels, then finally for
            // the gauge.
            labelComponent12.ZOrder = -1001;
            ((System.ComponentModel.ISupportInitialize)(stateIndicatorComponent1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(labelComponent12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(myLedGauge)).EndInit();
        }
    }

}
