/*
 * Hosts DevExpress gauges in a WinForms control and adds an edit mode where the user selects,
 * moves, resizes, snaps, copies, deletes and draws new gauges with mouse and keyboard. Each gauge
 * is paired with a GaugeHolder that stores its bounds as fractions of the control size; OnResize
 * turns those fractions back into pixels, and the create, move and resize paths recompute them.
 * The mouse handlers share selection, hover, drag-flag and origin fields, so a press arms a drag,
 * moves carry it out and the release ends it. OnPaint draws the gauges and then overlays
 * selection, hover, the rubber-band box and snap guides. Outside edit mode, a left press on a
 * circular or linear gauge is turned into a scale value and passed to the OnGaugeClicked
 * subscriber.
 */
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Primitive;
using DevExpress.XtraGauges.Core.Base;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Win;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using DORLATIX.Controls.Gauges.Properties;
using DORLATIX.Localization;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;
using DORLATIX.Controls;
using DevExpress.XtraEditors;

namespace DORLATIX.Controls.Gauges 
{
	/// <summary>
	/// A GaugeControl whose base Gauges collection is mirrored by GaugeHolders; every add, copy and
	/// delete path here updates both lists together.
	/// </summary>
	public class CustomDevExGaugeContainer : GaugeControl
	{
		/// <summary>
		/// Acts only on a real change. Turning edit mode on starts the 100 ms repaint timer;
		/// turning it off also clears the selection, hover and logo flags and resets the cursor, so
		/// no handles or highlights remain painted afterwards.
		/// </summary>
		public bool EditMode
		{
			get
			{
				return editMode;
			}
			set
			{
				if (editMode != value)
				{
					editMode = value;
					editModeTimer.Enabled = value;
					if (!editMode)
					{
						this.Cursor = Cursors.Default;
						SelectedRectangle = new RectangleF();
						SelectedGauge = null;
						HoveredGauge = null;
						IsLogoSelected = false;
						IsLogoHovered = false;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Forms timer, so Tick runs on the UI thread; its interval and handler are set in the
		/// constructor and it runs only while edit mode is on.
		/// </summary>
		private readonly Timer editModeTimer = new Timer();

		/// <summary>
		/// Gets or sets if the small logo should be displayed in the control.
		/// </summary>
		public bool ShowLogo
		{
			get;
			set;
		}
		/// <summary>
		/// Logo rectangle in control pixels; the move, resize and clamp paths write it, and
		/// OnResize rebuilds it from the relative copy below.
		/// </summary>
		public RectangleF logoImageBounds = RectangleF.Empty;
		/// <summary>
		/// Logo bounds as fractions of the control's Width and Height, the form OnResize scales
		/// back to pixels.
		/// </summary>
		private RectangleF logoImageRelativeBounds = new Rectangle();

		/// <summary>
		/// Update the internal relative bounds calculation of the logo.
		/// </summary>
		public void UpdateLogoRelativeBounds()
		{
			// Divides each coordinate by the current size, e.g. a logo at X 100 and width 300 in a
			// 600 px wide control gives X 0.1667 and width 0.5. Width and Height must be non-zero,
			// since float division by zero yields infinity or NaN.
			logoImageRelativeBounds = new RectangleF(logoImageBounds.X / Width, logoImageBounds.Y / Height, logoImageBounds.Width / Width, logoImageBounds.Height / Height);
		}


		/// <summary>
		/// Result of CheckCursor: the gauge under the pointer and which corner handle, if any, was
		/// hit.
		/// </summary>
		private class GaugeHitInfo
		{
			public GaugeHitInfo()
			{
				// -1 means no handle; 0 to 3 match the top-left, top-right, bottom-right,
				// bottom-left order of GetLTRBControlRects.
				ControlBoxIndex = -1;
			}

			public BaseGauge Gauge
			{
				get;
				set;
			}

			public bool Logo
			{
				get;
				set;
			}

			public int ControlBoxIndex
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Read only by GetLogoAspectRatio to set the logo's minimum resize height.
		/// </summary>
		private static readonly System.Drawing.Bitmap _logoImage = Resources.DynoLogoAlpha;

		/// <summary>
		/// Corner being dragged. CheckCursor stores the handle index plus one, so the enum's
		/// numeric order decides which corner ResizeSelected moves; OnMouseUp resets it to None.
		/// </summary>
		private ResizeStyle ResizeStyle = ResizeStyle.BottomRight;

		/// <summary>
		/// Used both as the logo's top offset in OnPaint and as the margin EnsureGaugeRectValid
		/// keeps on screen.
		/// </summary>
		private const int REQUIRED_PADDING = 20;

		/// <summary>
		/// Applied by every CreateNew* helper; GaugeAddTheme swaps it, and so it decides the look
		/// of gauges created afterwards.
		/// </summary>
		private BaseGaugeStylizer GaugeStylizer = new DefaultStylizer();
		/// <summary>
		/// Set only through SizeWasChanged; CheckLogoBounds clamps against this stored size, not
		/// against the control's own Width and Height, and it stays empty until a caller sets it.
		/// </summary>
		private System.Drawing.Size containerSize;

		private System.ComponentModel.IContainer components;
		private DevExpress.Utils.ToolTipController toolTipController1;

		/// <summary>
		/// When a new gauge gets created in the control, this event gets raised.
		/// </summary>
		public event AfterGaugeAdded OnAfterGaugeAdded;

		/// <summary>
		/// Before the gauge is removed from the container, this event gets raised.
		/// </summary>
		public event BeforeGaugeRemoved OnBeforeGaugeRemoved;


		/// <summary>
		/// When it is inside the gauges design and replaced with its twin, this event gets raised.
		/// </summary>
		public event GaugeChanged OnGaugeChanged;

		/// <summary>
		/// When the gauge is copied this event gets raised.
		/// </summary>
		public event GaugeCopied OnGaugeCopied;

		/// <summary>
		/// When performing gauge calibration the function for generating the torque/power gauges will need to know what point was clicked on
		/// to put a marker.
		/// </summary>
		public event GaugeClicked OnGaugeClicked;

		/// <summary>
		/// Occurs when [on gauge double click].
		/// </summary>
		public event GaugeDoubleClicked OnGaugeDoubleClicked;

		/// <summary>
		/// Holds one entry per gauge with its relative bounds. Its order is unaffected by the
		/// reordering of base Gauges on selection.
		/// </summary>
		public List<GaugeHolder> GaugeHolders = new List<GaugeHolder>();
		#region Private members

		/// <summary>
		/// Highlight rectangle of the current selection in control pixels; MoveSelected also reads
		/// its size as the size of the moving gauge.
		/// </summary>
		RectangleF SelectedRectangle;
		BaseGauge SelectedGauge;
		BaseGauge HoveredGauge;
		
		private bool IsLogoHovered;
		private bool IsLogoSelected;

		/// <summary>
		/// Only a reference kept by Ctrl+C; paste builds a fresh gauge of the same kind instead of
		/// cloning this one.
		/// </summary>
		BaseGauge CopiedGauge;
		/// <summary>
		/// Set on a press in empty space; Ctrl+V places the copy's top-left corner here.
		/// </summary>
		Rectangle LastMousePosition;
		/// <summary>
		/// Press position. A zero X or Y is treated as "no drag origin" by MoveSelected and
		/// ResizeSelected, so a press exactly on column or row 0 cannot start a drag.
		/// </summary>
		Point MouseOrig = new Point();
		Point MouseLast = new Point();
		/// <summary>
		/// Selection bounds at press time; moves add the mouse delta to it and resizes keep its
		/// opposite corner fixed.
		/// </summary>
		RectangleF BoundsOrig = new RectangleF();
		/// <summary>
		/// At most one of these three drag modes is set by a press, and OnMouseUp clears all three.
		/// </summary>
		bool CanDragSize = false;
		bool CanDragMove = false;
		bool CanDragBox = false;
		/// <summary>
		/// Rubber-band rectangle painted while dragging out a new gauge; empty when no such drag is
		/// running.
		/// </summary>
		RectangleF newGaugeRect = RectangleF.Empty;
		/// <summary>
		/// Guides produced by SnapGauge; cleared at the start of every move step and on mouse up,
		/// so only the current snaps are shown.
		/// </summary>
		readonly List<LineF> AlignmentLines = new List<LineF>();

		bool editMode;
		/// <summary>
		/// True from the first move step of a gauge drag until release; limits the snapping hint to
		/// once per drag and enables the snap outlines in OnPaint.
		/// </summary>
		bool isMovingGauge = false;

		/// <summary>
		/// Float line segment for alignment guides, drawn by OnPaint from P1 to P2.
		/// </summary>
		private class LineF
		{
			public LineF()
			{
			}
			public LineF(PointF p1, PointF p2) : this()
			{
				this.P1 = p1;
				this.P2 = p2;
			}
			public LineF(float p1X, float p1Y, float p2X, float p2Y) : this(new PointF(p1X, p1Y), new PointF(p2X, p2Y))
			{
			}
			public PointF P1 { get; set; }
			public PointF P2 { get; set; }
		}

		/// <summary>
		/// Stores the text with its time stamp; the timer tick clears it once it is older than two
		/// seconds.
		/// </summary>
		void PostUserMessage(string message)
		{
			userMessage = message;
			userMessagePostTime = DateTime.Now;
		}

		/// <summary>
		/// Fires every 100 ms in edit mode, so the view repaints even without mouse input, e.g. to
		/// show snap outlines as soon as Ctrl is pressed.
		/// </summary>
		private void editModeTimer_Tick(object sender, EventArgs e)
		{
			// A message posted at time T is cleared on the first tick after T plus 2 s, so it
			// lives about 2.0 to 2.1 seconds.
			if (userMessage != null && DateTime.Now - userMessagePostTime > TimeSpan.FromSeconds(2.0))
				userMessage = null;
			Invalidate();
		}

		DateTime userMessagePostTime = DateTime.MinValue;
		#endregion Private members

		public bool templateEdited;

		/// <summary>
		/// Hooks mouse up, mouse move, resize and key down; OnMouseDown and OnDoubleClick are
		/// public and called by the host instead.
		/// </summary>
		public CustomDevExGaugeContainer()
		{
			MouseUp += OnMouseUp;
			MouseMove += OnMouseMove;
			Resize += OnResize;
			KeyDown += OnKeyDown;

			// Must run before the tooltip line below, because it creates toolTipController1.
			InitializeComponent();

			editModeTimer.Tick += editModeTimer_Tick;
			editModeTimer.Interval = 100;

			toolTipController1.ShowBeak = true;
		}

        /// <summary>
        /// Chooses which kind of gauge CreateNewGauge builds when a rubber-band drag ends.
        /// </summary>
        public GaugeAddType GaugeAddType;
        private GaugeTheme gaugeAddTheme;
        public bool limitedOptions;

        /// <summary>
		/// Gets or sets the gauge add theme.
		/// </summary>
		/// <value>
		/// The gauge add theme.
		/// </value>
        public GaugeTheme GaugeAddTheme
        {
            get { return gaugeAddTheme; }
            // On a real change, picks the matching stylizer and rebuilds every registered gauge in
            // the new style at its current pixel bounds. A theme value outside the three cases
            // keeps the previous stylizer but still triggers the rebuild.
            set
            {
                if (gaugeAddTheme != value)
                {
                    gaugeAddTheme = value;
                    switch (gaugeAddTheme)
                    {
                        case GaugeTheme.Military:
                            GaugeStylizer = new MilitaryGaugeStylizer();
                            break;
                        case GaugeTheme.IceCold:
                            GaugeStylizer = new IceColdGaugeStylizer();
                            break;
                        case GaugeTheme.Default:
                            GaugeStylizer = new DefaultStylizer();
                            break;
                    }
                    // need to go through all of the gauges and reset them to apply the style:
                    foreach (var h in GaugeHolders)
                    {
                        // Each old gauge is replaced by a new one of the same kind; half-circular
                        // gauges are told apart by their first background layer's shape. Only kind
                        // and bounds carry over, and the range presets of CreateNewGauge are not
                        // reapplied.
                        var gauge = h.Gauge;
                        if (gauge is CircularGauge)
                        {
                            // Relies on the gauge having at least one background layer; index 0 is
                            // read directly.
                            var background = ((CircularGauge)gauge).BackgroundLayers[0];
                            if (background.ShapeType ==
                                BackgroundLayerShapeType.CircularHalf270DeviationWithShadow
                                || background.ShapeType ==
                                BackgroundLayerShapeType.CircularHalf270Deviation
                                || background.ShapeType ==
                                BackgroundLayerShapeType.CircularHalf270Progression)
                            {
                                h.Gauge = CreateNewHalfCircularGauge(gauge.Bounds);
                            }
                            else
                            {
                                h.Gauge = CreateNewCircularGauge(gauge.Bounds);
                            }
                        }
                        else if (gauge is DigitalGauge)
                        {
                            h.Gauge = CreateNewDigitalGauge(gauge.Bounds);
                        }
                        else if (gauge is LinearGauge)
                        {
                            if (((LinearGauge)gauge).Orientation == ScaleOrientation.Vertical)
                            {
                                h.Gauge = CreateNewVerticalLinearGauge(gauge.Bounds);
                            }
                            else
                            {
                                h.Gauge = CreateNewHorizontalLinearGauge(gauge.Bounds);
                            }
                        }

                        else if (gauge is StateIndicatorGauge)
                        {
                            h.Gauge = CreateNewStateIndicatorGauge(gauge.Bounds);
                        }

                        // Raised before the old gauge leaves Gauges, so the subscriber still sees
                        // both the old and the new gauge.
                        if (OnGaugeChanged != null)
                        {
                            OnGaugeChanged(gauge, h.Gauge);
                        }

                        Gauges.Remove(gauge);

                    }
                }
            }
        }

        /// <summary>
        /// In edit mode, outlines a PictureBox with a 10 px margin per side and then runs the
        /// normal press logic. E.g. a box at (50,50) sized 100x80 gives an outline of
        /// (40,40,120,100).
        /// </summary>
        public void ImageClicked(PictureBox pictureBox1, object sender, MouseEventArgs e)
        {
            if (editMode)
            {
                SelectedRectangle.X = pictureBox1.Location.X - 10;
                SelectedRectangle.Y = pictureBox1.Location.Y - 10;
                SelectedRectangle.Width = pictureBox1.Bounds.Width + 20;
                SelectedRectangle.Height = pictureBox1.Bounds.Height + 20;

                Invalidate();

                // The scale value OnMouseDown can write is not needed here, so it goes to a local.
                double ped = 0;
                OnMouseDown(sender, e, ref ped);
            }
        }
        
        /// <summary>
        /// Uses the library's element hit test, so only a double-click on a painted part of a gauge
        /// raises OnGaugeDoubleClicked.
        /// </summary>
        public void OnDoubleClick(object sender, MouseEventArgs e)
		{
			if (editMode)
			{
				if (e.Button == MouseButtons.Left)
				{
                    BaseGauge GaugeAtPoint = GetGaugeAtPoint(e);
					if (GaugeAtPoint != null)
					{
						if (OnGaugeDoubleClicked != null) OnGaugeDoubleClicked(GaugeAtPoint);
					}
				}
			}
		}

		/// <summary>
		/// Re-derives the highlight from the current selection; a selected gauge wins over the
		/// logo. Called after selecting and after resizing so the highlight follows.
		/// </summary>
		private void UpdateSelectedRectangle()
		{
			if (this.SelectedGauge != null)
			{
				this.SelectedRectangle = this.SelectedGauge.Bounds;
			}
			else if (IsLogoSelected)
			{
				SelectedRectangle = GetLogoActualBounds();
			}
			else
			{
				this.SelectedRectangle = Rectangle.Empty;
			}
		}

		/// <summary>
		/// Returns OnGaugeClicked's result in view mode and 0 otherwise; retValue is written only
		/// when a subscriber exists. In edit mode a left press either selects and arms a move or
		/// resize, or starts a rubber-band box in empty space.
		/// </summary>
		public int OnMouseDown(object sender, MouseEventArgs e, ref double retValue)
		{
			this.Focus();
			int gaugeClickedReturnValue = 0;
			if (editMode)
			{
				GaugeHitInfo hi = CheckCursor(e);

				// Handle clicks
				if (e.Button == MouseButtons.Left)
				{
					// Whether anything was selected before this press; used to show the add-gauge
					// hint only when an empty-area click follows an empty selection.
					var originalRecord = SelectedGauge != null || IsLogoSelected;
					SelectedGauge = hi.Gauge;
					IsLogoSelected = hi.Logo;
					if (SelectedGauge != null)
					{
						// move the gauge to the end of the list, so it'll be on the last
						// layer and hit testing looks at it first
						Gauges.Remove(SelectedGauge);
						Gauges.Add(SelectedGauge);
						// Stops the base control from laying out gauges itself, so the manual
						// bounds set here stay in place.
						base.AutoLayout = false;
					}
					this.UpdateSelectedRectangle();
					Invalidate();

					bool newRecord;

					if (SelectedGauge != null || IsLogoSelected)
					{
						// A press on a corner handle arms resizing; anywhere else on the selection
						// arms moving.
						if (hi.ControlBoxIndex != -1)
						{
							CanDragSize = true;
							CanDragMove = false;
						}
						else
						{
							CanDragMove = true;
							CanDragSize = false;
						}
						// Drag origin for MoveSelected and ResizeSelected, measured from this
						// point.
						MouseOrig.X = e.X;
						MouseOrig.Y = e.Y;
						// Keeps the previous BoundsOrig when the highlight is empty.
						if (SelectedRectangle != new Rectangle())
							BoundsOrig = SelectedRectangle;
					}
					else
					{
						// Nothing hit: a rubber-band drag starts and this point becomes the paste
						// anchor.
						CanDragBox = true;
						MouseOrig.X = e.X;
						MouseOrig.Y = e.Y;
						SelectedRectangle = new Rectangle();
						LastMousePosition = new Rectangle() {X = e.X, Y = e.Y};
						
					}

					newRecord = SelectedGauge != null || IsLogoSelected;

					// The hint appears only when nothing was selected before or after this press.
					if (!originalRecord && !newRecord)
					{
						PostUserMessage("Click and drag to add a gauge.");
					}
				}
			}
            else if (e.Button == MouseButtons.Left)
            {
                // View mode: the library hit test finds the gauge; only circular and linear gauges
                // are turned into a value, always from their first scale.
                BaseGauge GaugeAtPoint = GetGaugeAtPoint(e);
                if (GaugeAtPoint != null)
                {
                    if (GaugeAtPoint is CircularGauge)
                    {
                        // -1 when the press hits no gauge element; the subscriber may change the
                        // value through the ref argument before it is passed back.
                        var retValueFromClick = CalculateMouseClickValue(this, ((CircularGauge)GaugeAtPoint).Scales[0], e);
                        if (OnGaugeClicked != null)
                        {
                            gaugeClickedReturnValue = OnGaugeClicked(GaugeAtPoint, ref retValueFromClick);
                            retValue = retValueFromClick;
                        }
                    }
                    else if (GaugeAtPoint is LinearGauge)
                    {
                        var retValueFromClick = CalculateMouseClickValue(this, ((LinearGauge) GaugeAtPoint).Scales[0], e);
                        if (OnGaugeClicked != null)
                        {
                            gaugeClickedReturnValue = OnGaugeClicked(GaugeAtPoint, ref retValueFromClick);
                            retValue = retValueFromClick;
                        }
                    }
                }

            }
			return gaugeClickedReturnValue;
		}

		/// <summary>
		/// Ends any drag in edit mode: clears guides and the rubber band, creates a gauge if the
		/// box is large enough, and resets all drag state.
		/// </summary>
		public void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (editMode)
			{
				// Next press can arm a new corner in CheckCursor only after this reset.
				ResizeStyle = ResizeStyle.None;

				if (isMovingGauge)
				{
					isMovingGauge = false;
					Invalidate();
				}

				if (AlignmentLines.Count > 0)
				{
					AlignmentLines.Clear();
					Invalidate();
				}

				if (!newGaugeRect.IsEmpty)
				{
					newGaugeRect = RectangleF.Empty;
					Invalidate();
				}

				if (CanDragBox == true) //the mouse has been down, this is a drag-event and we will be adding a new gauge.
				{
					MouseLast.X = e.X;
					MouseLast.Y = e.Y;
					// Both sides must exceed 45 px. E.g. press (100,100), release (160,130): dx
					// 60, dy 30, so no gauge; release at (40,200) instead gives dx 60, dy 100 and
					// the rectangle (40,100,60,100).
					if (Math.Abs(MouseLast.X - MouseOrig.X) > 45 && Math.Abs(MouseLast.Y - MouseOrig.Y) > 45)
					{
						Rectangle r = new Rectangle(Math.Min(MouseOrig.X, MouseLast.X), Math.Min(MouseOrig.Y, MouseLast.Y),
							Math.Abs(MouseLast.X - MouseOrig.X), Math.Abs(MouseLast.Y - MouseOrig.Y));

                        CreateNewGauge(r);
						templateEdited = true;
					}
				}
				// Zeroing MouseOrig makes later move events do nothing until a new press sets an
				// origin.
				MouseOrig.X = 0;
				MouseOrig.Y = 0;
				MouseLast.X = -1;
				MouseLast.Y = -1;
				BoundsOrig.Width = 0;
				BoundsOrig.Height = 0;
				BoundsOrig.X = 0;
				BoundsOrig.Y = 0;
				CanDragSize = false;
				CanDragMove = false;
				CanDragBox = false;
			}
		}

		/// <summary>
		/// Tracks hover only while no button is pressed, then carries out whichever drag
		/// OnMouseDown armed.
		/// </summary>
		public void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (editMode)
			{
				var hi = CheckCursor(e);
				// Repaints only when the hovered gauge or logo state actually changes, to avoid a
				// repaint on every move.
				if (e.Button == MouseButtons.None)
				{
					if (this.HoveredGauge != hi.Gauge || this.IsLogoHovered != hi.Logo )
					{
						this.HoveredGauge = hi.Gauge;
						this.IsLogoHovered = hi.Logo;

						Invalidate();
					}
				}
			}
			if (editMode)
			{
				// Rubber-band drag takes priority over move and resize.
				if (CanDragBox == true)
				{
					Point p = new Point(e.X, e.Y);
					// draw new outline gauge box:
					MouseLast = p;
					// Min and max of both points let the box be dragged in any direction, e.g.
					// from (200,200) to (150,260) gives left 150, top 200, right 200, bottom 260.
					newGaugeRect = RectangleF.FromLTRB(Math.Min(MouseOrig.X, e.X), Math.Min(MouseOrig.Y, e.Y),
		Math.Max(MouseOrig.X, e.X), Math.Max(MouseOrig.Y, e.Y));
					Invalidate();
				}
				else if (this.SelectedGauge != null || this.IsLogoSelected)
				{
					// Edits mark templateEdited so the host can tell the layout has changed.
					if (CanDragSize == true)
					{
						// resize the selected control
						ResizeSelected(e);
						templateEdited = true;
					}
					else if (CanDragMove == true)
					{
						// move the selected control
						MoveSelected(e);
						// The snapping hint is posted only on the first move step of a gauge drag,
						// never for the logo.
						if (this.SelectedGauge != null && isMovingGauge == false)
						{
							this.PostUserMessage("Hold [Ctrl] while moving a gauge to activate snapping.\r\n" + "Hold [Ctrl+Shift] to snap across the entire gauge area.");
							isMovingGauge = true;
						}
						templateEdited = true;
					}
					else
					{
						// Neither drag is armed, so only the cursor shape is updated.
						CheckCursor(e);
					}
				}
			}
		}

		/// <summary>
		/// Keys act only in edit mode: Delete asks before deleting, Ctrl+C remembers the selected
		/// gauge, Ctrl+R fits the layout box to the painted shape, and Ctrl+V pastes.
		/// </summary>
		public void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (editMode && SelectedGauge != null)
			{
				switch (e.KeyCode)
				{
					case Keys.Delete:
						checkForDeleteGauge(SelectedGauge);
						e.Handled = true;
						break;
					case Keys.C:
						// Modifiers must equal exactly Control, so Ctrl+Shift+C does not copy.
						if (e.Modifiers == Keys.Control)
						{
							CopiedGauge = SelectedGauge;
							e.Handled = true;
						}
						break;
					case Keys.R:
						if (e.Modifiers == Keys.Control)
						{
							// Sets the layout bounds to the painted shape and stores its relative
							// form, so later resizes keep the tighter box.
							RectangleF newRect = GetGaugeActualBounds(SelectedGauge);
							SelectedGauge.Bounds = Rectangle.Round(newRect);
							foreach (var gh in GaugeHolders)
							{
								if (gh.Gauge == SelectedGauge)
								{
									gh.RelativeBounds = CalcRelativeBounds(newRect);
									e.Handled = true;
									break;
								}
							}
						}
						break;
				}
			}
			// Paste does not need a selection, only a copied gauge and exactly Ctrl held; the copy
			// lands at LastMousePosition.
			if (editMode && CopiedGauge != null && Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.V)
			{
				CreateCopyOfGauge();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Clears the gauges.
		/// </summary>
		public void ClearGauges()
		{
			// Counts down from the starting count but always removes index 0, since DeleteGauge
			// drops that holder and the list shrinks by one each pass.
			for (int i = GaugeHolders.Count; i > 0; i--)
			{
				// Subscribers are told before each gauge is removed and disposed.
				if (OnBeforeGaugeRemoved != null) OnBeforeGaugeRemoved(GaugeHolders[0].Gauge);
				DeleteGauge(GaugeHolders[0].Gauge);
			}
			Invalidate();
		}

		/// <summary>
		/// Loaded once on the first logo paint and shared by all instances.
		/// </summary>
		private static System.Drawing.Bitmap logoBitmap;

		string userMessage;
		Pen gaugeBorderPen;
		Pen gaugeDashedBoundsPen;
		/// <summary>
		/// Same colour at two alpha levels: the lighter one fills the hatch background, the
		/// stronger one draws borders and hatch lines.
		/// </summary>
		Color myTransparentColor = Color.FromArgb(127, 24, 56, 78);
		Color mySolidColor = Color.FromArgb(200, 24, 56, 78);
		/// <summary>
		/// Drawing objects are created on the first edit-mode paint and released in Dispose.
		/// </summary>
		HatchBrush myHatchBrush;

		Pen alignmentPen;
		/// <summary>
		/// Draws the logo first, then the gauges over it, and in edit mode the overlays on top:
		/// selection, handles, hover, rubber band, snap outlines and alignment lines.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
            if (ShowLogo)
            {
                if (logoBitmap == null)
                {
                    logoBitmap = Properties.Resources.black_djr_logo;
                }
                // Logo height follows the bitmap's aspect ratio at one third of the control width.
                double imageRatio = ((double)logoBitmap.Width / logoBitmap.Height);
                const int padding = REQUIRED_PADDING;
                var logoWidth = this.Width / 3;
                System.Drawing.Size logoSize = new Size(logoWidth, (int)(this.Width / 3 / imageRatio));
                // Centres the logo horizontally: with Width 900, logoWidth is 300 and x = 900 -
                // 150 - 450 = 300.
                int x = this.Width - logoSize.Width / 2 - this.Width / 2;
                int y = padding;
                e.Graphics.DrawImage(logoBitmap, new Rectangle(x, y, logoSize.Width, logoSize.Height));
            }
            // The three listed exception types from base painting are ignored and others are
            // logged, so the edit overlays below are still drawn.
            try
			{
				base.OnPaint(e);
			}
			catch (NullReferenceException){}
			catch (ArgumentException){}
			catch (System.InvalidOperationException){}
			catch (Exception ex)
			{
				Logger.Error(ex.Message, Logger.GetString(ex));
			}
			if (editMode)
			{
				// draw the selected rect around the selected gauge
				RectangleF gaugeRect = new RectangleF();
				// The selection uses the gauge's layout Bounds, while hover further down uses the
				// painted shape.
				if (SelectedGauge != null)
				{
					gaugeRect = new RectangleF(SelectedGauge.Bounds.X, SelectedGauge.Bounds.Y,
						SelectedGauge.Bounds.Width, SelectedGauge.Bounds.Height);
				}
				else if (IsLogoSelected)
				{
					gaugeRect = GetLogoActualBounds();
				}
				if (gaugeBorderPen == null)
				{
					gaugeBorderPen = new Pen(mySolidColor, 4);
					myHatchBrush = new HatchBrush(HatchStyle.BackwardDiagonal, mySolidColor, myTransparentColor);
					alignmentPen = new Pen(Color.Purple, 3.0f);
					alignmentPen.DashPattern = new float[] {3f, 2f};
					alignmentPen.DashCap = DashCap.Round;
					gaugeDashedBoundsPen = new Pen(mySolidColor, 2f);
					gaugeDashedBoundsPen.DashPattern = new float[] {3f, 1.5f};
				}
				if (gaugeRect.IsEmpty == false)
				{
					e.Graphics.FillRectangle(myHatchBrush, gaugeRect);
					e.Graphics.DrawRectangle(gaugeBorderPen, gaugeRect.X, gaugeRect.Y, gaugeRect.Width, gaugeRect.Height);
				}
				if (SelectedGauge != null || this.IsLogoSelected)
				{
					// With no selected gauge, GetLTRBControlRects falls back to the logo bounds,
					// so the handles sit on the logo.
					foreach (var rect in GetLTRBControlRects(SelectedGauge))
					{
						e.Graphics.FillRectangle(Cache.GetBrush(Color.FromArgb(200, Color.White)), rect);
						e.Graphics.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
					}
				}
				RectangleF hoveredGaugeRect = RectangleF.Empty;
				// A hovered gauge that is also selected gets no second highlight.
				if (SelectedGauge != this.HoveredGauge && this.HoveredGauge != null)
				{
					hoveredGaugeRect = GetGaugeActualBounds(HoveredGauge);
				}
				else if (IsLogoSelected == false && this.IsLogoHovered == true)
				{
					hoveredGaugeRect = GetLogoActualBounds();
				}
				if (hoveredGaugeRect.IsEmpty == false)
				{
					e.Graphics.FillRectangle(myHatchBrush, hoveredGaugeRect);
					e.Graphics.DrawRectangle(gaugeBorderPen, hoveredGaugeRect.X, hoveredGaugeRect.Y, hoveredGaugeRect.Width, hoveredGaugeRect.Height);

					// The dashed line shows the full layout box around the smaller painted shape.
					if (HoveredGauge != null)
					{
						e.Graphics.DrawRectangle(gaugeDashedBoundsPen, HoveredGauge.Bounds);
					}
				}
				if (newGaugeRect.IsEmpty == false)
				{
					e.Graphics.FillRectangle(myHatchBrush, newGaugeRect);
					e.Graphics.DrawRectangle(gaugeBorderPen, newGaugeRect.X, newGaugeRect.Y, newGaugeRect.Width, newGaugeRect.Height);
				}
				// Ctrl is read at paint time, and the timer repaints, so the outlines of snap
				// targets appear as soon as Ctrl is held during a move.
				if (isMovingGauge && (ModifierKeys & Keys.Control) == Keys.Control)
				{
					foreach (var gh in GaugeHolders)
					{
						if (gh.Gauge != SelectedGauge)
							e.Graphics.DrawRectangle(Cache.GetPen(Color.FromArgb(150, Color.Blue)), gh.Gauge.Bounds);
					}
				}
				// Guides stay until the next move step or mouse up clears them.
				foreach (var l in AlignmentLines)
				{
					e.Graphics.DrawLine(alignmentPen, l.P1, l.P2);
				}
			}
		}

		/// <summary>
		/// Rebuilds every gauge's pixel bounds from its relative bounds; Convert.ToInt32 rounds
		/// halves to even, e.g. 0.25 of 801 px = 200.25 becomes 200.
		/// </summary>
		public void OnResize(object sender, EventArgs e)
		{
			foreach (var h in GaugeHolders)
			{
				h.Gauge.Bounds = new Rectangle(Convert.ToInt32(h.RelativeBounds.X*Width),
					Convert.ToInt32(h.RelativeBounds.Y*Height), Convert.ToInt32(h.RelativeBounds.Width*Width),
					Convert.ToInt32(h.RelativeBounds.Height*Height));
			}
			// The logo is rescaled only while it is shown, so its relative bounds stay unchanged
			// while hidden.
			if (ShowLogo)
			{
				this.logoImageBounds = new RectangleF(logoImageRelativeBounds.X * Width,
					logoImageRelativeBounds.Y * Height, logoImageRelativeBounds.Width * Width,
					logoImageRelativeBounds.Height * Height);
			}
			// Keeps the highlight in line with the rescaled selection.
			UpdateSelectedRectangle();
		}

		/// <summary>
		/// Tests layout Bounds; the last match wins, which is the topmost gauge because a selected
		/// gauge is moved to the end of Gauges.
		/// </summary>
		public BaseGauge GetGaugeAtPoint(Point p)
		{
			BaseGauge gauge = null;
			foreach (BaseGauge gauge2 in Gauges)
			{
				if (gauge2.Bounds.Contains(p))
				{
					gauge = gauge2;
				}
			}
			return gauge;
		}

		/// <summary>
		/// Uses the library hit test on painted elements and maps the hit element to its owning
		/// gauge; null when empty space or a non-gauge element is hit.
		/// </summary>
		BaseGauge GetGaugeAtPoint(MouseEventArgs e)
		{
			IGaugeContainer _container = this;
			var hitInfo = _container.CalcHitInfo(e.Location);
			if (hitInfo.Element != null)
			{
				// Find locates the gauge model that owns the hit element.
				BaseGaugeModel model = BaseGaugeModel.Find(hitInfo.Element);
				if (model != null && model.Owner != null && model.Owner is BaseGauge)
				{
					return (BaseGauge) model.Owner;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns four 10 px squares inside the corners in the order top-left, top-right,
		/// bottom-right, bottom-left. E.g. bounds (100,50,200,120) give squares at (100,50),
		/// (290,50), (290,160) and (100,160).
		/// </summary>
		RectangleF[] GetLTRBControlRects(BaseGauge gauge)
		{
			RectangleF[] rects = new RectangleF[4];
			int rectSize = 10;
			RectangleF bounds = RectangleF.Empty;
			if (gauge != null)
			{
				bounds = new RectangleF(gauge.Bounds.X, gauge.Bounds.Y, gauge.Bounds.Width, gauge.Bounds.Height);
			}
			else
			{
				bounds = GetLogoActualBounds();
			}


			int i = 0;
			// The index order fixes the ResizeStyle value CheckCursor derives from it.
			rects[i++] = new RectangleF(bounds.X, bounds.Y, rectSize, rectSize);
			rects[i++] = new RectangleF(bounds.Right - rectSize , bounds.Y, rectSize, rectSize);
			rects[i++] = new RectangleF(bounds.Right - rectSize, bounds.Bottom - rectSize, rectSize, rectSize);
			rects[i++] = new RectangleF(bounds.X, bounds.Bottom - rectSize, rectSize, rectSize);
			return rects;
		}

		/// <summary>
		/// Returns the gauge and handle under the pointer and, as side effects, sets the cursor and
		/// arms ResizeStyle on a left-button press. Points inside a layout box but outside every
		/// painted shape report no gauge.
		/// </summary>
		private GaugeHitInfo CheckCursor(MouseEventArgs e)
		{
			var info = new GaugeHitInfo();
			var lb = GetLogoActualBounds();
            info.Logo = false;
			BaseGauge g = null;
			if (!info.Logo)
			{
				g = GetGaugeAtPoint(e.Location);
				info.Gauge = g;
			}


			// Pointer is over the selected gauge's layout box, so corner handles are checked
			// first.
			if ((SelectedGauge == g && g != null) || (info.Logo && IsLogoSelected))
			{
				RectangleF[] rects = GetLTRBControlRects(SelectedGauge);
				for (int i = 0; i < rects.Length; i++)
				{
					if (rects[i].Contains(e.Location))
					{
						info.ControlBoxIndex = i;
						// Diagonal cursors match the corner: top-left and bottom-right use NWSE,
						// the other two NESW.
						if (i == 0 || i == 2)
							Cursor = Cursors.SizeNWSE;
						else if (i == 1 || i == 3)
							Cursor = Cursors.SizeNESW;
						// Arms the corner only once per press, since OnMouseUp resets ResizeStyle
						// to None.
						if (ResizeStyle == ResizeStyle.None && e.Button == MouseButtons.Left)
						{
							ResizeStyle = (ResizeStyle)(i + 1);
						}
						break;
					}
				}
				// override cursor if not resizing and hovering over the gauge:
				if (info.ControlBoxIndex == -1)
				{
					// Default over the selected gauge is the move cursor, replaced below if the
					// pointer is outside its painted shape but inside another gauge's.
					Cursor = Cursors.SizeAll;
					if (g != null)
					{
						var rect = GetGaugeActualBounds(g);
						if (!rect.Contains(e.Location))
						{
							foreach (GaugeHolder gh in this.GaugeHolders)
							{
								if (gh.Gauge == g) continue;
								var hrect = GetGaugeActualBounds(gh.Gauge);
								if (hrect.Contains(e.Location))
								{
									info.Gauge = gh.Gauge;
									Cursor = Cursors.Hand;
									break;
								}

							}
						}
					}
				}
			}
			else if (g != null)
			{
				// A non-selected gauge counts only if the pointer lies within its painted shape;
				// otherwise the painted shapes of all gauges are searched.
				RectangleF rect = GetGaugeActualBounds(g);
				if (rect.Contains(e.Location))
				{
					Cursor = Cursors.Hand;
				}
				else
				{
					// No painted shape contains the point, so the hit is cleared and the cursor
					// reset.
					bool found = false;
					foreach (GaugeHolder gh in GaugeHolders)
					{
						var grect = GetGaugeActualBounds(gh.Gauge);
						if (grect.Contains(e.Location))
						{
							info.Gauge = gh.Gauge;
							Cursor = Cursors.Hand;
							found = true;
							break;
						}
					}
					if (!found)
					{
						Cursor = Cursors.Default;
						info.Gauge = null;

					}
				}
			}
			else if (info.Logo)
			{
				Cursor = Cursors.Hand;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
			return info;
		}

		/// <summary>
		/// By the Dyno spec, the resizable gauges have a fixed aspect ratio. Get this here.
		/// </summary>
		/// <param name="gauge"></param>
		/// <returns></returns>
		float GetGaugeAspectRatio(BaseGauge gauge)
		{
			// Width over height of the first background layer's view box (or the first indicator
			// for state gauges); if reading it throws, the layout box ratio is used.
			RectangleF viewBounds = RectangleF.Empty;
			float ratio = 1;
			try
			{
				if (gauge is CircularGauge)
				{
					viewBounds = ((CircularGauge) gauge).BackgroundLayers[0].ViewInfo.BoundBox;
				}
				else if (gauge is LinearGauge)
				{
					var g = (LinearGauge) gauge;
					viewBounds = g.BackgroundLayers[0].ViewInfo.BoundBox;
					if (g.Orientation == ScaleOrientation.Horizontal)
					{
						// Swaps the axes for horizontal linear gauges: a 40x200 view box becomes
						// 200x40, so the ratio goes from 0.2 to 5.
						viewBounds = RectangleF.FromLTRB(viewBounds.Top, viewBounds.Left, viewBounds.Bottom, viewBounds.Right);
					}
				}
				else if (gauge is DigitalGauge)
				{
					viewBounds = ((DigitalGauge) gauge).BackgroundLayers[0].ViewInfo.BoundBox;
				}
				else if (gauge is StateIndicatorGauge)
				{
					var g = (StateIndicatorGauge) gauge;
					viewBounds = g.Indicators[0].ViewInfo.BoundBox;
				}
				ratio = viewBounds.Width/viewBounds.Height;
			}
			catch (Exception ex)
			{
				// Fallback: layout width over height, e.g. 300x150 gives 2.
				ratio = gauge.Bounds.Width/(float) gauge.Bounds.Height;
			}

			return ratio;
		}

		/// <summary>
		/// Width over height of the resource bitmap, used only for the logo's minimum resize size.
		/// </summary>
		float GetLogoAspectRatio()
		{
			return ((float)_logoImage.Width / (float)_logoImage.Height);
		}

		/// <summary>
		/// Empty while the logo is hidden, which also makes logo hit tests and highlights empty.
		/// </summary>
		RectangleF GetLogoActualBounds()
		{
			RectangleF newBounds = RectangleF.Empty;
			if (ShowLogo)
			{
				newBounds = this.logoImageBounds;
			}
			return newBounds;
		}

		//returns a RectangleF that represents the actual physical shape of the gauge
		RectangleF GetGaugeActualBounds(BaseGauge gauge)
		{
			// Fits the view box's aspect ratio into the layout box and centres it. E.g. Bounds
			// 300x200 with a view ratio of 1: gauge ratio 1.5 > 1, so size 200x200 and an X offset
			// of 50.
			RectangleF newBounds = RectangleF.Empty;
			try
			{
				RectangleF viewBounds = new RectangleF();
				if (gauge is CircularGauge)
				{
					viewBounds = ((CircularGauge)gauge).BackgroundLayers[0].ViewInfo.BoundBox;
				}
				else if (gauge is LinearGauge)
				{
					var g = (LinearGauge) gauge;
					viewBounds = g.BackgroundLayers[0].ViewInfo.BoundBox;
					if (g.Orientation == ScaleOrientation.Horizontal)
					{
						viewBounds = RectangleF.FromLTRB(viewBounds.Top, viewBounds.Left, viewBounds.Bottom, viewBounds.Right);
					}
				}
				else if (gauge is DigitalGauge)
				{
					viewBounds = ((DigitalGauge)gauge).BackgroundLayers[0].ViewInfo.BoundBox;
				}
				else if (gauge is StateIndicatorGauge)
				{
					var g = (StateIndicatorGauge)gauge;
					viewBounds = g.Indicators[0].ViewInfo.BoundBox;
				}
				
				// The painted shape keeps this ratio however the layout box is stretched.
				var viewRatio = viewBounds.Width/viewBounds.Height;
				var gaugeRatio = (float)gauge.Bounds.Width / (float)gauge.Bounds.Height;
				SizeF size = SizeF.Empty;
				// A wider box is limited by its height, a taller one by its width.
				if(gaugeRatio > viewRatio)
				{
					size = new SizeF(gauge.Bounds.Height * viewRatio , gauge.Bounds.Height);
				}
				else
				{
					size = new SizeF(gauge.Bounds.Width, gauge.Bounds.Width / viewRatio);
				}
				// Centring puts half the spare width and height on each side.
				newBounds = new RectangleF(gauge.Bounds.X + (gauge.Bounds.Width / 2f - size.Width / 2f), gauge.Bounds.Y + (gauge.Bounds.Height / 2f - size.Height / 2f), size.Width, size.Height);
			}
			catch (Exception ex)
			{
                // the gauge is probably being copied and doesn't have it's content fully initialized yet.
                // we'll just use the bounds as they are
				newBounds = new RectangleF(gauge.Bounds.X, gauge.Bounds.Y, gauge.Bounds.Width, gauge.Bounds.Height);
			}

			return newBounds;
		}

		/// <summary>
		/// Resizes the currently selected gauge or logo box, keeping a minimum size.
		/// </summary>
		/// <param name="e"></param>
		void ResizeSelected(MouseEventArgs e)
		{
			// Moves the dragged corner with the mouse and keeps the opposite one at BoundsOrig;
			// the box follows the mouse freely and the aspect ratio only sets the minimum size.
			if (MouseOrig.X != 0 && MouseOrig.Y != 0) //if we don't have a starting point, we can't do anything
			{
				RectangleF newBounds = new RectangleF();

				if (SelectedGauge != null || this.IsLogoSelected)
				{
					var ratio = 1f;
					// Minimum width is 40 px for gauges and 300 px for the logo.
					SizeF minSize = new SizeF(40, 0);
					if (SelectedGauge != null)
					{
						ratio = GetGaugeAspectRatio(SelectedGauge);
					}
					else if (this.IsLogoSelected)
					{
						ratio = GetLogoAspectRatio();
						minSize = new SizeF(300, 0);
					}

					// Minimum height follows from the ratio, e.g. ratio 2 with width 40 gives a
					// 40x20 minimum.
					minSize = new SizeF(minSize.Width, minSize.Width / ratio);
					// Dragging past the fixed corner makes width or height negative, which is
					// below the minimum, so the box snaps to the minimum size on the fixed side.
					switch (ResizeStyle)
					{
						case ResizeStyle.TopLeft:
						{
							// Top-left drag: the bottom-right corner stays fixed, so clamping
							// extends left and up from it.
							newBounds = RectangleF.FromLTRB(e.X, e.Y, BoundsOrig.Right, BoundsOrig.Bottom);
							if (newBounds.Width < minSize.Width)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Right - minSize.Width, newBounds.Top, newBounds.Right,
									newBounds.Bottom);
							}
							if (newBounds.Height < minSize.Height)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Left, newBounds.Bottom - minSize.Height, newBounds.Right,
									newBounds.Bottom);
							}
							break;
						}
						case ResizeStyle.BottomRight:
						{
							newBounds = RectangleF.FromLTRB(BoundsOrig.X, BoundsOrig.Y, e.X, e.Y);
							if (newBounds.Width < minSize.Width)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Left, newBounds.Top, newBounds.Left + minSize.Width,
									newBounds.Bottom);
							}
							if (newBounds.Height < minSize.Height)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Left, newBounds.Top, newBounds.Right,
									newBounds.Top + minSize.Height);
							}
							break;
						}
						case ResizeStyle.TopRight:
						{
							newBounds = RectangleF.FromLTRB(BoundsOrig.Left, e.Y, e.X, BoundsOrig.Bottom);
							if (newBounds.Width < minSize.Width)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Left, newBounds.Top, newBounds.Left + minSize.Width,
									newBounds.Bottom);
							}
							if (newBounds.Height < minSize.Height)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Left, newBounds.Bottom - minSize.Height, newBounds.Right,
									newBounds.Bottom);
							}
							break;
						}
						case ResizeStyle.BottomLeft:
						{
							newBounds = RectangleF.FromLTRB(e.X, BoundsOrig.Y, BoundsOrig.Right, e.Y);
							if (newBounds.Width < minSize.Width)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Right - minSize.Width, newBounds.Top, newBounds.Right,
									newBounds.Bottom);
							}
							if (newBounds.Height < minSize.Height)
							{
								newBounds = RectangleF.FromLTRB(newBounds.Left, newBounds.Top, newBounds.Right,
									newBounds.Top + minSize.Height);
							}
							break;
						}
					}
				}
				// The logo is clamped by CheckLogoBounds; a gauge is rounded to whole pixels and
				// pulled back on screen.
				if (IsLogoSelected)
				{
					newBounds = CheckLogoBounds(newBounds);
					SelectedRectangle = newBounds;
					logoImageBounds = newBounds;

				}
				else
				{
					// Rounding to integers matches the integer Bounds the gauge library keeps.
					SelectedGauge.Bounds = Rectangle.Round(newBounds);
					EnsureGaugeRectValid(SelectedGauge);
					Rectangle r = SelectedGauge.Bounds;
					SelectedRectangle = new Rectangle(r.X, r.Y, r.Width, r.Height);
				}
				// Stores the painted shape's relative bounds, so OnResize restores the tighter
				// box.
				foreach (var h in GaugeHolders)
				{
					if (h.Gauge == this.SelectedGauge)
					{
						RectangleF rect = GetGaugeActualBounds(h.Gauge);
						h.RelativeBounds = CalcRelativeBounds(rect);
						break;
					}
				}
				// Refreshed whenever the logo is shown, even when a gauge was resized.
				if (this.ShowLogo)
				{
					RectangleF rect = GetLogoActualBounds();
					this.logoImageRelativeBounds = CalcRelativeBounds(rect);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// E.g. (200,100,300,150) in an 800x600 control gives (0.25, 0.1667, 0.375, 0.25).
		/// </summary>
		private RectangleF CalcRelativeBounds(RectangleF rect)
		{
			return new RectangleF(rect.X / Width, rect.Y / Height, rect.Width / Width, rect.Height / Height);
		}

		/// <summary>
		/// Widens the comparison by tolerance and checks whether either end of range 1 falls within
		/// range 2; one swapped retry catches range 1 enclosing range 2.
		/// </summary>
		private static bool RangesIntersect(double range1Start, double range1End, double range2Start, double range2End, double tolerance = 0.0, bool isFlopped = false)
		{
			// E.g. [0,10] against [30,40] with tolerance 15 is false both ways, while [0,100]
			// against [40,60] with tolerance 0 becomes true only after swapping.
			bool result = false;
			//Determine if the first or last ends of range 1 are between the ends of range 2:
			if ((range1Start + tolerance) >= range2Start && (range1Start - tolerance) <= range2End)
			{
				result = true;
			}
			else if ((range1End - tolerance) <= range2End && (range1End + tolerance) >= range2Start)
			{
				result = true;
			}

				//if the first two checks failed, ranges could still overlap where range1 spans the range2: flop the ranges around and try again!
			else if (!isFlopped)
			{
				// isFlopped set to true stops the recursion after one swap.
				result = RangesIntersect(range2Start, range2End, range1Start, range1End, tolerance, true);
			}

			return result;
		}

		/// <summary>
		/// Special gauge snapper. Snaps single gauge with a single neighbor rect.
		/// </summary>
		/// <param name="snapGauge"></param>
		/// <param name="neighborRect"></param>
		/// <param name="newBounds"></param>
		/// <param name="xAxisSnapped"></param>
		/// <param name="yAxisSnapped"></param>
		private void SnapGauge(BaseGauge snapGauge, RectangleF neighborRect, ref RectangleF newBounds, ref bool xAxisSnapped, ref bool yAxisSnapped, int snapDistance, bool fullSnap)
		{
			// Each axis snaps at most once per move step: callers pass xAxisSnapped and
			// yAxisSnapped back in, so the first neighbour that snaps an axis wins and later
			// neighbours leave it alone.
			bool snapLeft = false;
			bool snapRight = false;
			bool snapCenterX = false;
			// Horizontal snapping needs vertical overlap within snapDistance, unless fullSnap lets
			// any gauge in the whole area count.
			if (!xAxisSnapped && (RangesIntersect(neighborRect.Top, neighborRect.Bottom, newBounds.Top, newBounds.Bottom, snapDistance, false) || fullSnap))
			{
				// we're in the same vertical space - so snap horizontally.
				// center first (so we don't snap to left/right when neighbors are the same size we would have problems snapping to them all)
				if (Math.Abs((newBounds.Left + newBounds.Right) / 2f - (neighborRect.Left + neighborRect.Right) / 2f) < snapDistance)
				{
					// Centre is tried first; e.g. a box from 100 to 200 (centre 150) near a
					// neighbour from 140 to 180 (centre 160) differs by 10 < 15 and moves to
					// 110..210.
					float cx = (neighborRect.Left + neighborRect.Right) / 2f;
					newBounds = RectangleF.FromLTRB(cx - newBounds.Width / 2, newBounds.Top, cx + newBounds.Width / 2, newBounds.Bottom);
					xAxisSnapped = true;
					snapCenterX = true; 
				}
				// snap left:
				else if (Math.Abs(newBounds.Left - neighborRect.Right) < snapDistance)
				{
					// Checked in order: left edge to neighbour's right, left to left, right to
					// left, right to right; the first within snapDistance wins and keeps the
					// width.
					newBounds = RectangleF.FromLTRB(neighborRect.Right, newBounds.Top, neighborRect.Right + newBounds.Width, newBounds.Bottom);
					snapRight = true;
					xAxisSnapped = true;
				}
				else if (Math.Abs(newBounds.Left - neighborRect.Left) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(neighborRect.Left, newBounds.Top, neighborRect.Left + newBounds.Width, newBounds.Bottom);
					xAxisSnapped = true;
					snapLeft = true;
				}
				// snap right
				else if (Math.Abs(newBounds.Right - neighborRect.Left) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(neighborRect.Left - newBounds.Width, newBounds.Top, neighborRect.Left, newBounds.Bottom);
					snapLeft = true;
					xAxisSnapped = true;
				}
				else if (Math.Abs(newBounds.Right - neighborRect.Right) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(neighborRect.Right - newBounds.Width, newBounds.Top, neighborRect.Right, newBounds.Bottom);
					xAxisSnapped = true;
					snapRight = true;
				}
				// One guide is added per snapped axis; fullSnap draws it across the whole control
				// height instead of only the neighbour's span.
				if (snapLeft)
				{
					if (fullSnap)
					{
						this.AlignmentLines.Add(new LineF(neighborRect.Left, 0, neighborRect.Left, Height));

					}
					else
					{
						this.AlignmentLines.Add(new LineF(neighborRect.Left, neighborRect.Top, neighborRect.Left, neighborRect.Bottom));
					}
				}
				else if (snapRight)
				{
					if (fullSnap)
					{
						AlignmentLines.Add(new LineF(neighborRect.Right, 0, neighborRect.Right, Height));
					}
					else
					{
						AlignmentLines.Add(new LineF(neighborRect.Right, neighborRect.Top, neighborRect.Right, neighborRect.Bottom));
					}
				}
				else if (snapCenterX)
				{
					if (fullSnap)
					{
						AlignmentLines.Add(new LineF((neighborRect.Left + neighborRect.Right) / 2f, 0, (neighborRect.Left + neighborRect.Right) / 2f, Height));
					}
					else
					{
						AlignmentLines.Add(new LineF((neighborRect.Left + neighborRect.Right) / 2f, neighborRect.Top, (neighborRect.Left + neighborRect.Right) / 2f, neighborRect.Bottom));
					}
				}
			}
			// Same rules on the vertical axis, using horizontal overlap.
			if (!yAxisSnapped && (RangesIntersect(neighborRect.Left, neighborRect.Right, newBounds.Left, newBounds.Right, snapDistance, false) || fullSnap))
			{
				// we're in the same horizontal space - so snap vertically.
				// center first (so we don't snap to left/right when neighbors are the same size we would have problems snapping to them all)
				bool snapTop = false;
				bool snapBottom = false;
				bool snapCenterY = false;
				// Vertical centre first, then top to neighbour's bottom, top to top, bottom to
				// top, bottom to bottom.
				if (Math.Abs((newBounds.Top + newBounds.Bottom) / 2f - (neighborRect.Top + neighborRect.Bottom) / 2f) < snapDistance)
				{
					float cy = (neighborRect.Top + neighborRect.Bottom) / 2f;
					newBounds = RectangleF.FromLTRB(newBounds.Left, cy - newBounds.Height / 2, newBounds.Right, cy + newBounds.Height / 2);
					yAxisSnapped = true;
					snapCenterY = true;
				}
				//snap top
				else if (Math.Abs(newBounds.Top - neighborRect.Bottom) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(newBounds.Left, neighborRect.Bottom, newBounds.Right, neighborRect.Bottom + newBounds.Height);
					yAxisSnapped = true;
					snapBottom = true;
				}
				else if (Math.Abs(newBounds.Top - neighborRect.Top) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(newBounds.Left, neighborRect.Top, newBounds.Right, neighborRect.Top + newBounds.Height);
					yAxisSnapped = true;
					snapTop = true;
				}
				//snap bottom:
				else if (Math.Abs(newBounds.Bottom - neighborRect.Top) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(newBounds.Left, neighborRect.Top - newBounds.Height, newBounds.Right, neighborRect.Top);
					yAxisSnapped = true;
					snapTop = true;
				}
				else if (Math.Abs(newBounds.Bottom - neighborRect.Bottom) < snapDistance)
				{
					newBounds = RectangleF.FromLTRB(newBounds.Left, neighborRect.Bottom - newBounds.Height, newBounds.Right, neighborRect.Bottom);
					yAxisSnapped = true;
					snapBottom = true;
				}

				// fullSnap guides span the full control width.
				if (snapTop)
				{
					if (fullSnap)
					{
						AlignmentLines.Add(new LineF(0, neighborRect.Top, Width, neighborRect.Top));
					}
					else
					{
						this.AlignmentLines.Add(new LineF(neighborRect.Left, neighborRect.Top, neighborRect.Right, neighborRect.Top));
					}
				}
				else if (snapBottom)
				{
					if (fullSnap)
					{
						AlignmentLines.Add(new LineF(0, neighborRect.Bottom, Width, neighborRect.Bottom));
					}
					else
					{
						this.AlignmentLines.Add(new LineF(neighborRect.Left, neighborRect.Bottom, neighborRect.Right, neighborRect.Bottom));
					}
				}
				else if (snapCenterY)
				{
					if (fullSnap)
					{
						AlignmentLines.Add(new LineF(0, (neighborRect.Top + neighborRect.Bottom) / 2f, Width, (neighborRect.Top + neighborRect.Bottom) / 2f));
					}
					else
					{
						this.AlignmentLines.Add(new LineF(neighborRect.Left, (neighborRect.Top + neighborRect.Bottom) / 2f, neighborRect.Right, (neighborRect.Top + neighborRect.Bottom) / 2f));
					}
				}
			}
		}

        /// <summary>
		/// Moves the currently selected gauge with the mouse.
		/// </summary>
		/// <param name="e"></param>
		void MoveSelected(MouseEventArgs e)
		{
			// Clearing first means only this step's snaps are painted.
			AlignmentLines.Clear();
			// Distance in pixels within which an edge or centre is pulled into line.
			const int snapDistance = 15;
            // Shifts BoundsOrig by the mouse delta, optionally snaps with Ctrl (Shift widens to
            // the whole area), then writes the gauge bounds and relative bounds.
            if (MouseOrig.X != 0 && MouseOrig.Y != 0) //if we don't have a starting point, we can't do anything
			{
				// E.g. press at (200,150) with BoundsOrig at (100,80); the mouse at (230,140)
				// gives delta (30,-10) and a new position of (130,70).
				int deltaX = e.X - MouseOrig.X;
				int deltaY = e.Y - MouseOrig.Y;

				RectangleF newBounds = new RectangleF();

				newBounds.X = BoundsOrig.X + deltaX;
				newBounds.Y = BoundsOrig.Y + deltaY;
				newBounds.Width = SelectedRectangle.Width;
				newBounds.Height = SelectedRectangle.Height;

				if (SelectedGauge != null)
				{
					// check if we are within the snap tolerance:
					if ((ModifierKeys & Keys.Control) == Keys.Control)
					{
						bool snappedX = false;
						bool snappedY = false;
						// Shift together with Ctrl allows snapping to gauges that do not overlap
						// on the other axis.
						bool fullSnap = (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift;
						foreach (BaseGauge gauge in Gauges)
						{
							if (gauge == SelectedGauge)
								continue;
							var rect = new RectangleF(gauge.Bounds.X, gauge.Bounds.Y, gauge.Bounds.Width, gauge.Bounds.Height);
							SnapGauge(this.SelectedGauge, rect, ref newBounds, ref snappedX, ref snappedY, snapDistance, fullSnap);
							// Both axes are fixed, so further neighbours cannot change anything.
							if (snappedX && snappedY)
								break;
						}
						if (snappedY == false || snappedX == false)
						{
							// The control's own edges and centre act as a last neighbour for any
							// axis still unsnapped, e.g. centre snapping can centre a gauge in the
							// control.
							SnapGauge(this.SelectedGauge, new RectangleF(0, 0, this.Width - 1, this.Height - 1), ref newBounds,
								ref snappedX, ref snappedY, snapDistance, fullSnap);
						}
					}
					// Written before EnsureGaugeRectValid, so the highlight can differ from the
					// gauge if that call moves it.
					SelectedRectangle = newBounds;
					SelectedGauge.Bounds = Rectangle.Round(newBounds);
					EnsureGaugeRectValid(SelectedGauge);
				}
				// Relative bounds here come from the layout Bounds.
				foreach (var h in GaugeHolders)
				{
					if (h.Gauge == this.SelectedGauge)
					{
						var rect = new RectangleF(SelectedGauge.Bounds.X, SelectedGauge.Bounds.Y, SelectedGauge.Bounds.Width, SelectedGauge.Bounds.Height);
                        h.RelativeBounds = CalcRelativeBounds(rect);
						break;
					}
				}
				// Logo moves are clamped to containerSize before becoming its new bounds.
				if (this.ShowLogo)
				{
					this.logoImageRelativeBounds = CalcRelativeBounds(GetLogoActualBounds());
					if (IsLogoSelected)
					{
						newBounds = CheckLogoBounds(newBounds);
						SelectedRectangle = newBounds;
						logoImageBounds = newBounds;
					}
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Clamps the logo inside containerSize; the left and top checks win over right and bottom.
		/// E.g. width 300 at X 600 in an 800 px container gives X 500.
		/// </summary>
		private RectangleF CheckLogoBounds(RectangleF newBounds)
		{
			if (newBounds.X <= 0)
			{
				newBounds.X = 0;
			}
			else if (newBounds.X + newBounds.Width >= containerSize.Width)
			{
				newBounds.X = containerSize.Width - newBounds.Width;
			}
			if (newBounds.Y <= 0)
			{
				newBounds.Y = 0;
			}
			else if (newBounds.Y + newBounds.Height >= containerSize.Height)
			{
				newBounds.Y = containerSize.Height - newBounds.Height;
			}
			return newBounds;
		}

		/// <summary>
		/// Ensures all gauges are on-screen after a resize.
		/// </summary>
		public void ValidateAllItems()
		{
			// Pulls every gauge back on screen, then clamps the logo when it is shown.
			foreach (BaseGauge gauge in base.Gauges)
			{
				EnsureGaugeRectValid(gauge);
			}
			if (ShowLogo)
			{
				RectangleF newBounds = CheckLogoBounds(GetLogoActualBounds());
				this.logoImageBounds = newBounds;
			}
		}

		/// <summary>
		/// Ensures that this gauges visible (painted) bounds are on the screen. Moves it if not.
		/// </summary>
		/// <param name="gauge"></param>
		void EnsureGaugeRectValid(BaseGauge gauge)
		{
			// Keeps at least 20 px of the painted shape inside each control edge. When anything
			// changes, the painted shape, not the old layout box, becomes the gauge's new Bounds.
			RectangleF bounds = GetGaugeActualBounds(gauge);
			bool changed = false;
			// E.g. a painted right edge at 10 gives 10 - 20 < 0, so X becomes 20 - width and the
			// right edge lands at 20.
			if (bounds.Right - 20 < 0)
			{
				bounds = new RectangleF(20 - bounds.Width, bounds.Top, bounds.Width, bounds.Height);
				changed = true;
			}
			if (bounds.Bottom - 20 < 0)
			{
				bounds = new RectangleF(bounds.X, 20 - bounds.Height, bounds.Width, bounds.Height);
				changed = true;
			}
			// E.g. a painted left edge at 790 in an 800 px control gives 810 > 800, so the left
			// edge becomes 780.
			if (bounds.Left + 20 > this.Width)
			{
				bounds = new RectangleF(this.Width - REQUIRED_PADDING, bounds.Top, bounds.Width, bounds.Height);
				changed = true;
			}
			if (bounds.Top + 20 > this.Height)
			{
				bounds = new RectangleF(bounds.Left, this.Height - REQUIRED_PADDING, bounds.Width, bounds.Height);
				changed = true;
			}
			// Bounds are written only on change, so a gauge already on screen keeps its layout
			// box.
			if (changed)
			{
				gauge.Bounds = Rectangle.Round(bounds);
			}
		}

		/// <summary>
		/// Supplies the size CheckLogoBounds clamps against; until called it stays empty.
		/// </summary>
		public void SizeWasChanged(System.Drawing.Size size)
		{
			this.containerSize = size;
		}

        /// <summary>
		/// Creates a new gauge of the current add type in this container.
		/// </summary>
		/// <param name="bounds"></param>
		/// <returns></returns>
		public BaseGauge CreateNewGauge(Rectangle bounds)
        {
            // The gauge kind comes from GaugeAddType; the default case creates nothing, registers
            // no holder and returns null.
            BaseGauge gaugeAdded = null;
                switch (GaugeAddType)
                {
                    case GaugeAddType.Circular:
                        gaugeAdded = CreateNewCircularGauge(bounds);
                        break;
                    case GaugeAddType.HalfCircular:
                        gaugeAdded = CreateNewHalfCircularGauge(bounds);
                        break;
                    case GaugeAddType.Digital:
                        gaugeAdded = CreateNewDigitalGauge(bounds);
                        break;
                    case GaugeAddType.LinearVertical:
                        gaugeAdded = CreateNewVerticalLinearGauge(bounds);
                        break;
                    case GaugeAddType.LinearHorizontal:
                        gaugeAdded = CreateNewHorizontalLinearGauge(bounds);
                        break;
                    case GaugeAddType.StateIndicator:
                        gaugeAdded = CreateNewStateIndicatorGauge(bounds);
                        break;
                    default:
                        break;
                }
            // Each created gauge gets a holder, is registered, disables base auto layout and
            // raises OnAfterGaugeAdded.
            if (gaugeAdded != null)
            {
                GaugeHolder h = new GaugeHolder();
                h.Gauge = gaugeAdded;
                // Relative bounds come from the painted shape at creation time.
                h.RelativeBounds = CalcRelativeBounds(GetGaugeActualBounds(gaugeAdded));
                // Preset values for the first two ranges of the first scale, e.g. 80-90 and 90-100
                // for full circles; this relies on the stylizer having created at least two
                // ranges.
                if (GaugeAddType == GaugeAddType.Circular)
                {
                    ((ArcScale) ((CircularGauge) (object) gaugeAdded).Scales[0]).Ranges[0].StartValue = 80.0f;
                    ((ArcScale) ((CircularGauge) (object) gaugeAdded).Scales[0]).Ranges[0].EndValue = 90.0f;
                    ((ArcScale) ((CircularGauge) (object) gaugeAdded).Scales[0]).Ranges[1].StartValue = 90.0f;
                    ((ArcScale) ((CircularGauge) (object) gaugeAdded).Scales[0]).Ranges[1].EndValue = 100.0f;
                }
                if (GaugeAddType == GaugeAddType.HalfCircular)
                {
                    ((ArcScale)((CircularGauge)(object)gaugeAdded).Scales[0]).Ranges[0].StartValue = 75.0f;
                    ((ArcScale)((CircularGauge)(object)gaugeAdded).Scales[0]).Ranges[0].EndValue = 100.0f;
                    ((ArcScale)((CircularGauge)(object)gaugeAdded).Scales[0]).Ranges[1].StartValue = 100.0f;
                    ((ArcScale)((CircularGauge)(object)gaugeAdded).Scales[0]).Ranges[1].EndValue = 125.0f;
                }
                GaugeHolders.Add(h);

                // Stops the base control from rearranging gauges over the user's placement.
                base.AutoLayout = false;

                if (OnAfterGaugeAdded != null)
                {
                    OnAfterGaugeAdded(gaugeAdded);
                }
            }
            return gaugeAdded;
        }

		/// <summary>
		/// base.AddCircularGauge adds the gauge to Gauges; the stylizer shapes it for the given
		/// bounds and the marker is hidden.
		/// </summary>
		private BaseGauge CreateNewCircularGauge(Rectangle bounds)
		{
			CircularGauge gauge = base.AddCircularGauge();
			GaugeStylizer.StylizeCircularGauge(gauge, bounds);
			SetMarkerVisibility(gauge, false);
			return gauge;
		}

		/// <summary>
		/// Same as the full circle but with the half-circular style, which gives it the background
		/// shape recognised when rebuilding and copying.
		/// </summary>
		private BaseGauge CreateNewHalfCircularGauge(Rectangle bounds)
		{
			CircularGauge gauge = base.AddCircularGauge();
			GaugeStylizer.StylizeHalfCircularGauge(gauge, bounds);
			SetMarkerVisibility(gauge, false);
			return gauge;
		}

		/// <summary>
		/// Linear gauges have two markers, both hidden by SetMarkerVisibility.
		/// </summary>
		private BaseGauge CreateNewVerticalLinearGauge(Rectangle bounds)
		{
			LinearGauge gauge = base.AddLinearGauge();
			GaugeStylizer.StylizeVerticalLinearGauge(gauge, bounds);
			SetMarkerVisibility(gauge, false);
			return gauge;
		}

		/// <summary>
		/// Horizontal orientation is what GetGaugeActualBounds and the rebuild code use to tell
		/// this kind apart.
		/// </summary>
		private BaseGauge CreateNewHorizontalLinearGauge(Rectangle bounds)
		{
			LinearGauge gauge = base.AddLinearGauge();
			GaugeStylizer.StylizeHorizontalLinearGauge(gauge, bounds);
			SetMarkerVisibility(gauge, false);
			return gauge;
		}

		/// <summary>
		/// Digital gauges have no markers, so SetMarkerVisibility is not called.
		/// </summary>
		private BaseGauge CreateNewDigitalGauge(Rectangle bounds)
		{
			DigitalGauge gauge = base.AddDigitalGauge();
			GaugeStylizer.StylizeDigitalGauge(gauge, bounds);
			return gauge;
		}

		/// <summary>
		/// State indicators are styled as LEDs; their size ratio comes from the first indicator.
		/// </summary>
		private BaseGauge CreateNewStateIndicatorGauge(Rectangle bounds)
		{
			StateIndicatorGauge gauge = base.AddStateIndicatorGauge();
			GaugeStylizer.StylizeLedGauge(gauge, bounds);
			return gauge;
		}

        /// <summary>
        /// Removes the gauge from both lists, clears the copy reference, disposes the gauge and
        /// clears the selection.
        /// </summary>
        private void DeleteGauge(BaseGauge gauge)
		{
			Gauges.Remove(gauge);
			GaugeHolder holder = null;
			foreach (GaugeHolder h in this.GaugeHolders)
			{
				if (h.Gauge == gauge)
				{
					holder = h;
					break;
				}
			}
			if (holder != null)
			{
				GaugeHolders.Remove(holder);
			}
			// Clearing the reference keeps Ctrl+V from reading a disposed gauge.
			if (CopiedGauge == gauge)
			{
				CopiedGauge = null;
			}
			// The gauge is released here, so callers must not use it afterwards.
			gauge.Dispose();
			gauge = null;
			SelectedGauge = null;
			SelectedRectangle = new Rectangle();
		}

		/// <summary>
		/// Asks with a localized yes/no box; only Yes raises OnBeforeGaugeRemoved and deletes, and
		/// the return value tells whether that happened.
		/// </summary>
		public bool checkForDeleteGauge(BaseGauge gauge)
		{
			bool deleted = false;
			if (XtraMessageBox.Show("Are you sure you want to delete this gauge?".Localize(), "Delete".Localize(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (OnBeforeGaugeRemoved != null) OnBeforeGaugeRemoved(gauge);
				DeleteGauge(gauge);
				deleted = true;
				Invalidate();
			}
			return deleted;
		}

        private void MyDrawReversibleRectangle(PointF MyP1, PointF MyP2)
		{

			// Convert the points to screen coordinates.
			Point p1 = new Point(Convert.ToInt32(MyP1.X), Convert.ToInt32(MyP1.Y));
			Point p2 = new Point(Convert.ToInt32(MyP2.X), Convert.ToInt32(MyP2.Y));
			Rectangle rc = new Rectangle();
			// DrawReversibleFrame works in screen coordinates, so both points are converted first.
			p1 = this.PointToScreen(p1);
			p2 = PointToScreen(p2);
			// Normalize the rectangle.
			if (p1.X < p2.X)
			{
				rc.X = p1.X;
				rc.Width = p2.X - p1.X;
			}
			else
			{
				rc.X = p2.X;
				rc.Width = p1.X - p2.X;
			}
			if (p1.Y < p2.Y)
			{
				rc.Y = p1.Y;
				rc.Height = p2.Y - p1.Y;
			}
			else
			{
				rc.Y = p2.Y;
				rc.Height = p1.Y - p2.Y;
			}

			// Drawing the same reversible frame a second time removes it again.
			ControlPaint.DrawReversibleFrame(rc, Color.Black, FrameStyle.Dashed);

		}

		/// <summary>
		/// Builds a new gauge of the copied gauge's kind and size at LastMousePosition, styled by
		/// the current stylizer; nothing else is copied from the source.
		/// </summary>
		private void CreateCopyOfGauge()
		{
			// Bounds is a struct, so changing r leaves the source gauge where it is.
			var r = CopiedGauge.Bounds;
			r.X = LastMousePosition.X;
			r.Y = LastMousePosition.Y;
			BaseGauge copiedGauge = null;
			// Kind detection matches the rebuild in GaugeAddTheme, including the half-circle check
			// on the background shape.
			if (CopiedGauge is CircularGauge)
			{
				var background = ((CircularGauge)CopiedGauge).BackgroundLayers[0];
				if (background.ShapeType ==
					BackgroundLayerShapeType.CircularHalf270DeviationWithShadow
					|| background.ShapeType ==
					BackgroundLayerShapeType.CircularHalf270Deviation
					|| background.ShapeType ==
					BackgroundLayerShapeType.CircularHalf270Progression)
				{
					copiedGauge = CreateNewHalfCircularGauge(r);
				}
				else
				{
                    copiedGauge = CreateNewCircularGauge(r);
				}
			}
			else if (CopiedGauge is DigitalGauge)
			{
				copiedGauge = CreateNewDigitalGauge(r);
			}
			else if (CopiedGauge is LinearGauge)
			{
				if (((LinearGauge)CopiedGauge).Orientation == ScaleOrientation.Vertical)
				{
					copiedGauge = CreateNewVerticalLinearGauge(r);
				}
				else
				{
					copiedGauge = CreateNewHorizontalLinearGauge(r);
				}
			}
			else if (CopiedGauge is StateIndicatorGauge)
			{
				copiedGauge = CreateNewStateIndicatorGauge(r);
			}
			// Range presets from CreateNewGauge are not applied to copies.
			if (copiedGauge != null)
			{
				GaugeHolder h = new GaugeHolder();
				h.Gauge = copiedGauge;
				h.RelativeBounds = CalcRelativeBounds(GetGaugeActualBounds(copiedGauge));
				GaugeHolders.Add(h);

				base.AutoLayout = false;
				if (OnAfterGaugeAdded != null)
				{
					OnAfterGaugeAdded(copiedGauge);
				}
				// Gets both the source and the new gauge so subscribers can carry over settings.
				if (OnGaugeCopied != null) OnGaugeCopied(CopiedGauge, copiedGauge);
			}
		}

		/// <summary>
		/// Sets the marker visibility for gauges that have markers.
		/// </summary>
		/// <param name="gauge">The gauge.</param>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		public void SetMarkerVisibility(BaseGauge gauge, bool visible)
		{
			// Circular gauges use their first marker; linear gauges use their first two. Other
			// kinds are left unchanged.
			if (gauge is CircularGauge)
			{
				ArcScaleMarker marker = ((DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge)gauge).Markers[0] as ArcScaleMarker;
				if (marker != null)
				{
					marker.Renderable = visible;
					return;
				}
			}
			else if (gauge is LinearGauge)
			{
				LinearScaleMarker marker = ((DevExpress.XtraGauges.Win.Gauges.Linear.LinearGauge)gauge).Markers[0] as LinearScaleMarker;
				if (marker != null)
				{
					marker.Renderable = visible;
				}
				// Reads index 1 directly, so a linear gauge with a single marker would throw here.
				marker = ((DevExpress.XtraGauges.Win.Gauges.Linear.LinearGauge)gauge).Markers[1] as LinearScaleMarker;
				if (marker != null)
				{
					marker.Renderable = visible;
				}
			}
		}

		/// <summary>
		/// Gets the marker visibility for gauges that have markers.
		/// </summary>
		/// <param name="gauge"></param>
		/// <returns></returns>
		public bool GetMarkerVisibility(BaseGauge gauge)
		{
			// False for kinds without markers; for linear gauges only the first marker is read.
			bool result = false;
			if (gauge is CircularGauge)
			{
				ArcScaleMarker marker = ((DevExpress.XtraGauges.Win.Gauges.Circular.CircularGauge)gauge).Markers[0] as ArcScaleMarker;
				if (marker != null)
				{
					result = marker.Renderable;
				}
			}
			else if (gauge is LinearGauge)
			{
				LinearScaleMarker marker = ((DevExpress.XtraGauges.Win.Gauges.Linear.LinearGauge)gauge).Markers[0] as LinearScaleMarker;
				if (marker != null)
				{
					result = marker.Renderable;
				}
			}
			return result;
		}

		/// <summary>
		/// Determines the scale value at the point that was clicked, rounded to two decimals; -1 if nothing was hit.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="scale"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		private double CalculateMouseClickValue(IGaugeContainer container,  IConvertibleScaleEx scale, MouseEventArgs e)
		{
			// Returns -1 when the hit test finds no element.
			double result = -1;
			BasePrimitiveHitInfo info = container.CalcHitInfo(e.Location);
			if (info.Element != null)
			{
				// Converts the hit point into the scale's model space, then to a percent along the
				// scale and to a value rounded to two decimals.
				PointF p = MathHelper.PointToModelPoint(scale as IElement<IRenderableElement>, info.HitPoint);
				float percent = (float) scale.PointToPercent(p);
				result = System.Math.Round((double) ((IConvertibleScale) scale).PercentToValue(percent), 2);
			}
			return result;
		}

		/// <summary>
		/// Updates the first holder of the gauge; does nothing for a gauge that is not registered.
		/// </summary>
		public void SetRelativeBounds(BaseGauge gauge, RectangleF rect)
		{
			foreach (var v in GaugeHolders)
			{
				if (v.Gauge == gauge)
				{
					v.RelativeBounds = rect;
					return;
				}
			}
		}

        /// <summary>
        /// On disposing, releases the component container (which owns the tooltip controller) and
        /// the lazily created pens and brush, and stops the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
				if (gaugeBorderPen != null)
				{
					gaugeBorderPen.Dispose();
					gaugeBorderPen = null;
				}
				if (myHatchBrush != null)
				{
					myHatchBrush.Dispose();
					myHatchBrush = null;
				}
				if (alignmentPen != null)
				{
					alignmentPen.Dispose();
					alignmentPen = null;
				}
				if (gaugeDashedBoundsPen != null)
				{
					gaugeDashedBoundsPen.Dispose();
					gaugeDashedBoundsPen = null;
				}
				// Stopping the timer ends the repaint ticks on a control being torn down.
				editModeTimer.Enabled = false;
            }
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates the component container and the tooltip controller the constructor sets up
		/// afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

	}

}
