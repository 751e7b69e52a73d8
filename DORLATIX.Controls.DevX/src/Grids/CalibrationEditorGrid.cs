/*
 * Hosts a calibration table grid framed by three caption labels (X along the top, Y rotated along
 * the left, Z along the bottom) and lets the axis header values be edited and highlighted.
 * LayoutLabels sizes a corner square from the caption heights, and DisplayRectangle shifts the
 * grid content past that square. An Alt + left drag over row 0 or column 0 header cells selects
 * axis cells. Releasing the mouse opens FormCalibEditorAxisValue, then either writes the values
 * back or asks RestoreStockAxis subscribers for stock values, flashes the cells through a
 * UI-synchronized System.Timers.Timer and raises AxisValuesChanged. FlashCells queues orange pulse
 * animations driven by a Windows Forms timer, and both timers share mAlreadyInModFlashTimer as a
 * reentrancy guard.
 */
namespace DORLATIX.Controls.DevX.Grids
{
    #region System Namespaces 
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Timer = System.Windows.Forms.Timer;
    using Label = DORLATIX.Controls.Labels.RotateLabel;
    #endregion

    #region DORLATIX Namespaces 
    using DORLATIX.Controls.Grids;
    using DORLATIX.Controls.Grids.Cells;
    using DORLATIX.Localization;
    using DORLATIX.Reflash.definition;
    #endregion

    #region Type Definitions 
    /// <summary>
    /// 
    /// </summary>
    public class CalibrationEditorGrid : BasicDevXGrid
    {
        #region Private Declarations

        /// <summary>
        /// 
        /// </summary>
        private bool mBlindMouseCursor;

        /// <summary>
        /// 
        /// </summary>
        private bool mEnableAxisGridCellSelection = false;
        
        /// <summary>
        /// 
        /// </summary>
        private bool mAxisValuesModified = false;

        /// <summary>
        /// 
        /// </summary>
        private Cell[] mSelectedAxisCells;

        /// <summary>
        /// 
        /// </summary>
        private bool mAlreadyInModFlashTimer = false;

        /// <summary>
        /// 
        /// </summary>
        private int mCellsFlashCount = 3;

        /// <summary>
        /// 
        /// </summary>
        private System.Timers.Timer mTmrHeaderModFlash = new System.Timers.Timer();

        /// <summary>
        /// 
        /// </summary>
        private DORLATIX.Controls.Labels.RotateLabel labelX;

        /// <summary>
        /// 
        /// </summary>
        private DORLATIX.Controls.Labels.RotateLabel labelY;

        /// <summary>
        /// 
        /// </summary>
        private DORLATIX.Controls.Labels.RotateLabel labelZ;


        /// <summary>
        /// 
        /// </summary>
        protected Rectangle cornerRect;

        /// <summary>
        /// 
        /// </summary>
        private System.Windows.Forms.Padding headerPadding;

        /// <summary>
        /// 
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 
        /// </summary>
        private System.Windows.Forms.Timer timerCellAnimations;

        /// <summary>
        /// 
        /// </summary>
        public event RestoreStockAxisValuesEventHandler RestoreStockAxis;

        /// <summary>
        /// 
        /// </summary>
        private readonly List<CellAnimationState> cellAnimations = new List<CellAnimationState>();

        /// <summary>
        /// 
        /// </summary>
        private static readonly Color DefaultNodeBackgroundColor = Color.FromArgb(255, 67, 65, 66);

        /// <summary>
        /// 
        /// </summary>
        public static readonly Color DefaultLineColor = Color.FromArgb(255, 1, 224, 254);

