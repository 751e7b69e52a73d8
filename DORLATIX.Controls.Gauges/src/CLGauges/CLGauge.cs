/*
 * Defines an abstract base for gauges drawn on a panel. It holds a displayed quantity clamped to a
 * display range, tracks the smallest and largest values seen while logging, and keeps a background
 * and a foreground off-screen bitmap that subclasses render into. OnPaint sets the rendering
 * quality and rebuilds both bitmaps when the size changes. On a rebuild it calls OnGraphicsReset,
 * and so RenderBackground, before blitting the back buffer; subclasses draw their foreground
 * through PaintForeground. While the gauge is the panel's selected gauge, hit tests and mouse
 * events are forwarded to its ring editors, which turn a drag around a circle into a stepped
 * number. Changes ask the panel for a repaint through Invalidate instead of painting directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using System.ComponentModel;
using DORLATIX.Controls.Gauges.Properties;
using DORLATIX.Utils;

namespace DORLATIX.Controls.Gauges.CLGauges {
	using Graphics = System.Drawing.Graphics;

	/// <summary>
	/// Subclasses supply GaugeType, RenderBackground and Clone. Assign copies the shared state that
	/// a Clone implementation can reuse.
	/// </summary>
	public abstract class CLGauge : ICloneable, IDisposable {
		private DisplayRange _Range;
		private SizeF _Size;
		private DimensionedQuantity _Value;

		public abstract GaugeAddType GaugeType { get; }

		protected abstract void RenderBackground();

		public abstract object Clone();

		public event RangeClickedHandler RangeClicked;
		/// <summary>
		/// Updated only by the Value setter, and only while PinMinMax is on and
		/// ChannelManager.Logging is true.
		/// </summary>
		public DimensionedQuantity MinValueSeen { get; protected set; }
		public DimensionedQuantity MaxValueSeen { get; protected set; }
		/// <summary>
		/// Resetting both to Empty makes IsSet false, so the next value stored by the Value setter
		/// becomes both the new minimum and the new maximum.
		/// </summary>
		public void ClearMinMax() {
			this.MinValueSeen = DimensionedQuantity.Empty;
			this.MaxValueSeen = DimensionedQuantity.Empty;

			this.Invalidate();
		}
		public bool Readonly { get; set; }
		public bool TemplateIgnore { get; set; }
		/// <summary>
		/// Performs a hit test and returns an indicator as to how the gauge was hit
		/// </summary>
		public virtual GaugeHitType HitTest(PointF point) {
			// Internal wins over Gauge. An editor ring can reach past Rect when width and height
			// differ, because its radius comes from the larger side, so an internal hit may occur
			// outside the gauge's bounds.
			GaugeHitType hit = GaugeHitType.NoHit;
			if (this.Rect.Contains(point)) {
				hit = GaugeHitType.Gauge;
			}

			if (this.Panel.SelectedGauge == this) {
				//Check to see if we were hit internally
				foreach (GaugeRingEditor editor in this.RingEditors) {
					// Editors lay themselves out in gauge-local coordinates starting at 0,0, so
					// the panel point is shifted by Location first.
					if (editor.HitTest(new PointF(point.X - this.Location.X, point.Y - this.Location.Y) )) {
						hit = GaugeHitType.Internal;
						break;
					}
				}
			}

			return hit;
		}

		public bool FillPanel { get; set; }

		public bool SetPointIndicatorEnabled { get; set; }

		public DimensionedQuantity SetPointIndicatorValue { get; set; }

		public Font TicFont { get; set; }

		/// <summary>
		/// Editors receive the event args unchanged, with no Location shift, unlike the point
		/// passed in HitTest.
		/// </summary>
		public virtual void OnMouseDown(object sender, MouseEventArgs e) {
			if (this.Panel.SelectedGauge == this) {
				foreach (GaugeRingEditor editor in this.RingEditors) {
					editor.OnMouseDown(sender, e);
				}
			}
		}
		public virtual void OnMouseMoved(object sender, MouseEventArgs e) {
			if (this.Panel.SelectedGauge == this) {
				foreach (GaugeRingEditor editor in this.RingEditors) {
					editor.OnMouseMoved(sender, e);
				}
			}
		}
		public virtual void OnMouseUp(object sender, MouseEventArgs e) {
			if (this.Panel.SelectedGauge == this) {
				foreach (GaugeRingEditor editor in this.RingEditors) {
					editor.OnMouseUp(sender, e);
				}
			}
		}

		public virtual AutoDivisionsInfo DivisionInfo {
			get {
				// Returns the type's default value; subclasses override this to report their
				// divisions.
				return default(AutoDivisionsInfo);
			}
		}

		protected virtual RectangleF CalculateEditorRect() {
			// Gauge-local rectangle that the ring editors centre on and size against; a subclass
			// can override it to move or shrink the rings.
			return new RectangleF(0, 0, this.Width, this.Height);
		}

		public void DrawEditors(Graphics g) {
			foreach (GaugeRingEditor editor in this.RingEditors) {
				editor.Draw(g);
			}
		}

		public Color PrimaryColor { get; set; }
		public Color SecondaryColor { get; set; }
		public Color TertiaryColor { get; set; }

		protected Bitmap BackBuffer { get; private set; }
		protected Graphics BackgroundGraphics { get; private set; }


		/// <summary>
		/// Returns null when there is no range, no channel, an unknown channel or no UnitId;
		/// otherwise it returns the unit currently selected for the channel's generic unit type.
		/// </summary>
		public Unit GetSelectedUnit() {
			Unit unit = null;
			if (Range != null && Range.Channel != null) {
				ChannelInfo info;
				if (ChannelManager.TryGetChannelInfo(Range.Channel, out info)) {
					if (info.UnitId != null) {
						unit = UnitsManager.GetSelectedUnit((UnitType)info.UnitId.GenericType);
					}
				}
			}
			return unit;
		}

		public void Invalidate() {
			// Does not repaint; the panel decides when this gauge is painted again.
			this.Panel.RequestInvalidate(this);
		}

		protected Bitmap ForeBuffer { get; private set; }
		protected Graphics ForegroundGraphics { get; private set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DisplayRange Range {
			get {
				return _Range;
			}
			// Marks the background dirty and re-renders it at once on every assignment, including
			// null or the same range.
			set {
				_Range = value;
				this.BackgroundDirty = true;
				this.RenderBackground();
			}
		}

		public RectangleF Rect {
			get {
				return new RectangleF(this.Location, this.Size);
			}
			// Goes through Location and Size so their rounding and clamping still apply.
			set {
				Location = value.Location;
				Size = value.Size;
			}
		}
		/// <summary>
		/// Gets/sets the location of this gauge where it is on the surface of the panel.
		/// </summary>
		public PointF Location {
			get {
				return _Location;
			}
			set {
				// Snaps to whole pixels, e.g. (10.6, 3.2) becomes (11, 3); the dirty flag is
				// raised only when the rounded point actually changes.
				value = Point.Round(value);
				if (_Location != value) {
					_Location = value;
					_LocationDirty = true;
				}
			}
		}

		/// <summary>
		/// Starts true and is cleared only in OnPaint.
		/// </summary>
		private bool _LocationDirty = true;
		private PointF _Location = Point.Empty;

		public SizeF Size {
			get {
				return _Size;
			}
			set {
				// Rounds each side to whole pixels, then clamps it to 20..2000, e.g. (12.4, 2500)
				// becomes (20, 2000). Nothing is invalidated here; the buffers are resized on the
				// next OnPaint.
				var width = (float)Math.Round(value.Width);
				var height = (float)Math.Round(value.Height);

				width = Math.Min(2000f, Math.Max(20f, width));
				height = Math.Min(2000f, Math.Max(20f, height));

				_Size = new SizeF(width, height);
			}
		}

		public float Width {
			get {
				return Size.Width;
			}
			set {
				// Routed through Size so the same rounding and clamping apply to a single side.
				this.Size = new SizeF(value, this.Size.Height);
			}
		}


		public float Height {
			get {
				return Size.Height;
			}
			set {
				this.Size = new SizeF(this.Size.Width, value);
			}
		}

		public CLGaugePanel Panel { get; private set; }
		public bool PinMinMax { get; set; } = true;

		public virtual Size MinSize { get; protected set; } = new Size(10, 10);

		public List<GaugeRingEditor> RingEditors { get; private set; } = new List<GaugeRingEditor>();

		/// <summary>
		/// The panel is fixed for the gauge's lifetime; the tick font is built from the panel's
		/// font family at 8 points.
		/// </summary>
		public CLGauge( CLGaugePanel panel ) {
			this.Panel = panel;
			this.TicFont = new Font(panel.GaugeFontFamily, 8f);
		}

		protected void ClearBackground() {
			//Clear the all interior parts of the surface
			CompositingMode oldMode = this.BackgroundGraphics.CompositingMode;
			// SourceCopy makes the transparent fill replace pixels; with blending, drawing
			// transparent would leave the old image untouched. It needs BackgroundGraphics, which
			// exists only after OnPaint has created the buffers.
			this.BackgroundGraphics.CompositingMode = CompositingMode.SourceCopy;
			BackgroundGraphics.FillRectangle(Brushes.Transparent, 0, 0, this.Width, Height);
			this.BackgroundGraphics.CompositingMode = oldMode;
		}
		protected void ClearForeground() {
			// Drops any clip a subclass left behind so the whole buffer is cleared.
			ForegroundGraphics.ResetClip();
			CompositingMode oldMode = ForegroundGraphics.CompositingMode;
			ForegroundGraphics.CompositingMode = CompositingMode.SourceCopy;
			ForegroundGraphics.FillRectangle(Brushes.Transparent, 0, 0, Width, Height);
			ForegroundGraphics.CompositingMode = oldMode;
		}

		protected string MakeTicString(DimensionedQuantity value) {
			// Precision -1 leaves plain "F"; otherwise the digit count is appended, e.g. Precision
			// 2 gives "F2", so 3.14159 is shown as "3.14".
			string formatString = "F";
			if (this.Range != null && this.Range.Precision != -1) {
				formatString = string.Format("F{0}", this.Range.Precision);
			}

			return value.AsSelectedUnit.ToString(formatString);
		}

		/// <summary>
		/// Reports whether tick spacing rounded to Precision digits is off by 10% or more. For Min
		/// 0, Max 10 and 4 ticks the spacing is 3.333; at precision 0 it rounds to 3, an error of
		/// 0.333/3.333 = 0.1, so the ticks count as misaligned. At precision 1 it rounds to 3.3, an
		/// error of 0.01, so they do not.
		/// </summary>
		protected bool AreTickMarksMisaligned() {
			bool misaligned = false;

			var precision = this.Range.Precision;
			if (precision != -1) {
				var ticMarks = CalcTicMarks();
				for (int i = 1; i < ticMarks.Length; ++i) {
					var distance = Math.Abs((ticMarks[i - 1] - ticMarks[i]).AsSelectedUnit);
					var distanceRounded = Math.Round(distance, precision);
					if (Math.Abs(distance - distanceRounded) / distance >= 0.1) {
						misaligned = true;
						break;
					}
				}
			}

			return misaligned;
		}

		/// <summary>
		/// Spreads the ticks evenly from Min to Max, all expressed in Min's selected unit. For
		/// example, 0..100 with 5 ticks gives 0, 25, 50, 75 and 100. A non-finite span falls back
		/// to 100, and equal values are added once, so Min == Max yields a single tick.
		/// </summary>
		public static DimensionedQuantity[] BasicCalcTickMarks(DisplayRange displayRange) {
			var span = displayRange.Max.AsSelectedUnit - displayRange.Min.AsSelectedUnit;
			if (double.IsNaN(span) || double.IsInfinity(span)) {
				span = 100.0;
			}

			List<DimensionedQuantity> ticMarks = new List<DimensionedQuantity>(displayRange.Ticks);
			for (int i = 0; i < displayRange.Ticks; ++i) {
				double ticMark = displayRange.Min.AsSelectedUnit + span / (displayRange.Ticks - 1) * i;
				var ticMarkDQ = new DimensionedQuantity(ticMark, displayRange.Min.SelectedUnit);
				if (!ticMarks.Contains(ticMarkDQ)) {
					ticMarks.Add(ticMarkDQ);
				}
			}
			return ticMarks.ToArray();
		}
		protected DimensionedQuantity[] CalcTicMarks() {
			return BasicCalcTickMarks(this.Range);
		}

		/// <summary>
		/// Set to true by the Range setter and by OnGraphicsReset just before RenderBackground
		/// runs; this class never clears it.
		/// </summary>
		protected bool BackgroundDirty { get; set; } = false;

		/// <summary>
		/// Rectangles of one pixel or less are skipped. The texture is drawn unscaled into an
		/// off-screen bitmap clipped to the ellipse, so only the inside is textured and it is never
		/// stretched. The bitmap is then placed at the rounded location, followed by a dark border,
		/// a highlight, and a shadow 3 pixels lower.
		/// </summary>
		protected void DrawRubberBackgroundEllipse( Graphics g, RectangleF outerRect) {
			if (
				outerRect.Width > 1 &&
				outerRect.Height > 1
			) {
				using (Bitmap rubber = Resources.Rubber_500x500) {
					var fillRect = Rectangle.Round(outerRect);
					using (var rubberBmp = new Bitmap(fillRect.Width, fillRect.Height)) {
						using (var rubberG = Graphics.FromImage(rubberBmp)) {
							GraphicsPath mask = new GraphicsPath();
							mask.AddEllipse(
								new RectangleF(
									0,
									0,
									outerRect.Width,
									outerRect.Height
								)
							);
							rubberG.SetClip(mask);
							rubberG.DrawImageUnscaled(rubber, 0, 0);
							rubberG.CompositingMode = CompositingMode.SourceCopy;

							g.DrawImageUnscaled(rubberBmp, Point.Round(outerRect.Location));

							// Moves the border one pixel in on every side so it sits over the edge
							// of the textured ellipse.
							outerRect.Inflate(-1, -1);
							g.DrawEllipse(
								Cache.GetPen(
									Color.FromArgb(-14540254),
									5f,
									DashStyle.Solid
								),
								outerRect
							);

							Shadow.DrawBevelHighlightEllipse(
								g,
								outerRect,
								0.05f,
								3,
								Color.FromArgb(-264356290)
							);
							// RectangleF is a struct, so this copy can be shifted down for the
							// shadow without moving outerRect.
							RectangleF rect2 = outerRect;
							rect2.Y += 3;

							Shadow.DrawBevelShadowEllipse(
								g,
								rect2,
								0.05f,
								3,
								Color.FromArgb(-215866846)
							);
						}
					}
				}
			}
		}
		/// <summary>
		/// Same layering as the ellipse version, but the bitmap's edges are trimmed with a thick
		/// transparent rounded-rectangle stroke instead of an ellipse clip.
		/// </summary>
		protected void DrawRubberBackgroundSquare( Graphics g, RectangleF outerRect) {
			if (
				outerRect.Width > 1 &&
				outerRect.Height > 1
			) {
				using (Bitmap rubber = Resources.Rubber_500x500) {
					var fillRect = Rectangle.Round(outerRect);
					using (var rubberBmp = new Bitmap(fillRect.Width, fillRect.Height)) {
						using (var rubberG = Graphics.FromImage(rubberBmp)) {
							rubberG.DrawImageUnscaled(rubber, 0, 0);
							rubberG.CompositingMode = CompositingMode.SourceCopy;

							var rectPen = Cache.GetPen(
								Color.Transparent,
								10f,
								DashStyle.Solid
							);
							// With SourceCopy and no anti-aliasing, the 10-pixel transparent
							// stroke overwrites the texture outright, leaving hard rounded
							// corners. Starting at -5,-5 centres the pen band over the bitmap's
							// border.
							rubberG.SmoothingMode = SmoothingMode.None;
							GraphicsExtension.DrawRoundedRectangle(rubberG, rectPen, -5, -5, rubberBmp.Width + 7.5f, rubberBmp.Height + 7.5f, 5);

							g.DrawImageUnscaled(rubberBmp, Point.Round(outerRect.Location));

							outerRect.Inflate(-1, -1);
							GraphicsExtension.DrawRoundedRectangle(
								g,
								Cache.GetPen(
									Color.FromArgb(-14540254),
									5f,
									DashStyle.Solid
								),
								outerRect,
								5
							);

							Shadow.DrawBevelHighlight(
								g,
								outerRect,
								0.05f,
								5,
								3,
								Color.FromArgb(-264356290)
							);
							RectangleF rect2 = outerRect;
							rect2.Y += 3;

							Shadow.DrawBevelShadow(
								g,
								rect2,
								0.05f,
								5,
								3,
								Color.FromArgb(-215866846)
							);
						}
					}
				}
			}
		}

		/// <summary>
		/// Grows the font from minEmSize in 0.5-point steps until the measured text reaches the
		/// rectangle's width or height, then returns the last size that fitted strictly inside. If
		/// minEmSize already fails, that smallest font is returned. When the next step would hit
		/// maxEmSize, the loop stops and returns the previous fitting size.
		/// </summary>
		public static Font AutoscaleFont(Font proto, RectangleF rect, string text, Graphics g, float minEmSize = 0.5f, float maxEmSize = 100f, StringFormat format = null) {
			if (string.IsNullOrEmpty(text)) {
				// A single space still measures with a line height, so empty text gets a usable
				// size.
				text = " ";
			}

			float increment = 0.5f;
			Font currentFont = Cache.GetFont(proto.FontFamily, minEmSize, proto.Style);
			Font lastFont = currentFont;
			do {
				var size = g.MeasureString(text, currentFont);

				if (size.Width >= rect.Width || size.Height >= rect.Height) {
					break;
				}

				lastFont = currentFont;

				var newSize = currentFont.Size + increment;
				if (newSize >= maxEmSize) {
					newSize = maxEmSize;
					currentFont = Cache.GetFont(proto.FontFamily, newSize, proto.Style);
					break;
				}

				currentFont = Cache.GetFont(proto.FontFamily, newSize, proto.Style);

			} while (true);
			return lastFont;
		}

		public virtual void OnGraphicsReset() {
			// Called by OnPaint after new buffers are created, so the background is rendered into
			// them before they are first drawn.
			this.BackgroundDirty = true;
			RenderBackground();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DimensionedQuantity Value {
			get {
				return _Value;
			}
			// For a range of 0..100, setting 150 stores 100. With no range the assignment is
			// ignored entirely: nothing is stored and nothing is invalidated.
			set {
				if (Range != null) {
					if (value > Range.Max) {
						value = Range.Max;
					}
					if (value < Range.Min) {
						value = Range.Min;
					}

					_Value = value;
					// The min/max tracking sees the clamped value, so it never leaves the range.
					if (this.PinMinMax && ChannelManager.Logging) {
						if (!MinValueSeen.IsSet || value < MinValueSeen) {
							MinValueSeen = value;
						}
						if (!MaxValueSeen.IsSet || value > MaxValueSeen) {
							MaxValueSeen = value;
						}
					}

					this.Invalidate();
				}
			}
		}

		public void Paint(PaintEventArgs e) {
			this.OnPaint(e);
		}

		/// <summary>
		/// The order matters: set the quality modes, drop buffers whose size no longer matches,
		/// recreate missing ones, render the background into fresh ones, and only then draw the
		/// back buffer.
		/// </summary>
		protected virtual void OnPaint(PaintEventArgs e) {
			//Reset the rendering modes of each member of the chain on the top level of painting
			if (this.Panel.BestPerformanceMode) {
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
				e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
				e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
				e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
			}
			else {
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
				e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
			}
			if (ForegroundGraphics != null) {
				if (this.Panel.BestPerformanceMode) {
					ForegroundGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
					ForegroundGraphics.SmoothingMode = SmoothingMode.HighSpeed;
					ForegroundGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
					ForegroundGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
				}
				else {
					ForegroundGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
					ForegroundGraphics.SmoothingMode = SmoothingMode.HighQuality;
					ForegroundGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
					ForegroundGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				}
			}

			//Check for backbuffer size change
			if (BackBuffer != null) {
				// Both buffer pairs are dropped together so they are recreated together at the new
				// size below.
				if (BackBuffer.Width != (int)Width || BackBuffer.Height != (int)Height) {
					BackgroundGraphics.Dispose();
					BackgroundGraphics = null;
					BackBuffer.Dispose();
					BackBuffer = null;
					ForegroundGraphics.Dispose();
					ForegroundGraphics = null;
					ForeBuffer.Dispose();
					ForeBuffer = null;
				}
			}

			//Create backbuffer if necessary
			bool graphicsReset = false;
			// Width and Height are already whole numbers of at least 20, so the casts lose nothing
			// and both buffers match the gauge size.
			if (BackBuffer == null && Width > 0 && Height > 0) {
				BackBuffer = new Bitmap((int)Width, (int)Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				BackgroundGraphics = Graphics.FromImage(BackBuffer);
				BackgroundGraphics.SmoothingMode = SmoothingMode.AntiAlias;
				BackgroundGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				graphicsReset = true;
			}
			if (this._LocationDirty) {
				this._LocationDirty = false;
			}
			if (this.ForeBuffer == null && this.Width > 0 && this.Height > 0) {
				this.ForeBuffer = new Bitmap((int)Width, (int)Height);
				this.ForegroundGraphics = Graphics.FromImage(ForeBuffer);
				graphicsReset = true;
			}

			if (BackBuffer != null) {
				if (graphicsReset) {
					OnGraphicsReset();
				}
				// SourceOver lets transparent areas of the back buffer show whatever lies beneath
				// the gauge.
				e.Graphics.CompositingMode = CompositingMode.SourceOver;
				e.Graphics.DrawImageUnscaled(this.BackBuffer, 0, 0);
			}
		}

		/// <summary>
		/// Subclasses call this after drawing into ForegroundGraphics; the foreground buffer exists
		/// only once OnPaint has run.
		/// </summary>
		protected void PaintForeground(Graphics g) {
			g.DrawImageUnscaled(this.ForeBuffer, 0, 0);
		}

		/// <summary>
		/// Re-renders without setting BackgroundDirty, then asks the panel for a repaint.
		/// </summary>
		internal void RedrawBackground() {
			this.RenderBackground();
			this.Invalidate();
		}

		protected void OnRangeClicked(DimensionedQuantity clickedValue, DimensionedQuantity majorTick, DisplayRange range) {
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			var rangeClicked = this.RangeClicked;
			if (rangeClicked != null) {
				rangeClicked(this, new RangeClickEventArgs() {
					ClickedGauge = this,
					ClickedRange = range,

					ClickedValue = clickedValue,
					NearestMajorTick = majorTick
				});
			}
		}

		/// <summary>
		/// Size and Location are set before Range because the Range setter renders the background,
		/// and Value after Range so it is clamped against the copied range. The range is cloned,
		/// but TicFont is shared. Ring editors, the min/max seen, Readonly and TemplateIgnore are
		/// not copied.
		/// </summary>
		protected virtual void Assign(CLGauge to) {
			to.FillPanel = this.FillPanel;
			to.Location = this.Location;
			to.Size = this.Size;
			to.Range = this.Range != null ? this.Range.Clone() as DisplayRange : null;
			to.PrimaryColor = this.PrimaryColor;
			to.SecondaryColor = this.SecondaryColor;
			to.TertiaryColor = this.TertiaryColor;
			to.SetPointIndicatorEnabled = this.SetPointIndicatorEnabled;
			to.SetPointIndicatorValue = this.SetPointIndicatorValue;
			to.TicFont = this.TicFont;
			to.Value = this.Value;
			to.PinMinMax = this.PinMinMax;
		}

		public virtual void Dispose() {
			// Each Graphics is released before its bitmap. Nulling the fields makes a second call
			// harmless and lets OnPaint rebuild the buffers.
			if (BackgroundGraphics != null) {
				BackgroundGraphics.Dispose();
				BackgroundGraphics = null;
			}
			if (BackBuffer != null) {
				BackBuffer.Dispose();
				BackBuffer = null;
			}
			if (ForegroundGraphics != null) {
				ForegroundGraphics.Dispose();
				ForegroundGraphics = null;
			}
			if (ForeBuffer != null) {
				ForeBuffer.Dispose();
				ForeBuffer = null;
			}
		}

		/// <summary>
		/// Circular editor around the gauge that maps MinValue..MaxValue onto a full turn, with a
		/// draggable dot marking Value. Its layout is recomputed from the gauge's editor rectangle
		/// on every call, so it follows resizes without cached state.
		/// </summary>
		public class GaugeRingEditor {
			/// <summary>
			/// Becomes true only when a press lands on the control point, and false on any
			/// mouse-up.
			/// </summary>
			private bool IsMouseDown;
			private bool isControlPointHovered;

			private struct RingLayout {
				public float Radius {
					get;
					set;
				}
				public PointF Center {
					get;
					set;
				}
				public RectangleF ControlPointBounds {
					get;
					set;
				}
				public float ControlPointRadius {
					get;
					set;
				}
				public float ControlPointOffsetAngle {
					get;
					internal set;
				}
				public RectangleF BaseEllipse {
					get;
					internal set;
				}
			}

			/// <summary>
			/// Step that dragged values snap to.
			/// </summary>
			public float Increment {
				get;
				set;
			}

			/// <summary>
			/// Added to half the larger side of the editor rectangle to give the ring radius.
			/// </summary>
			public float RadiusOffset {
				get;
				set;
			}

			public event EventHandler ValueChanged;

			public CLGauge Gauge {
				get;
				private set;
			}

			public float Value {
				get;
				set;
			}

			public float MinValue {
				get;
				set;
			}

			public float MaxValue {
				get;
				set;
			}

			public string PropertyName {
				get;
				set;
			}

			public GaugeRingEditor(CLGauge gauge, string propertyName) {
				this.Gauge = gauge;
				this.PropertyName = propertyName;
			}

			private PointF CenterOf( RectangleF rect ) {
				return new PointF(
					((rect.Left + rect.Right) / 2f),
					((rect.Top + rect.Bottom) / 2f)
				);
			}

			public void OnMouseDown( object sender, MouseEventArgs e ) {
				RingLayout layout = new RingLayout();
				CalcRingLayout(ref layout);

				// A drag starts only if the press falls within the 7.5-pixel radius of the control
				// point.
				if (Line.FindDistance(CenterOf(layout.ControlPointBounds), e.Location) <= layout.ControlPointRadius) {
					this.IsMouseDown = true;
				}
			}
			public void OnMouseMoved( object sender, MouseEventArgs e ) {
				RingLayout layout = new RingLayout();
				CalcRingLayout(ref layout);

				if (this.IsMouseDown) {
					//find the angle from the center to the mouse
					var angle = Line.Degrees.FindAngleOfLine(layout.Center, e.Location);
					//convert angle from 12:00 to corrected angle
					angle += 90;
					// Only negative angles are wrapped; anything past a full turn is held at the
					// maximum by the clamp below.
					while (angle < 0) {
						angle += 360;
					}
					var angleFloat = angle / 360f;
					angleFloat = Math.Min(angleFloat, 1);
					angleFloat = Math.Max(angleFloat, 0);

					float newValue = ((this.MaxValue - this.MinValue) * angleFloat) + this.MinValue;
					// Snaps to the nearest Increment by adding half a step and truncating. For Min
					// 0, Max 100, Increment 5 and a fraction of 0.23: 23 becomes (23 + 2.5) / 5 =
					// 5.1, truncated to 5, giving 25.
					newValue = (int)((newValue + (this.Increment / 2)) / this.Increment) * this.Increment;

					// ValueChanged fires only when the snapped value actually changes, not on
					// every mouse move.
					if (newValue != this.Value) {
						this.Value = newValue;
						this.ValueChanged(this, EventArgs.Empty);
					}
				}
			}
			public void OnMouseUp( object sender, MouseEventArgs e ) {
				this.IsMouseDown = false;
			}
			public void Draw( Graphics g ) {
				// Without a gauge range nothing is drawn. The ring and dot are faint (alpha 75)
				// unless a drag is in progress.
				if (this.Gauge.Range != null) {
					RingLayout layout = new RingLayout();
					CalcRingLayout(ref layout);

					Byte lowAlpha = 75;
					Color baseRingColor = Color.Black;
					Color editorColor = Color.White;

					if (!this.IsMouseDown && !this.isControlPointHovered) {
						baseRingColor = Color.FromArgb(lowAlpha, baseRingColor);
						editorColor = Color.FromArgb(lowAlpha, editorColor);
					}

					g.DrawEllipse(
						Cache.GetPen(baseRingColor, 1f, DashStyle.Solid),
						layout.BaseEllipse
					);

					// The flat end cap stops the arc cleanly at the dot's edge, while the round
					// start cap softens its origin.
					var arcPen = Cache.GetPen(editorColor, 4f, DashStyle.Solid);
					arcPen.EndCap = LineCap.Flat;
					arcPen.StartCap = LineCap.Round;

					// GDI+ measures angles clockwise from the positive x-axis, so the arc starts
					// at the bottom of the ellipse and sweeps ControlPointOffsetAngle degrees.
					g.DrawArc(
						arcPen,
						layout.BaseEllipse,
						90,
						layout.ControlPointOffsetAngle
					);

					g.FillEllipse(
						Cache.GetBrush(editorColor),
						layout.ControlPointBounds
					);

					//Draw the text for the ring, with a stringformat which will nowrap the text and show the entire thing regardless of how wide the text is.
					string text = string.Format("{0}: {1}", this.PropertyName, this.Value);
					// NoWrap with NoClip keeps the label on one line and fully visible. It is
					// centred horizontally, with its top 4 pixels inside the top of the ring.
					StringFormat fmtNoWrap = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
					fmtNoWrap.Trimming = StringTrimming.None;

					//Find the text size in the given font so we can calc the rectangle based on the center of the ring
					SizeF textSz = g.MeasureString(text, Gauge.Panel.Font, new PointF(0, 0), fmtNoWrap);

					//Draw the text, locating the rectangle at the center of the ring, but within the ring a little bit, at the top
					g.DrawString(
						text,
						Gauge.Panel.Font,
						Cache.GetBrush(editorColor),
						new RectangleF(
							layout.Center.X - (textSz.Width / 2),
							layout.Center.Y - layout.Radius + 4,
							textSz.Width,
							textSz.Height
						),
						fmtNoWrap
					);
				}
			}

			void CalcRingLayout(ref RingLayout layout) {
				//Get the inner rectangle for the gauge, and find the center
				var editorRect = this.Gauge.CalculateEditorRect();
				// Uses the larger side, so on a non-square gauge the ring reaches past the shorter
				// sides.
				var radius = (Math.Max(editorRect.Width, editorRect.Height) / 2f) + this.RadiusOffset;
				var center = new PointF(
					((editorRect.Left + editorRect.Right) / 2f),
					((editorRect.Top + editorRect.Bottom) / 2f)
				);

				//find the angle to correpsond with 12:00; 90 degrees
				var degOffset = 90f;
				//find what value it should be at
				var valueAngle = ((float)this.Value - (float)this.MinValue) / ((float)this.MaxValue - (float)this.MinValue) * 360f;
				var valueControlPointWidth = 15f;

				//find the center of the control point
				var actualAngle = degOffset + valueAngle;
				var valueControlPointCenter = Line.Degrees.FindPointAtAngle(center, actualAngle, radius);

				//find the angle to correspond to inset one half the control point diameter from the control point's center
				var offset = (float)(360 * ((valueControlPointWidth / 2d) / (radius * Math.PI * 2)));

				// The sweep is floored at 0, so values near MinValue draw no arc instead of a
				// negative one.
				layout = new RingLayout() {
					Center = center,
					Radius = radius,
					ControlPointBounds = new RectangleF(
						valueControlPointCenter.X - (valueControlPointWidth / 2),
						valueControlPointCenter.Y - (valueControlPointWidth / 2),
						valueControlPointWidth,
						valueControlPointWidth
					),
					ControlPointRadius = valueControlPointWidth / 2,
					ControlPointOffsetAngle = ((valueAngle - offset) >= 0 ? (valueAngle - offset) : 0),
					BaseEllipse = new RectangleF(
						center.X - radius,
						center.Y - radius,
						radius * 2,
						radius * 2
					)
				};
			}


			/// <summary>
			/// Same circle test as OnMouseDown; the caller has already converted the point into
			/// gauge-local coordinates.
			/// </summary>
			internal bool HitTest( PointF point ) {
				var hit = false;

				RingLayout layout = new RingLayout();
				CalcRingLayout(ref layout);
				if (Line.FindDistance(CenterOf(layout.ControlPointBounds), point) <= layout.ControlPointRadius) {
					hit = true;
				}

				return hit;
			}
		}
	}
}
