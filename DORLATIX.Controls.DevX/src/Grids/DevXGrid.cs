/*
 * Surrounds the base grid with three rotated caption labels: one across the top, one running down
 * the left edge and one across the bottom. It keeps them sized, coloured and in step with the
 * DevExpress skin. LayoutLabels measures the caption text to size a corner rectangle and places
 * the labels around it, and DisplayRectangle then shrinks the grid area by that corner so cells
 * are drawn inside the labels. Layout is re-run from OnLayout, OnResize, font changes, header
 * padding changes and captions assigned for the first time. Label clicks, label mouse-downs and
 * the context menu popup are raised again as events of this control, with the grid as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DORLATIX.Controls.Grids.Appearances;
using DevExpress.Skins;
using DORLATIX.Localization;
using DORLATIX.Controls.Labels;

namespace DORLATIX.Controls.DevX.Grids
{
    /// <summary>
    /// Provides a 2-D labeled grid of cells for viewing and editing of numerical values that supports the look and feel of DevExpress skins.
    /// Includes XValues and YValues properties which act as quick access methods
    /// to the respective Column and Row definitions. 
    /// </summary>
    [global::System.ComponentModel.DescriptionAttribute("Provides a 2-D labeled grid of cells for viewing and editing of numerical values that supports the look and feel of DevExpress skins.")]
    public class DevXGrid : BasicDevXGrid
    {
        #region members

        /// <summary>
        /// When true, label_MouseEnter leaves the cursor alone; label_MouseLeave still resets it to
        /// the default either way.
        /// </summary>
        private bool mFixedMouseCursor = false;
        private RotateLabel labelX;
        private RotateLabel labelY;
        private RotateLabel labelZ;
        /// <summary>
        /// Corner area to the left of the top label and above the vertical label, sized by
        /// LayoutLabels. It stays all zero until the first layout, and DisplayRectangle treats the
        /// zero rectangle as not yet laid out.
        /// </summary>
        protected Rectangle cornerRect;
        /// <summary>
        /// Extra spacing inside the header labels, added to the control's own Padding when
        /// LayoutLabels computes positions.
        /// </summary>
        private Padding    headerPadding;
        private System.ComponentModel.IContainer components;
        #endregion
        /// <summary>
        /// InitializeComponent runs before the labels are created, so anything it triggers, such as
        /// the Size change reaching OnResize, meets null labels; that is why the colour and font
        /// handlers and LayoutLabels check for null.
        /// </summary>
        public DevXGrid()
            : base()
        {
            // Layout stays suspended while the labels are created and parented, so layout requests
            // are held until ResumeLayout below.
            this.SuspendLayout();
            InitializeComponent();
            cornerRect = new Rectangle();
            this.DoubleBuffered = true;
            //Add Skin Stuff
            LookAndFeel.StyleChanged += new EventHandler(LookAndFeel_StyleChanged);

            //Labels
            labelX = new RotateLabel();
            // Parenting to this makes the label a child control; AutoSize is off because
            // LayoutLabels sets every bound explicitly.
            this.labelX.Parent = this;
            this.labelX.AutoSize = false;
            this.labelX.Text = $"X {"Label".Localize(true)}";
            this.labelX.MouseEnter += new EventHandler(label_MouseEnter);
            this.labelX.MouseLeave += new EventHandler(label_MouseLeave);
            this.labelX.MouseDown += new MouseEventHandler(labelX_MouseDown);
            this.labelX.Click += new EventHandler(labelX_Click);

            labelY = new RotateLabel();
            this.labelY.Parent = this;
            this.labelY.AutoSize = false;
            this.labelY.Text = $"Y {"Label".Localize(true)}";
            // Turns the Y caption so it reads vertically along the left edge; the X and Z captions
            // keep the default angle.
            this.labelY.Angle = 270f;
            this.labelY.MouseEnter += new EventHandler(label_MouseEnter);
            this.labelY.MouseLeave += new EventHandler(label_MouseLeave);
            this.labelY.MouseDown += new MouseEventHandler(labelY_MouseDown);
            this.labelY.Click += new EventHandler(labelY_Click);
            
            labelZ = new RotateLabel();
            this.labelZ.Parent = this;
            this.labelZ.AutoSize = false;
            this.labelZ.Text = $"Z {"Label".Localize(true)}"; ;
            this.labelZ.MouseEnter += new EventHandler(label_MouseEnter);
            this.labelZ.MouseLeave += new EventHandler(label_MouseLeave);
            this.labelZ.MouseDown += new MouseEventHandler(labelZ_MouseDown);
            this.labelZ.Click += new EventHandler(labelZ_Click);

            // Forwards the menu's Popup as DefaultContextMenuPopup; RegenerateContextMenu repeats
            // this subscription after the base rebuild.
            this.contextMenu.Popup += new EventHandler(ContextMenu_Popup);

            // Defaults
            this.Padding = new System.Windows.Forms.Padding(2);
            // Header padding of 2 on each side; with a measured caption height of 16 this gives a
            // 20 by 20 corner.
            headerPadding = new Padding(2);
            // Passing true performs the pending layout now, which runs OnLayout and so
            // LayoutLabels, now that all three labels exist.
            this.ResumeLayout(true);

            // When they change the value, these assignments go through OnBackColorChanged,
            // OnForeColorChanged and OnFontChanged. The labels then pick up the same colours and
            // font, and the font change re-runs the label layout.
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Font = new System.Drawing.Font("Tahoma", 9.75F);
            //Add Skin
            ApplyColors();
        }
        /// <summary>
        /// Raises the menu's Popup again with this grid as sender, so handlers receive the grid
        /// rather than the menu.
        /// </summary>
        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            DefaultContextMenuPopup?.Invoke(this, e);
        }
        /// <summary>
        /// Applies skin colours again before the base load handling, so a LookAndFeel set up after
        /// the constructor ran is reflected.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            ApplyColors();
            base.OnLoad(e);
        }

        /// <summary>
        /// Attaches the Popup forwarder again after the base rebuild, so DefaultContextMenuPopup
        /// still fires for the menu.
        /// </summary>
        public override void RegenerateContextMenu()
        {
            base.RegenerateContextMenu();

            this.contextMenu.Popup += new EventHandler(ContextMenu_Popup);
        }

        /// <summary>
        /// Gets or sets the amount of padding within the header labels.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Appearance")]
        [global::System.ComponentModel.DescriptionAttribute("Sets the amount of padding within the header labels.")]
        public Padding HeaderPadding
        {
            get
            {
                return headerPadding;
            }
            // Changing the padding moves the labels and the corner, which changes
            // DisplayRectangle, so the labels are laid out again and the control repaints.
            set
            {
                headerPadding = value;
                LayoutLabels();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the text for the horizontal header label.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Appearance")]
        [global::System.ComponentModel.DescriptionAttribute("Sets the text for the horizontal header label.")]
        public string XCaption
        {
            get { return labelX.Text; }
            set
            {
                // The old text is kept because only a change from null or empty text to a caption
                // forces a relayout here; LayoutLabels sizes the corner from the measured caption
                // height.
                var oldValue = labelX.Text;
                
                labelX.Text = value;
                  
                // Layout again if labels were not set, but are now.
                if (string.IsNullOrEmpty(oldValue))
                    OnResize(EventArgs.Empty);
            }

        }


        /// <summary>
        /// Gets or sets the text for the vertical header label.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Appearance")]
        [global::System.ComponentModel.DescriptionAttribute("Sets the text for the vertical header label.")]
        public string YCaption
        {
            get { return labelY.Text; }
            set
            {
                var oldValue = labelY.Text;
                this.labelY.Text = value;
                // Refresh repaints the vertical label immediately with the new text.
                this.labelY.Refresh();
                // Layout again if labels were not set, but are now.
                if (string.IsNullOrEmpty(oldValue))
                    OnResize(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Gets or sets the text for the bottom header label .
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Appearance")]
        [global::System.ComponentModel.DescriptionAttribute("Sets the text for the bottom horizontal label.")]
        public string ZCaption
        {
            get { return labelZ.Text; }
            set
            {
                // As with XCaption, a relayout is forced only when the previous Z caption was null
                // or empty.
                var oldValue = labelZ.Text;
                labelZ.Text = value;
                
                // Layout again if labels were not set, but are now.
                if (string.IsNullOrEmpty(oldValue))
                    OnResize(EventArgs.Empty);

            }
        }

        /// <summary>
        /// Gets or sets a flag that determines if mouse cursor should change to a hand
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Appearance")]
        [global::System.ComponentModel.DescriptionAttribute("Disables the changing of mouse cursor to a hand")]
        public bool FixedMouseCursor
        {
            get { return mFixedMouseCursor; }
            set { mFixedMouseCursor = value; }
        }

        /// <summary>
        /// Occurs when the horizontal header label is clicked.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Action")]
        [global::System.ComponentModel.DescriptionAttribute("Occurs when the horizontal header label is clicked.")]
        public event EventHandler XLabelClick;

        /// <summary>
        /// Occurs when the vertical header label is clicked.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Action")]
        [global::System.ComponentModel.DescriptionAttribute("Occurs when the vertical header label is clicked.")]
        public event EventHandler YLabelClick;

        /// <summary>
        /// Raised when the context menu pops up; the sender is the grid and the arguments are those
        /// of the menu's Popup.
        /// </summary>
        public event EventHandler DefaultContextMenuPopup;

        /// <summary>
        /// Occurs when the bottom horizontal label is clicked.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Action")]
        [global::System.ComponentModel.DescriptionAttribute("Occurs when the bottom horizontal label is clicked.")]
        public event EventHandler ZLabelClick;
        
        /// <summary>
        /// Occurs on mouse down on the XLabel
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Action")]
        [global::System.ComponentModel.DescriptionAttribute("Occurs on mouse down over the horizontal header label")]
        public event MouseEventHandler XLabelMouseDown;
        /// <summary>
        /// Occurs on mouse down on the YLabel
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Action")]
        [global::System.ComponentModel.DescriptionAttribute("Occurs on mouse down over the vertical header label")]
        public event MouseEventHandler YLabelMouseDown;
        /// <summary>
        /// Occurs on mouse down on the ZLabel
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Action")]
        [global::System.ComponentModel.DescriptionAttribute("Occurs on mouse down over the bottom horizontal label")]
        public event MouseEventHandler ZLabelMouseDown;
        /// <summary>
        /// Raises the <see cref="XLabelClick" /> event.
        /// </summary>
        protected virtual void OnXLabelClick()
        {
            XLabelClick?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raises the <see cref="YLabelClick" /> event.
        /// </summary>
        protected virtual void OnYLabelClick()
        {
            YLabelClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="ZLabelClick" /> event.
        /// </summary>
        protected virtual void OnZLabelClick()
        {
            ZLabelClick?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raises the <see cref="XLabelMouseDown" /> event.
        /// </summary>
        protected virtual void OnXLabelMouseDown(MouseEventArgs e)
        {
            XLabelMouseDown?.Invoke(this, e);
        }
        /// <summary>
        /// Raises the <see cref="YLabelMouseDown" /> event.
        /// </summary>
        protected virtual void OnYLabelMouseDown(MouseEventArgs e)
        {
            YLabelMouseDown?.Invoke(this, e);
        }
        /// <summary>
        /// Raises the <see cref="ZLabelMouseDown" /> event.
        /// </summary>
        protected virtual void OnZLabelMouseDown(MouseEventArgs e)
        {
            ZLabelMouseDown?.Invoke(this, e);
        }

        private void labelX_Click(object sender, EventArgs e)
        {

            this.OnXLabelClick();
        }

        private void labelY_Click(object sender, EventArgs e)
        {

            this.OnYLabelClick();
        }

        private void labelZ_Click(object sender, EventArgs e)
        {

            this.OnZLabelClick();
        }

        private void labelX_MouseDown(object sender, MouseEventArgs e)
        {

            this.OnXLabelMouseDown(e);
        }

        private void labelY_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnYLabelMouseDown(e);
        }

        private void labelZ_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnZLabelMouseDown(e);
        }

        /// <summary>
        /// Shared by all three labels; sender is the label the mouse entered, and it is cast to
        /// Label to set its cursor.
        /// </summary>
        private void label_MouseEnter(object sender, EventArgs e)
        {
            if (mFixedMouseCursor == false)
            {
                (sender as Label).Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Resets to the default cursor even when FixedMouseCursor is set.
        /// </summary>
        private void label_MouseLeave(object sender, EventArgs e)
        {
            (sender as Label).Cursor = Cursors.Default;
        }

        /// <summary>
        /// Raises the <code>BackColorChanged</code> event.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The labels are still null while the base constructor and InitializeComponent run, so
            // the colour is copied only to labels that exist.
            if (this.labelX != null)
                this.labelX.BackColor = this.BackColor;
            if (this.labelY != null)
                this.labelY.BackColor = this.BackColor;
            if (this.labelZ != null)
                this.labelZ.BackColor = this.BackColor;

            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Raises the <code>ForeColorChanged</code> event.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            // Same null guard as OnBackColorChanged, so the caption text keeps the control's
            // foreground colour.
            if (this.labelX != null)
                this.labelX.ForeColor = this.ForeColor;
            if (this.labelY != null)
                this.labelY.ForeColor = this.ForeColor;
            if (this.labelZ != null)
                this.labelZ.ForeColor = this.ForeColor;

            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Copies the font to the labels and lays them out again through OnResize, because the
        /// corner size comes from the caption height measured in the labels' font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            if (labelX != null)
                this.labelX.Font = this.Font;
            if (labelY != null)
                this.labelY.Font = this.Font;
            if (labelZ != null)
                this.labelZ.Font = this.Font;

            OnResize(EventArgs.Empty);

            base.OnFontChanged(e);
        }

        /// <summary>
        /// Recomputes the label bounds before the base handler, so cornerRect and DisplayRectangle
        /// are current when it runs; OnResize below does the same.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            LayoutLabels();
            base.OnLayout(e);
        }

        protected override void OnResize(EventArgs e)
        {
            LayoutLabels();
            base.OnResize(e);
        }

        /// <summary>
        /// Gets the rectangle that represents the display area of the control.
        /// </summary>
        /// <remarks>
        /// The display rectangle defines the area into which the control should draw itself. This rectangle takes
        /// the padding of the control into account. The display rectangle is smaller than the client rectangle
        /// by the area taken up by the header labels.
        /// </remarks>
        public override Rectangle DisplayRectangle
        {
            // Example: if the base returns (2, 2, 730, 431) and cornerRect is (4, 4, 20, 20), then
            // Right and Bottom are 24 and the result is (26, 26, 706, 383).
            get
            {
                // Start with the client rectangle excluding padding areas
                Rectangle rect = base.DisplayRectangle;

                // If headers are laid out, shrink size of display rectangle as appropriate
                if (rect != new Rectangle() && cornerRect != new Rectangle())
                {
                    rect.X += cornerRect.Right;
                    rect.Y += cornerRect.Bottom;
                    rect.Width -= cornerRect.Right;
                    // Bottom is subtracted twice to reserve space at the bottom for the Z label as
                    // well as at the top for the X label.
                    rect.Height -= (cornerRect.Bottom * 2);
                }

                return rect;
            }
        }

        /// <summary>
        /// Only labelX and labelY are checked. All sizes come from the taller of the X and Y
        /// caption heights; the Z caption is not measured.
        /// </summary>
        protected void LayoutLabels()
        {
         
            if (labelX != null && labelY != null)
            {
                float height = 0;
                Size xSize = TextRenderer.MeasureText(this.labelX.Text, this.labelX.Font);
                Size ySize = TextRenderer.MeasureText(this.labelY.Text, this.labelY.Font);

                // The larger measured height wins; for example, heights of 16 and 14 give 16.
                height = Math.Max(xSize.Height, height);
                 height = Math.Max(ySize.Height, height);
               
                // With Padding 2 and headerPadding 2 the corner starts at (4, 4).
                cornerRect.X = this.Padding.Top + this.headerPadding.Top;
                cornerRect.Y = this.Padding.Left + this.headerPadding.Left;
                // With a height of 16 and headerPadding 2 the corner is 20 by 20, so
                // cornerRect.Right and Bottom are both 24.
                cornerRect.Width = this.headerPadding.Horizontal + (int)height;
                cornerRect.Height = this.headerPadding.Vertical + (int)height;

                this.labelX.Top = this.Padding.Top + this.headerPadding.Top;
                // The top label starts right after the corner, at 24 in the example, and is as
                // tall as the corner.
                this.labelX.Left = cornerRect.Left + cornerRect.Width;
           
                this.labelX.Height = cornerRect.Height;
                // For a client width of 734 this gives 734 - 20 - 4 - 4 = 706.
                this.labelX.Width = this.ClientRectangle.Width - cornerRect.Width - this.Padding.Horizontal - this.headerPadding.Horizontal;

                // The vertical label starts below the corner and is as wide as it; for a client
                // height of 435 its height is 435 - 20 - 4 - 4 = 407.
                this.labelY.Top = cornerRect.Bottom;
                this.labelY.Left = this.Padding.Left + this.headerPadding.Top;
                this.labelY.Width = cornerRect.Width;
                this.labelY.Height = this.ClientRectangle.Height - cornerRect.Height - this.Padding.Vertical - this.headerPadding.Vertical;

                // Placed from the control's full Height, one corner height above the bottom edge
                // (435 - 20 = 415), with the same left edge and width as the top label.
                this.labelZ.Top = this.Height - cornerRect.Height;
                this.labelZ.Left = cornerRect.Left + cornerRect.Width;
                this.labelZ.Height = cornerRect.Height;
                this.labelZ.Width = this.ClientRectangle.Width - cornerRect.Width - this.Padding.Horizontal - this.headerPadding.Horizontal;
            }
        }

        /// <summary>
        /// Applies the colours again whenever the DevExpress style or skin changes.
        /// </summary>
        private void LookAndFeel_StyleChanged(object sender, EventArgs e)
        {
            ApplyColors();
        }

        /// <summary>
        /// System colours are resolved through the skin so they follow the active theme; any other
        /// colour passes through unchanged.
        /// </summary>
        Color MapSystemColor(Skin skin, Color color)
        {
            if (color.IsSystemColor)
                return skin.GetSystemColor(color);
            return color;
        }
        /// <summary>
        /// Acts only in Skin style; in other styles the labels and the control keep their current
        /// colours. The grid skin for the current LookAndFeel is fetched, and its common skin
        /// supplies the mapped text and background colours.
        /// </summary>
        protected virtual void ApplyColors()
        {
            if (this.LookAndFeel.Style == LookAndFeelStyle.Skin)
            {
                DevExpress.Skins.Skin skin = DevExpress.Skins.GridSkins.GetSkin(this.LookAndFeel);

                Color foreColor = MapSystemColor(skin.CommonSkin, SystemColors.ControlText);
                Color backColor = MapSystemColor(skin.CommonSkin, SystemColors.Control);

                this.labelX.ForeColor = foreColor;
                this.labelY.ForeColor = foreColor;
                this.labelZ.ForeColor = foreColor;

                this.labelX.BackColor = backColor;
                this.labelY.BackColor = backColor;
                this.labelZ.BackColor = backColor;

                // Setting BackColor last also runs OnBackColorChanged, which copies the same
                // colour to the labels again.
                this.BackColor = backColor;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <code>Control</code> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only when disposing is true.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component
        /// <summary>
        /// Sets the base appearance defaults for cells, target and trace indicators, headers,
        /// highlighting, selections, shadow and value colouring. It then starts the grid with no
        /// rows, no columns and empty axis values at 734 by 435, before any label exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DevXGrid
            // 
            base.Appearance.Cells.BackColor = global::System.Drawing.SystemColors.Window;
            base.Appearance.Cells.BackColor2 = global::System.Drawing.Color.Empty;
            base.Appearance.Cells.BorderColor = global::System.Drawing.SystemColors.Control;
            base.Appearance.Cells.BorderStyle = global::System.Windows.Forms.ButtonBorderStyle.Solid;
            base.Appearance.Cells.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
            base.Appearance.Cells.ForeColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.Cells.GradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            base.Appearance.Cells.Opacity = 255;
            base.Appearance.CellTarget.BorderColor = global::System.Drawing.SystemColors.HotTrack;
            base.Appearance.CellTarget.Color = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.CellTarget.HeaderIndicatorSize = new global::System.Drawing.Size(8, 12);
            base.Appearance.CellTarget.ShadowColor = global::System.Drawing.SystemColors.ButtonShadow;
            base.Appearance.CellTarget.ShadowOffset = 2;
            base.Appearance.CellTarget.ShowIndicator = true;
            base.Appearance.CellTarget.TargetIndicatorSize = new global::System.Drawing.Size(30, 30);
            base.Appearance.CellTarget.TargetIndicatorWidth = 6;
            base.Appearance.CellTracing.BorderColor = global::System.Drawing.SystemColors.HotTrack;
            base.Appearance.CellTracing.CellTraceReticleLineThickness = 1;
            base.Appearance.CellTracing.Color = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.CellTracing.DotDiameter = 5;
            base.Appearance.CellTracing.IndicatorSize = new global::System.Drawing.Size(8, 12);
            base.Appearance.CellTracing.LineColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.CellTracing.LineWidth = 1;
            base.Appearance.CellTracing.LiveIndicatorSize = new global::System.Drawing.Size(15, 15);
            base.Appearance.CellTracing.LiveIndicatorWidth = 3;
            base.Appearance.CellTracing.ShadowColor = global::System.Drawing.SystemColors.ButtonShadow;
            base.Appearance.CellTracing.ShadowOffset = 2;
            base.Appearance.CellTracing.ShowDots = true;
            base.Appearance.CellTracing.ShowIndicator = true;
            base.Appearance.CellTracing.ShowLine = true;
            base.Appearance.HeaderCells.BackColor = global::System.Drawing.SystemColors.Control;
            base.Appearance.HeaderCells.BackColor2 = global::System.Drawing.Color.Empty;
            base.Appearance.HeaderCells.BorderColor = global::System.Drawing.SystemColors.Control;
            base.Appearance.HeaderCells.BorderStyle = global::System.Windows.Forms.ButtonBorderStyle.Outset;
            base.Appearance.HeaderCells.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
            base.Appearance.HeaderCells.ForeColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.HeaderCells.GradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            base.Appearance.HeaderCells.Opacity = 255;
            base.Appearance.HeaderCells.ShadowColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.HeaderCells.ShadowOpacity = 128;
            base.Appearance.HeaderCells.ShadowSize = 3;
            base.Appearance.HeaderHighlighting.BackColor = global::System.Drawing.SystemColors.ControlDark;
            base.Appearance.HeaderHighlighting.BackColor2 = global::System.Drawing.Color.Empty;
            base.Appearance.HeaderHighlighting.BorderColor = global::System.Drawing.SystemColors.Control;
            base.Appearance.HeaderHighlighting.BorderStyle = global::System.Windows.Forms.ButtonBorderStyle.Outset;
            base.Appearance.HeaderHighlighting.Enabled = true;
            base.Appearance.HeaderHighlighting.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
            base.Appearance.HeaderHighlighting.ForeColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.HeaderHighlighting.GradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            base.Appearance.HeaderHighlighting.Opacity = 255;
            base.Appearance.Highlighting.BackColor = global::System.Drawing.SystemColors.ControlDark;
            base.Appearance.Highlighting.BackColor2 = global::System.Drawing.Color.Empty;
            base.Appearance.Highlighting.BorderColor = global::System.Drawing.SystemColors.Control;
            base.Appearance.Highlighting.BorderStyle = global::System.Windows.Forms.ButtonBorderStyle.Solid;
            base.Appearance.Highlighting.Enabled = true;
            base.Appearance.Highlighting.Font = new global::System.Drawing.Font("Tahoma", 8.25F);
            base.Appearance.Highlighting.ForeColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.Highlighting.GradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            base.Appearance.Highlighting.Opacity = 64;
            base.Appearance.Selections.BackColor = global::System.Drawing.SystemColors.Highlight;
            base.Appearance.Selections.BackColor2 = global::System.Drawing.Color.Empty;
            base.Appearance.Selections.BorderColor = global::System.Drawing.SystemColors.ControlDark;
            base.Appearance.Selections.BorderStyle = global::System.Windows.Forms.ButtonBorderStyle.Dotted;
            base.Appearance.Selections.Font = new global::System.Drawing.Font("Tahoma", 9.25F, global::System.Drawing.FontStyle.Bold);
            base.Appearance.Selections.ForeColor = global::System.Drawing.SystemColors.HighlightText;
            base.Appearance.Selections.GradientMode = global::System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            base.Appearance.Selections.Opacity = 255;
            base.Appearance.Selections.PopupHeight = 5;
            base.Appearance.Selections.ShadowColor = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.Selections.ShadowOpacity = 32;
            base.Appearance.Shadow.Color = global::System.Drawing.SystemColors.ControlText;
            base.Appearance.Shadow.Opacity = 128;
            base.Appearance.Shadow.Size = 3;
            base.Appearance.ValueColoring.AutoCenterValue = 0F;
            base.Appearance.ValueColoring.AutoValues = true;
            base.Appearance.ValueColoring.Clamp = true;
            base.Appearance.ValueColoring.Enabled = true;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ColumnCount = 0;
            this.Name = "DevXGrid";
            this.RowCount = 0;
            this.Size = new System.Drawing.Size(734, 435);
            this.XValues = new float[0];
            this.YValues = new float[0];
            this.ResumeLayout(false);

        }
        #endregion
    }
}