        /// <summary>
        /// 
        /// </summary>
        public DevExpress.Utils.ToolTipController toolTipController1;
        #endregion

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public DORLATIX.Reflash.definition.TableDefinitionAdapter MapData { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public eAxisType SelectedAxis { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [Category("Appearance"), Description("Sets the amount of padding within the header labels.")]
        public Padding HeaderPadding
        {
            get
            {
                return headerPadding;
            }
            set
            {
                // Storing the value alone would not move the labels, so LayoutLabels recomputes
                // the corner rectangle and the label bounds from it, and Invalidate repaints the
                // result.
                headerPadding = value;
                LayoutLabels();
                Invalidate();
            }
        }


        /// <summary>
        /// 
        /// </summary>
        [Category("Appearance"), Description("Sets the text for the horizontal header label.")]
        public string XCaption
        {
            get
            {
                return labelX.Text;
            }
            set
            {
                // The previous caption is kept so that a layout pass is forced only when the label
                // goes from empty to non-empty text. OnResize is the method that runs
                // LayoutLabels.
                string oldText = labelX.Text;

                labelX.Text = value;

                // make sure layout is updated when setting caption from empty string
                if (string.IsNullOrEmpty(oldText))
                    OnResize(EventArgs.Empty);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        [Category("Appearance"), Description("Sets the text for the vertical header label.")]
        public string YCaption
        {
            get
            {
                return labelY.Text;
            }
            set
            {
                // As with XCaption, a layout pass through OnResize is forced only when the caption
                // was empty before.
                string oldText = labelY.Text;

                labelY.Text = value;

                // make sure layout is updated when setting caption from empty string
                if (string.IsNullOrEmpty(oldText))
                    OnResize(EventArgs.Empty);
            }
        }


		/// <summary>
		/// 
		/// </summary>
		[Category("Appearance"), Description("Sets the text for the bottom horizontal label.")]
		public string ZCaption
		{
			get
			{
				return labelZ.Text;
			}
			set
			{
				// As with XCaption, a layout pass through OnResize is forced only when the caption
				// was empty before.
				string oldText = labelZ.Text;

				labelZ.Text = value;

				// make sure layout is updated when setting caption from empty string
				if (string.IsNullOrEmpty(oldText))
					OnResize(EventArgs.Empty);
			}
		}



        /// <summary>
        /// 
        /// </summary>
        [Category("Appearance"), Description("Disables the changing of mouse cursor to a hand")]
        public bool BlindMouseCursor
        {
            get
            {
                return mBlindMouseCursor;
            }
            set
            {
                // label_MouseEnter reads this on every hover, and when it is true the labels keep
                // the default cursor.
                mBlindMouseCursor = value;
            }
        }

        /// <summary>
        /// Set to true to enable validating of all cell changed events, or false to disable
        /// this when doing heavy editing of the grid data - i.e. during a load.
        /// </summary>
        public bool AcceptCellChangedEvents { get; set; }
        #endregion


        #region Events


        /// <summary>
        /// 
        /// </summary>
        [Category("Action"), Description("Occurs when the horizontal header label is clicked.")]
        public event MouseEventHandler XLabelClick;


        /// <summary>
        /// 
        /// </summary>
        [Category("Action"), Description("Occurs when the vertical header label is clicked.")]
        public event MouseEventHandler YLabelClick;


        /// <summary>
        /// 
        /// </summary>
        [Category("Action"), Description("Occurs when the bottom horizontal label is clicked.")]
        public event MouseEventHandler ZLabelClick;


        /// <summary>
        /// 
        /// </summary>
        [Category("Action"), Description("Occurs when the Axis (header) values have changed.")]
        public event AxisValueChangedEventHandler AxisValuesChanged;


        /// <summary>
        /// 
        /// </summary>
        public event CellControlClickedEventHandler HeaderCellControlClicked;


        #endregion

        #region Public Methods

        /// <summary>
        /// Flashes the cells that are passed in to help draw the users attention to them.
        /// </summary>
        /// <param name="points">Array of Point (actually a column/row index pair of a cell) to flash.</param>
        public void FlashCells(IEnumerable<Point> points)
        {


            // Builds one flash animation that lasts 1.5 s and alternates every 250 ms.
            // AnimationStart stays DateTime.MinValue so the first timer tick stamps the real
            // start, and the duration counts from that tick rather than from this call.
            CellAnimationState state = new CellAnimationState();
            state.AnimationType = AnimationType.Flash;
            state.Duration = TimeSpan.FromSeconds(1.5);
            // The tick handler enumerates Cells on every tick, looking up each column/row pair
            // with GetCell.
            state.Cells = points;
            state.AnimationStart = DateTime.MinValue;
            state.Interval = TimeSpan.FromMilliseconds(250);
            state.Finished = false;

            // Several animations can be queued at once. Each tick processes all of them and
            // removes each one as soon as it is finished.
            cellAnimations.Add(state);

            // A 10 ms tick replaces the designer's 50 ms interval, so the 250 ms on/off phases are
            // sampled closely.
            timerCellAnimations.Interval = 10;
            timerCellAnimations.Enabled = true;


        }






        /// <summary>
        /// 
        /// </summary>
        /// <param name="values"></param>
        public void SetupEnumEditorMode(Dictionary<string, double> values)
        {
            // Each double is turned into text with ToString, which uses the current culture, so
            // 2.5 becomes "2.5" or "2,5". The keys are already unique because the source is a
            // dictionary.
            Dictionary<string, string> enumVals = new Dictionary<string, string>();
            foreach (var item in values)
            {
                enumVals.Add(item.Key, item.Value.ToString());
            }
            // Replacing TextEditor switches in-cell editing to the enum editor until
            // ExitEnumEditorMode installs a plain DevXTextEditor again.
            var enumEditor = new DORLATIX.Controls.DevX.Grids.Text.DevXEnumTextEditor(this);
            enumEditor.EnumValues = enumVals;
            TextEditor = enumEditor;
        }


        /// <summary>
        /// 
        /// </summary>
        public void ExitEnumEditorMode()
        {
            // Restores the ordinary numeric text editor that SetupEnumEditorMode replaced.
            TextEditor = new DORLATIX.Controls.DevX.Grids.Text.DevXTextEditor(this);
        }



        /// <summary>
        /// Flashes the cells that are passed in to help draw the users attention to them.
        /// </summary>
        /// <param name="cells">Array of cells to flash.</param>
        public void FlashCells(IEnumerable<Cell> cells)
        {
            // The sequence is enumerated twice, once by Count and once by the loop, so it must
            // yield the same cells both times. Each cell becomes a Point with X = column and Y =
            // row, which is the pairing the Point overload passes to GetCell.
            Point[] points = new Point[cells.Count()];

            int i = 0;
            foreach (Cell cell in cells)
                points[i++] = new Point(cell.ColumnIndex, cell.RowIndex);

            FlashCells(points);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerCellAnimations_Tick(
            object sender,
            EventArgs e)
        {
            // This flag is shared with TmrHeaderModFlash_Elapsed. While either handler is running,
            // this tick does nothing, and the animation is picked up again on the next tick.
            if (!mAlreadyInModFlashTimer)
            {
                mAlreadyInModFlashTimer = true;

                if (cellAnimations.Count > 0)
                {
                    // Painting is suspended while many cells are recolored, so all the changes
                    // appear in a single repaint at the end.
                    SuspendPainting();
                    // ToArray takes a snapshot because finished animations are removed from the
                    // list inside this loop.
                    foreach (var animationState in cellAnimations.ToArray())
                    {

                        // The first tick that sees an animation fixes its start time, and all
                        // later elapsed times are measured from it.
                        if (animationState.AnimationStart == DateTime.MinValue)
                            animationState.AnimationStart = DORLATIX.Channels.HighAccuracyTimer.Now;

                        // Flash animation
                        if (animationState.AnimationType == AnimationType.Flash)
                        {
                            // Finished becomes true once the elapsed time reaches Duration, for
                            // example 1.5 s for FlashCells.
                            TimeSpan animationDurationSoFar = DORLATIX.Channels.HighAccuracyTimer.Now - animationState.AnimationStart;
                            animationState.Finished = animationDurationSoFar >= animationState.Duration;

                            // Example: 600 ms into the animation gives 600 / 250 = 2, an even
                            // phase, so the cells are painted orange. At 300 ms the phase is 1,
                            // which is odd, so normal coloring comes back. Orange covers 0–249,
                            // 500–749 and 1000–1249 ms, which gives three pulses before the end at
                            // 1.5 s.
                            int ticks = (int)(animationDurationSoFar.TotalMilliseconds / animationState.Interval.TotalMilliseconds);

                            // A finished animation always takes the restore branch, so its cells
                            // never stay orange after the last tick.
                            if (!animationState.Finished && ticks % 2 == 0)
                            {
                                foreach (var point in animationState.Cells)
                                {
                                    // Points that yield no cell are skipped by the null check, so
                                    // coordinates outside the current grid do nothing.
                                    Cell cell = (Cell)GetCell(point.X, point.Y);

                                    if (cell != null)
                                    {

                                        // The orange value coloring overwrites the cell's normal
                                        // coloring, and the else branch brings the normal coloring
                                        // back with RefreshValueColoring.
                                        cell.ValueColoring = new ValueColoringData(Color.Orange, Color.Orange, 255);
                                    }
                                }
                            }
                            else
                            {
                                foreach (var point in animationState.Cells)
                                {
                                    Cell cell = (Cell)GetCell(point.X, point.Y);

                                    if (cell != null)
                                    {
                                        // Recomputes the cell's value coloring from its value,
                                        // which undoes the orange from the even phases.
                                        RefreshValueColoring(cell.ColumnIndex, cell.RowIndex);
                                    }

                                }
                            }
                        }

                        // remove the animation if it is finished
                        if (animationState.Finished)
                            cellAnimations.Remove(animationState);
                    }

                }
                else
                {
                    // With no animations left the timer turns itself off, and FlashCells enables
                    // it again when new cells are queued.
                    timerCellAnimations.Enabled = false;
                }

                // ResumePainting without layout plus a single Invalidate produce one repaint for
                // every cell changed in this tick.
                ResumePainting(performLayout: false);
                Invalidate();
                mAlreadyInModFlashTimer = false;
            }
        }
        #endregion


        #region Constructors

        /// <summary>
        /// 
        /// </summary>
        public CalibrationEditorGrid()
        {
            // Layout and painting stay suspended until all three labels exist and the colors are
            // set, so no layout pass runs while the control is half built.
            SuspendLayout();
            SuspendPainting();

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Initialize
            cornerRect = new Rectangle();

            //Enable Double Buffering for smooth flicker free drawing
            DoubleBuffered = true;

            // so long as this is here so it will always get reset back to default 
            // when form displays
            LookAndFeel.StyleChanged += LookAndFeel_StyleChanged;

            //
            // labelX
            //
            labelX = new DORLATIX.Controls.Labels.RotateLabel();
            // Parenting makes the label a child control of the grid. AutoSize is off because
            // LayoutLabels sets its bounds explicitly.
            labelX.Parent = this;
            labelX.AutoSize = false;
            labelX.Text = "X " + "Label".Localize();
            labelX.MouseEnter += new EventHandler(label_MouseEnter);
            labelX.MouseLeave += new EventHandler(label_MouseLeave);
            // XLabelClick is raised from MouseDown, not Click, so it fires as soon as any button
            // is pressed on the label.
            labelX.MouseDown += new MouseEventHandler(labelX_Click);

            //
            // labelY
            //
            labelY = new DORLATIX.Controls.Labels.RotateLabel();
            labelY.Parent = this;
            labelY.AutoSize = false;
            labelY.Text = "Y " + "Label".Localize();
            // A 270° rotation makes the Y caption read vertically along the left edge.
            labelY.Angle = 270f;
            labelY.MouseEnter += new EventHandler(label_MouseEnter);
            labelY.MouseLeave += new EventHandler(label_MouseLeave);
            labelY.MouseDown += new MouseEventHandler(labelY_Click);


			//
			// labelZ
			//
			labelZ = new DORLATIX.Controls.Labels.RotateLabel();
			labelZ.Parent = this;
			labelZ.AutoSize = false;
			labelZ.Text = "Z " + "Label".Localize();
			labelZ.MouseEnter += new EventHandler(label_MouseEnter);
			labelZ.MouseLeave += new EventHandler(label_MouseLeave);
			// The Z label raises ZLabelClick on MouseDown and shares the hover cursor handlers
			// with the other two labels.
			labelZ.MouseDown += new MouseEventHandler(labelZ_Click);

			//
			// CalibrationEditorGrid
			//
			Padding = new System.Windows.Forms.Padding(2);
            // Together with the Padding of 2 set just above, which replaces the 4 from
            // InitializeComponent, this gives LayoutLabels its default margins.
            this.headerPadding = new System.Windows.Forms.Padding(2);

            // performLayout: true runs OnLayout and therefore LayoutLabels, now that all the
            // labels exist.
            ResumeLayout(performLayout: true);

            // we don't want to use the theme style by default since the editor has a fixed custom color scheme
            // - this means that if (in the designer) you change the skin or theme in Visual Studio the editor
            //   will not change color which is what we want!
            BackColor = SystemColors.Control;
            ForeColor = SystemColors.ControlText;
            // Setting Font raises OnFontChanged, which copies the font to the three labels and
            // lays them out again.
            Font = new Font("Tahoma", 9.75F);
            // ApplyColors acts only when a skin style is active, and in that case it overwrites
            // the colors just set.
            ApplyColors();

            // SynchronizingObject makes the System.Timers.Timer raise Elapsed on this control's UI
            // thread, so the handler can change cell state and call Invalidate directly.
            mTmrHeaderModFlash.SynchronizingObject = this;
            mTmrHeaderModFlash.Elapsed += TmrHeaderModFlash_Elapsed;

            // Bulk cell edits from the base grid are screened here for changes to axis header
            // cells.
            base.MultipleCellValuesChanged += CalibrationEditorGrid_MultipleCellValuesChanged;
            cells.FixedPrecision = true;
            cells.ShowTrailingZeros = true;

            // Pairs with the SuspendPainting call at the start of the constructor.
            ResumePainting();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalibrationEditorGrid_MultipleCellValuesChanged(object sender, MultipleCellValuesChangedEventArgs e)
        {
            // When AcceptCellChangedEvents is false, for example during a bulk load, axis changes
            // raise nothing.
            if (AcceptCellChangedEvents)
            {
                // if an X (main row) axis value has changed...
                Cell[] xCells = e.CellsChanged.Where(c => c.ColumnIndex > 0
                    && c.RowIndex == 0
                    && c.OriginalValue != c.Value
                ).Select(
                    c => cells.GetCell(c.ColumnIndex, c.RowIndex)
                ).ToArray();

                // Row 0 past column 0 holds the X axis values, and column 0 past row 0 holds the Y
                // axis values. The corner cell (0,0) and the body cells belong to neither.
                // Example: changes at (3,0), (0,2) and (2,2) give xCells = [(3,0)] and yCells =
                // [(0,2)], and (2,2) is ignored. Cells whose value equals OriginalValue are
                // dropped, and each change is mapped back to the grid's own cell through
                // cells.GetCell.
                Cell[] yCells = e.CellsChanged.Where(c => c.ColumnIndex == 0
                    && c.RowIndex > 0
                    && c.OriginalValue != c.Value
                ).Select(
                    c => cells.GetCell(c.ColumnIndex, c.RowIndex)
                ).ToArray();

                // X and Y changes raise AxisValuesChanged separately, so each event carries cells
                // from a single axis.
                if (xCells.Length > 0)
                    OnAxisValueChanged(new AxisValueChangedEventArgs(xCells));
                if (yCells.Length > 0)
                    OnAxisValueChanged(new AxisValueChangedEventArgs(yCells));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Colors are applied again at load so that the skin in effect when the control is
            // shown is used, before the base load logic runs.
            ApplyColors();

            base.OnLoad(e);
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            // This is set when the click is consumed here as an axis-header action, which keeps
            // the base grid from also handling it as a normal cell click.
            bool mouseDownFromHeaderCorner = false;

            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Create the grid point in virtual coordinates based
                    // on the position of the mouse over the grid control.
                    Point virtualPoint = this.PointToVirtual(e.Location);

                    // Get the corresponding grid cell based on the virtual point.
                    Cell gridCell = this.cells.GetCell(virtualPoint);

                    // Get clicked on a header cell
                    if (gridCell != null)
                    {
                        // Alt + left click on a header cell starts axis value editing. The
                        // previous selection is cleared and repainted first so that only axis
                        // cells end up selected.
                        if (gridCell.Kind == CellKind.Header && Control.ModifierKeys == Keys.Alt)
                        {
                            cells.DeselectAll();
                            Refresh();

                            // This is true when exactly one of row or column is 0, which means an
                            // axis header but not the corner cell (0,0). An Alt click on the
                            // corner reaches the base handler after the selection has already been
                            // cleared.
                            if ((gridCell.RowIndex == 0) != (gridCell.ColumnIndex == 0))
                            {
                                bool virtualAxisOrReadOnly = false;
                                //  We can only edit the axis values of virtual ecu table types. If there are
                                //  virtual axes and the ReadOnly flag is true, prompt that the user
                                //  cannot modify the axis values.
                                if (gridCell.RowIndex > 0)
                                {
                                    // MapData must be set before an axis header is Alt-clicked
                                    // here. A virtual axis or a read-only axis both block editing.
                                    if (MapData.Y_Axis.VirtualAxis || MapData.Y_Axis.ReadOnly)
                                        virtualAxisOrReadOnly = true;
                                }
                                else if (gridCell.ColumnIndex > 0)
                                {
                                    if (MapData.X_Axis.VirtualAxis || MapData.X_Axis.ReadOnly)
                                        virtualAxisOrReadOnly = true;
                                }

                                if (!virtualAxisOrReadOnly)
                                {
                                    // Selecting the cell and raising mEnableAxisGridCellSelection
                                    // lets OnMouseMove extend the selection and OnMouseUp open the
                                    // editing dialog.
                                    gridCell.State.Selected = true;
                                    mEnableAxisGridCellSelection = true;
                                }
                                else
                                {

                                    // A read-only axis only gets a message. The click is still
                                    // consumed, because the flag below is set in both branches.
                                    DevExpress.XtraEditors.XtraMessageBox.Show(this, "This axis is read-only. It cannot be edited because it is not saved within the ECU.".Localize(), 
                                        "",
                                        MessageBoxButtons.OK, 
                                        MessageBoxIcon.Information);
                                }

                                mouseDownFromHeaderCorner = true;
                            }
                        }
                        else
                            if (gridCell.Kind == CellKind.Header && Control.ModifierKeys == Keys.Control)
                        {
                            // Ctrl + left click on any header cell, the corner included, is passed
                            // to HeaderCellControlClicked subscribers as column and row indexes
                            // and never reaches the base grid.
                            mouseDownFromHeaderCorner = true;

                            if (HeaderCellControlClicked != null)
                                HeaderCellControlClicked(this, new DataGridViewCellEventArgs(gridCell.ColumnIndex, gridCell.RowIndex));
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as an InvalidOperationException that carries only the
                // original message.
                throw new InvalidOperationException(ex.Message);
            }

            // Only clicks that were not consumed above get the base grid's selection and editing
            // behavior.
            if (!mouseDownFromHeaderCorner)
                base.OnMouseDown(e);
        }



        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While an axis selection drag is active, every axis header cell the pointer passes
            // over is added to the selection. Cells are never deselected during the drag, and body
            // cells and the corner are ignored.
            if (mEnableAxisGridCellSelection)
            {
                try
                {
                    // Create the grid point in virtual coordinates based
                    // on the position of the mouse over the grid control.
                    Point virtualPoint = this.PointToVirtual(e.Location);

                    // Get the corresponding grid cell based on the virtual point.
                    Cell gridCell = this.cells.GetCell(virtualPoint);
                    if (gridCell != null)
                    {
                        if (gridCell.Kind == CellKind.Header && ((gridCell.RowIndex == 0) != (gridCell.ColumnIndex == 0)))
                        {
                            gridCell.State.Selected = true;
                            Invalidate();
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(ex.Message);
                }
            }

            // The base grid receives the move in either case.
            base.OnMouseMove(e);
        }



        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only a release that ends an Alt-started axis selection opens the dialog. Every other
            // release goes to the base grid.
            if (mEnableAxisGridCellSelection)
            {
                try
                {
                    // GetSelected returns the cells marked during the mouse-down and drag, in the
                    // grid's own order.
                    mSelectedAxisCells = cells.GetSelected();
                    if (mSelectedAxisCells != null)
                    {
                        if (mSelectedAxisCells.Length > 0)
                        {
                            using (FormCalibEditorAxisValue dlg = new FormCalibEditorAxisValue())
                            {
                                // The dialog receives the current values in the order GetSelected
                                // returned the cells, and its results are written back by that
                                // same index.
                                float[] values = new float[mSelectedAxisCells.Length];
                                for (int valuesIndex = 0; valuesIndex < values.Length; valuesIndex++)
                                {
                                    values[valuesIndex] = mSelectedAxisCells[valuesIndex].Value;
                                }

                                // The axis comes from the first selected cell: row 0 means X and
                                // anything else means Y. The dialog's precision follows that axis,
                                // even when the selection also contains cells of the other axis.
                                SelectedAxis = (mSelectedAxisCells[0].RowIndex == 0) ? eAxisType.X : eAxisType.Y;
                                dlg.SelectedAxis = SelectedAxis;
                                dlg.Precision = (SelectedAxis == eAxisType.X) ? AxisPrecision_X : AxisPrecision_Y;
                                dlg.MapData = MapData;
                                dlg.Values = values;

                                // Highlight the selected cells
                                foreach (Cell gridCell in mSelectedAxisCells)
                                    if (gridCell.Kind == CellKind.Header && ((gridCell.RowIndex == 0) != (gridCell.ColumnIndex == 0)))
                                        gridCell.State.Selected = true;
                                // Axis header cells are marked selected again before the modal
                                // dialog opens, so they stay highlighted behind it.
                                Invalidate();

                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    // RestoreStock passes the cells and the axis to
                                    // RestoreStockAxis subscribers, which supply the stock values.
                                    // With no subscriber, nothing changes and neither the flash
                                    // nor the event follows.
                                    if (dlg.RestoreStock)
                                    {
                                        if (RestoreStockAxis != null)
                                        {
                                            RestoreStockAxis(this, mSelectedAxisCells, dlg.SelectedAxis);
                                            mAxisValuesModified = true;

                                            // The first flash step comes after 200 ms.
                                            // TmrHeaderModFlash_Elapsed then toggles the selection
                                            // 5 times at 100 ms intervals.
                                            mTmrHeaderModFlash.Interval = 200;
                                            mCellsFlashCount = 5;
                                            mTmrHeaderModFlash.Start();
                                            OnAxisValueChanged(new AxisValueChangedEventArgs(mSelectedAxisCells));
                                        }
                                    }
                                    else
                                    {
                                        if (dlg.Values.Length > 0)
                                        {
                                            // Values beyond the number of selected cells are
                                            // ignored, and cells without a matching value keep
                                            // their old values. Example: 3 cells and 2 values
                                            // update only the first two cells.
                                            for (int valueIndex = 0; valueIndex < dlg.Values.Length; valueIndex++)
                                            {
                                                if (valueIndex < mSelectedAxisCells.Length)
                                                {
                                                    cells.SetValue(mSelectedAxisCells[valueIndex].ColumnIndex, mSelectedAxisCells[valueIndex].RowIndex, dlg.Values[valueIndex]);
                                                    mAxisValuesModified = true;
                                                }
                                            }

                                            // mAxisValuesModified is set only inside the index
                                            // check, so the flash and the event happen only when
                                            // at least one value was written.
                                            if (mAxisValuesModified)
                                            {
                                                mTmrHeaderModFlash.Interval = 200; // Interval = time before the first blink
                                                mCellsFlashCount = 5; // Number of total "flash/hide" to see for the user
                                                mTmrHeaderModFlash.Start();

                                                OnAxisValueChanged(new AxisValueChangedEventArgs(mSelectedAxisCells));
                                            }
                                        }
                                    }
                                }
                                else
                                    cells.DeselectAll();
                            }
                        }
                        // Repaints whether the dialog was accepted or cancelled, so the selection
                        // or the deselection shows at once.
                        Invalidate();
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(ex.Message);
                }
            }
            else
            {
                base.OnMouseUp(e);
            }

            // Cleared after every release so the next mouse-down starts a fresh decision.
            mEnableAxisGridCellSelection = false;
        }



        private void TmrHeaderModFlash_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // This flag is shared with the cell animation tick. If it is set, this Elapsed is
            // dropped without stopping the timer, so the timer fires again after its interval.
            if (mAlreadyInModFlashTimer)
                return;
            mAlreadyInModFlashTimer = true;

            // The timer is stopped during each step and restarted only when another toggle
            // remains, so steps never overlap.
            mTmrHeaderModFlash.Stop();

            try
            {
                // Example with mCellsFlashCount = 5 and the cells selected: five steps toggle the
                // state selected → unselected → selected → unselected → selected → unselected
                // while the count goes from 5 to 0. The sixth Elapsed takes the else branch.
                if (mAxisValuesModified && mCellsFlashCount > 0)
                {
                    foreach (Cell gridCell in mSelectedAxisCells)
                        if (gridCell.Kind == CellKind.Header && ((gridCell.RowIndex == 0) != (gridCell.ColumnIndex == 0)))
                            gridCell.State.Selected = (gridCell.State.Selected) ? false : true;
                    mCellsFlashCount--;
                    // Steps after the first come 100 ms apart, which is faster than the 200 ms
                    // delay before the first step.
                    mTmrHeaderModFlash.Interval = 100;
                    mTmrHeaderModFlash.Start();
                }
                else
                {
                    // In the final step the modified flag is cleared and every axis header cell is
                    // left unselected. The timer then stays stopped until the next edit.
                    mTmrHeaderModFlash.Stop();
                    mAxisValuesModified = false;

                    foreach (Cell gridCell in mSelectedAxisCells)
                        if (gridCell.Kind == CellKind.Header && ((gridCell.RowIndex == 0) != (gridCell.ColumnIndex == 0)))
                            gridCell.State.Selected = false;
                }

            }
            catch (Exception ex)
            {
                // The flag is cleared before rethrowing so that later ticks of either timer are
                // not blocked.
                mAlreadyInModFlashTimer = false;
                throw new InvalidOperationException(ex.Message);
            }

            // Repaints so that the toggled selection state becomes visible.
            Invalidate();
            mAlreadyInModFlashTimer = false;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAxisValueChanged(AxisValueChangedEventArgs e)
        {
            // Raised for direct edits in OnMouseUp and for bulk edits that
            // CalibrationEditorGrid_MultipleCellValuesChanged detects.
            if (AxisValuesChanged != null)
                AxisValuesChanged(this, e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnXLabelClick(MouseEventArgs e)
        {
            // Copying the delegate to a local first means a subscriber detaching between the null
            // check and the call cannot cause a null invocation.
            MouseEventHandler handler = XLabelClick;

            if (handler != null)
                handler(this, e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnYLabelClick(MouseEventArgs e)
        {
            MouseEventHandler handler = YLabelClick;

            if (handler != null)
                handler(this, e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnZLabelClick(MouseEventArgs e)
        {
            MouseEventHandler handler = ZLabelClick;

            if (handler != null)
                handler(this, e);
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelX_Click(
            object sender,
            MouseEventArgs e
        )
        {
            // Forwards the label's MouseDown so that derived classes can override OnXLabelClick.
            OnXLabelClick(e);
        }



        private void labelY_Click(
            object sender,
            MouseEventArgs e
        )
        {
            // Forwards the label's MouseDown so that derived classes can override OnYLabelClick.
            OnYLabelClick(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelZ_Click(
            object sender,
            MouseEventArgs e
        )
        {
            // Forwards the label's MouseDown so that derived classes can override OnZLabelClick.
            OnZLabelClick(e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_MouseEnter(
            object sender,
            EventArgs e
        )
        {
            // Hovering any of the three labels shows a hand cursor unless BlindMouseCursor is set.
            // label_MouseLeave always restores the default cursor.
            if(!mBlindMouseCursor)
                (sender as System.Windows.Forms.Label).Cursor = Cursors.Hand;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_MouseLeave(
            object sender,
            EventArgs e
        )
        {
            (sender as System.Windows.Forms.Label).Cursor = Cursors.Default;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackColorChanged(
            EventArgs e
            )
        {
            // The labels are null until the constructor creates them after InitializeComponent, so
            // color changes raised earlier skip them. After that, the labels follow the grid's
            // background.
            if (labelX != null)
                labelX.BackColor = BackColor;

            if (labelY != null)
                labelY.BackColor = BackColor;


			if (labelZ != null)
				labelZ.BackColor = BackColor;

			base.OnBackColorChanged(e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged(
            EventArgs e
            )
        {
            // Keeps the label text color in step with the grid. The null checks cover changes
            // raised before the labels exist.
            if (labelX != null)
                labelX.ForeColor = ForeColor;

            if (labelY != null)
                labelY.ForeColor = ForeColor;

			if (labelZ != null)
				labelZ.ForeColor = ForeColor;

			base.OnForeColorChanged(e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            // The labels follow the grid font, and their text heights set the corner size in
            // LayoutLabels.
            if (labelX != null)
                labelX.Font = Font;

            if (labelY != null)
                labelY.Font = Font;

			if (labelZ != null)
				labelZ.Font = Font;

			OnResize(EventArgs.Empty); // need to call resize to make font change take effect! (because autosize property of rotate labels is false)

            base.OnFontChanged(e);
        }


        /// <summary>
        /// When overridden in a derived class, positions child controls by using the current layout properties to display.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // The labels and cornerRect are updated before the base layout runs.
            LayoutLabels();

            base.OnLayout(e);
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // A resize changes the label widths and heights, so the labels are laid out again on
            // every resize.
            LayoutLabels();

            base.OnResize(e);
        }


        /// <summary>
        /// Sets the area to display control content.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                // Example: with cornerRect = (4, 4, 20, 20), Right and Bottom are both 24. The
                // content area moves 24 px right and 24 px down and shrinks by 24 px in each
                // dimension. Nothing is shifted while either rectangle is still empty.
                Rectangle displayRectangle = base.DisplayRectangle;

                if (displayRectangle != new Rectangle())
                {
                    if (cornerRect != new Rectangle())
                    {
                        displayRectangle.X += cornerRect.Right;
                        displayRectangle.Y += cornerRect.Bottom;
                        displayRectangle.Width -= cornerRect.Right;
                        displayRectangle.Height -= cornerRect.Bottom;
                    }
                }

                return displayRectangle;
            }
        }




        /// <summary>
        /// 
        /// </summary>
        protected void LayoutLabels()
        {
            // Layout is skipped until the X and Y labels exist.
            if (labelX != null && labelY != null)
            {
                float headerSize = 0;
                // The corner square is sized from the taller of the X and Y caption heights. The Z
                // caption is not measured.
                Size textSizeX = TextRenderer.MeasureText(labelX.Text, labelX.Font);
                Size textSizeY = TextRenderer.MeasureText(labelY.Text, labelY.Font);

                headerSize = Math.Max(textSizeX.Height, headerSize);
                headerSize = Math.Max(textSizeY.Height, headerSize);

                // Example with Padding 2, headerPadding 2 and a 16 px text height: cornerRect =
                // (4, 4, 20, 20), so the X label starts at left 24 with height 20, and the Y label
                // starts at top 24 with width 20.
                cornerRect.X = Padding.Top + headerPadding.Top;
                cornerRect.Y = Padding.Left + headerPadding.Left;
                cornerRect.Width = headerPadding.Horizontal + (int)headerSize;
                cornerRect.Height = headerPadding.Vertical + (int)headerSize;

                labelX.Top = Padding.Top + headerPadding.Top;
                labelX.Left = cornerRect.Left + cornerRect.Width;
                labelX.Height = cornerRect.Height;
                // The X label takes the rest of the top edge to the right of the corner, less the
                // outer and header padding. With the example values the width is
                // ClientRectangle.Width − 28.
                labelX.Width = ClientRectangle.Width - cornerRect.Width - Padding.Horizontal - headerPadding.Horizontal;

                labelY.Top = cornerRect.Bottom;
                // The Y label runs down the left edge below the corner and is as wide as the
                // corner square.
                labelY.Left = Padding.Left + headerPadding.Top;
                labelY.Width = cornerRect.Width;
                labelY.Height = ClientRectangle.Height - cornerRect.Height - Padding.Vertical - headerPadding.Vertical;


				// The Z label sits along the bottom edge, lined up horizontally with the X label
				// and with the same height and width.
				labelZ.Top = ClientRectangle.Height - cornerRect.Height;
				labelZ.Left = cornerRect.Left + cornerRect.Width;
				labelZ.Height = cornerRect.Height;
				labelZ.Width = ClientRectangle.Width - cornerRect.Width - Padding.Horizontal - headerPadding.Horizontal;
			}
		}

        #region System Colors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LookAndFeel_StyleChanged(object sender, EventArgs e)
        {
            // A skin or style change re-runs ApplyColors so the labels and background follow the
            // new skin.
            ApplyColors();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="skin"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        private Color MapSystemColor(DevExpress.Skins.Skin skin, Color color)
        {
            // System colors such as SystemColors.Control are resolved through the skin, and any
            // other color is returned unchanged.
            if (color.IsSystemColor)
                return skin.GetSystemColor(color);
            else
                return color;
        }


        /// <summary>
        /// 
        /// </summary>
        protected virtual void ApplyColors()
        {
            // When a skin is active, use the skin's colors for the header labels and the background.
            if (LookAndFeel.Style == DevExpress.LookAndFeel.LookAndFeelStyle.Skin)
            {
                // Outside skin mode nothing is changed, so the colors set in the constructor
                // remain.
                var skin = DevExpress.Skins.GridSkins.GetSkin(LookAndFeel);

                // apply common colors for all skins
                Color labelForeColor = MapSystemColor(skin.CommonSkin, SystemColors.ControlText);
                Color bgColor = MapSystemColor(skin.CommonSkin, SystemColors.Control);

                labelX.ForeColor = labelForeColor;
                labelY.ForeColor = labelForeColor;
				labelZ.ForeColor = labelForeColor;
				labelX.BackColor = bgColor;
                labelY.BackColor = bgColor;
				labelZ.BackColor = bgColor;
				// Setting BackColor also raises OnBackColorChanged, which copies the color to the
				// labels once more.
				BackColor = bgColor;
            }
        }
        #endregion

        #region Grid Tooltips
        private void toolTipController1_CustomDraw(object sender, DevExpress.Utils.ToolTipControllerCustomDrawEventArgs e)
        {
            // Without CustomTooltipInfo the tooltip is drawn the default way. With it, setting
            // Handled suppresses the default drawing and everything below paints the tooltip.
            if (CustomTooltipInfo != null)
            {
                e.Handled = true;

                // make it all gray background
                e.Cache.Graphics.FillRectangle(Cache.GetBrush(Color.FromArgb(255, 131, 131, 131)), e.Bounds);

                Pen cellPen = Cache.GetPen(DefaultLineColor, 1, DashStyle.Solid);
                Brush cellBrush = Brushes.White;
                // The indicator color shows the sign of Difference: green above zero, red below
                // zero, and white at exactly zero.
                if (CustomTooltipInfo.Difference>0.0)
                {
					cellBrush = Cache.GetBrush(Color.LawnGreen);
                }
                else if (CustomTooltipInfo.Difference < 0.0)
                {
					cellBrush = Cache.GetBrush(Color.Red);
                }
                // Subtracting 1 from the width and height keeps the right and bottom border lines
                // inside the bounds.
                e.Cache.Graphics.DrawRectangle(cellPen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
                SizeF textSize = e.Cache.Graphics.MeasureString(CustomTooltipInfo.StockString, e.ShowInfo.Appearance.Font);
                // The stock string fills the first text-height band at the top of the tooltip,
                // centred both ways.
                RectangleF strRect = new RectangleF(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, textSize.Height);
                StringFormat format = new StringFormat(StringFormat.GenericTypographic);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Cache.Graphics.DrawString(CustomTooltipInfo.StockString, e.ShowInfo.Appearance.Font, Brushes.WhiteSmoke, strRect, format);

                // two lines
                // draw the difference of the stock
                RectangleF strDiffRect = new RectangleF(e.Bounds.Left, strRect.Bottom, e.Bounds.Width, textSize.Height);
                e.Cache.Graphics.DrawString(CustomTooltipInfo.DifferenceString, e.ShowInfo.Appearance.Font, Brushes.WhiteSmoke, strDiffRect, format);
                // The indicator bar starts a third of the way across, is a third as wide, and
                // fills the space below the difference line with a 2 px gap above and below.
                // Example: bounds 150 wide with 60 px left below the text give a bar at x 49.5
                // that is 49.5 wide and 56 high.
                RectangleF strDiffColIndcator = new RectangleF(e.Bounds.Width * 0.33f, strDiffRect.Bottom + 2, e.Bounds.Width * 0.33f, e.Bounds.Bottom - strDiffRect.Bottom - 4);
                e.Cache.Graphics.FillRectangle(cellBrush, strDiffColIndcator);
                
            }
        }
        /// <summary>
        /// Its StockString, DifferenceString and Difference drive the custom tooltip drawing, and
        /// null falls back to the default drawing.
        /// </summary>
        public CustomDiffTooltipDisplayInfo CustomTooltipInfo { get; set; }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handlers are detached so that neither the LookAndFeel nor the flash timer
                // calls back into a disposed control.
                mTmrHeaderModFlash.Elapsed -= TmrHeaderModFlash_Elapsed;
                LookAndFeel.StyleChanged -= LookAndFeel_StyleChanged;
                if (timerCellAnimations != null)
                {
                    // The animation timer is unhooked, disposed and set to null, so a repeated
                    // Dispose skips this block.
                    timerCellAnimations.Tick -= timerCellAnimations_Tick;
                    timerCellAnimations.Dispose();
                    timerCellAnimations = null;
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base grid releases its own resources last.
            base.Dispose(disposing);
        }

        #region Component Designer Generated Code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.timerCellAnimations = new System.Windows.Forms.Timer();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController();
			this.SuspendLayout();
			//
			// timerCellAnimations
			//
			this.timerCellAnimations.Interval = 50;
			this.timerCellAnimations.Tick += new System.EventHandler(this.timerCellAnimations_Tick);
			//
			// toolTipController1
			//
			this.toolTipController1.Appearance.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolTipController1.Appearance.Options.UseFont = true;
			this.toolTipController1.AutoPopDelay = 50000;
			this.toolTipController1.CloseOnClick = DevExpress.Utils.DefaultBoolean.False;
			this.toolTipController1.InitialDelay = 1;
			this.toolTipController1.KeepWhileHovered = true;
			this.toolTipController1.ReshowDelay = 1000000;
			this.toolTipController1.CustomDraw += new DevExpress.Utils.ToolTipControllerCustomDrawEventHandler(this.toolTipController1_CustomDraw);
			//
			// Appearance.Cells
			//
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).BackColor = System.Drawing.SystemColors.Window;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).BackColor2 = System.Drawing.Color.Empty;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).BorderColor = System.Drawing.SystemColors.Control;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).Font = new System.Drawing.Font("Tahoma", 8.25F);
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).ForeColor = System.Drawing.SystemColors.ControlText;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Cells)).Opacity = 255;
			//
			// Appearance.CellTarget
			//
			this.Appearance.CellTarget.BorderColor = System.Drawing.SystemColors.HotTrack;
			this.Appearance.CellTarget.Color = System.Drawing.SystemColors.ControlText;
			this.Appearance.CellTarget.HeaderIndicatorSize = new System.Drawing.Size(8, 12);
			this.Appearance.CellTarget.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
			this.Appearance.CellTarget.ShadowOffset = 2;
			this.Appearance.CellTarget.ShowIndicator = true;
			this.Appearance.CellTarget.TargetIndicatorSize = new System.Drawing.Size(30, 30);
			this.Appearance.CellTarget.TargetIndicatorWidth = 6;
			//
			// Appearance.CellTracing
			//
			this.Appearance.CellTracing.BorderColor = System.Drawing.SystemColors.HotTrack;
			this.Appearance.CellTracing.CellTraceReticleLineThickness = 1;
			this.Appearance.CellTracing.Color = System.Drawing.SystemColors.ControlText;
			this.Appearance.CellTracing.DotDiameter = 5;
			this.Appearance.CellTracing.IndicatorSize = new System.Drawing.Size(8, 12);
			this.Appearance.CellTracing.LineColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.CellTracing.LineWidth = 1;
			this.Appearance.CellTracing.LiveIndicatorSize = new System.Drawing.Size(15, 15);
			this.Appearance.CellTracing.LiveIndicatorWidth = 3;
			this.Appearance.CellTracing.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
			this.Appearance.CellTracing.ShadowOffset = 2;
			this.Appearance.CellTracing.ShowDots = true;
			this.Appearance.CellTracing.ShowIndicator = true;
			this.Appearance.CellTracing.ShowLine = true;
			//
			// Appearance.HeaderCells
			//
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).BackColor = System.Drawing.SystemColors.Control;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).BackColor2 = System.Drawing.Color.Empty;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).BorderColor = System.Drawing.SystemColors.Control;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).BorderStyle = System.Windows.Forms.ButtonBorderStyle.Outset;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).Font = new System.Drawing.Font("Tahoma", 8.25F);
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).ForeColor = System.Drawing.SystemColors.ControlText;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderCells)).Opacity = 255;
			this.Appearance.HeaderCells.ShadowColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.HeaderCells.ShadowOpacity = 128;
			this.Appearance.HeaderCells.ShadowSize = 3;
			//
			// Appearance.HeaderHighlighting
			//
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).BackColor = System.Drawing.SystemColors.ControlDark;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).BackColor2 = System.Drawing.Color.Empty;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).BorderColor = System.Drawing.SystemColors.Control;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).BorderStyle = System.Windows.Forms.ButtonBorderStyle.Outset;
			this.Appearance.HeaderHighlighting.Enabled = true;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).Font = new System.Drawing.Font("Tahoma", 8.25F);
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).ForeColor = System.Drawing.SystemColors.ControlText;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.HeaderHighlighting)).Opacity = 255;
			//
			// Appearance.Highlighting
			//
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).BackColor = System.Drawing.SystemColors.ControlDark;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).BackColor2 = System.Drawing.Color.Empty;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).BorderColor = System.Drawing.SystemColors.Control;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.Appearance.Highlighting.Enabled = true;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).Font = new System.Drawing.Font("Tahoma", 8.25F);
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).ForeColor = System.Drawing.SystemColors.ControlText;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Highlighting)).Opacity = 64;
			//
			// Appearance.Selections
			//
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).BackColor = System.Drawing.SystemColors.Highlight;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).BackColor2 = System.Drawing.Color.Empty;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).BorderColor = System.Drawing.SystemColors.ControlDark;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).BorderStyle = System.Windows.Forms.ButtonBorderStyle.Dotted;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).Font = new System.Drawing.Font("Tahoma", 9.25F, System.Drawing.FontStyle.Bold);
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).ForeColor = System.Drawing.SystemColors.HighlightText;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			((DORLATIX.Controls.Grids.Appearances.BasicAppearance)(this.Appearance.Selections)).Opacity = 255;
			this.Appearance.Selections.PopupHeight = 5;
			this.Appearance.Selections.ShadowColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.Selections.ShadowOpacity = 32;
			//
			// Appearance.Shadow
			//
			this.Appearance.Shadow.Color = System.Drawing.SystemColors.ControlText;
			this.Appearance.Shadow.Opacity = 128;
			this.Appearance.Shadow.Size = 3;
			//
			// Appearance.ValueColoring
			//
			this.Appearance.ValueColoring.AutoCenterValue = 0F;
			this.Appearance.ValueColoring.AutoValues = true;
			this.Appearance.ValueColoring.Clamp = true;
			this.Appearance.ValueColoring.Enabled = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FixedPrecision = true;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "CalibrationEditorGrid";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.Size = new System.Drawing.Size(646, 422);
			this.XValues = new float[0];
			this.YValues = new float[0];
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
        #endregion
    }
    #endregion
}
