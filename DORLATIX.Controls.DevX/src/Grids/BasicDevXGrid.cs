/*
 * BasicDevXGrid is a BasicGrid whose factory overrides swap in DevExpress-skinned painters, a text
 * editor and scrollers, and it repaints whenever the skin style changes. Focus handlers keep
 * ControlOrParentHasFocus current and repaint only when it flips. Three editor and cell handlers
 * work together so that TextEditorChangedValue fires once when an editor closes after a value
 * changed while it was open. Menus built by the base grid are passed to CustomizeContextMenu
 * subscribers before use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DORLATIX.Controls.Grids;
using DORLATIX.Controls.Grids.Drawing;
using DORLATIX.Controls.DevX.Grids.Drawing;
using DORLATIX.Controls.Grids.Appearances;
using DORLATIX.Controls.Grids.Text;
using DORLATIX.Controls.DevX.Grids.Text;
using DORLATIX.Controls.Grids.Scrolling;
using DORLATIX.Controls.DevX.Grids.Scrolling;

namespace DORLATIX.Controls.DevX.Grids
{
	/// <summary>
	/// Provides a 2-D grid of cells for viewing and editing of numerical values that supports
	///   the look and feel of DevExpress skins.
	/// </summary>
	[Description("Provides a 2-D grid of cells for viewing and editing of numerical values that supports the look and feel of DevExpress skins.")]
	public class BasicDevXGrid : BasicGrid
	{
		/// <summary>
		/// Cleared when an editor opens, set by a cell change made while it is open, and read when
		/// it closes.
		/// </summary>
		private bool cellValueChangedWhileEditorOpen = false;

		public event EventHandler TextEditorChangedValue;

		/// <summary>
		/// Initializes a new instance of the BasicDevXGrid class.
		/// </summary>
		public BasicDevXGrid()
			: base()
		{
			// Painting is held off while InitializeComponent assigns appearance settings and the
			// look and feel is created, and is resumed once both are in place.
			base.SuspendPainting();

			InitializeComponent();
			LookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel(this);
			this.LookAndFeel.StyleChanged += new EventHandler(LookAndFeel_StyleChanged);

			base.ResumePainting();

			TextEditorShown += new EventHandler(DevXGrid_TextEditorShown);
			TextEditorHidden += new EventHandler(DevXGrid_TextEditorHidden);
			CellValueModified += new CellValueChangedEventHandler(DevXGrid_CellValueModified);

			GotFocus += new EventHandler(BasicDevXGrid_GotFocus);
			LostFocus += new EventHandler(BasicDevXGrid_LostFocus);
		}

		/// <summary>
		/// The old menu is disposed before a new one is built, so CustomizeContextMenu subscribers
		/// run again on a fresh menu.
		/// </summary>
		public virtual void RegenerateContextMenu()
		{
			if (ContextMenu != null)
				ContextMenu.Dispose();
			ContextMenu = CreateContextMenu();
		}

		/// <summary>
		/// Subscribers may add or alter items on the base menu before it is returned; with no
		/// subscribers the base menu is used unchanged.
		/// </summary>
		protected override ContextMenu CreateContextMenu()
		{
			ContextMenu theMenu = base.CreateContextMenu();
			if (CustomizeContextMenu != null)
				CustomizeContextMenu(this, new CustomizeContextMenuEventArgs() { Menu = theMenu });
			return theMenu;
		}

		/// <summary>
		/// Focus may have moved to another control on the same form, in which case ContainsFocus
		/// keeps the flag true. It goes false only when the form holds no focus or the grid has no
		/// form. A repaint happens only when the value actually changes.
		/// </summary>
		private void BasicDevXGrid_LostFocus(object sender, EventArgs e)
		{
			bool newControlOrParentHasFocus = false;
			Form form = FindForm();
			if (form != null)
			{
				if (form.ContainsFocus)
					newControlOrParentHasFocus = true;
			}

			if (newControlOrParentHasFocus != ControlOrParentHasFocus)
			{
				ControlOrParentHasFocus = newControlOrParentHasFocus;
				Invalidate();
			}
		}

		/// <summary>
		/// Gaining focus always means true, so a repaint happens only if the flag was false.
		/// </summary>
		private void BasicDevXGrid_GotFocus(object sender, EventArgs e)
		{
			bool newControlOrParentHasFocus = true;

			if (newControlOrParentHasFocus != ControlOrParentHasFocus)
			{
				ControlOrParentHasFocus = newControlOrParentHasFocus;
				Invalidate();
			}
		}

		/// <summary>
		/// Starts false and is set only by the two focus handlers above.
		/// </summary>
		internal bool ControlOrParentHasFocus
		{
			get;
			set;
		}

		/// <summary>
		/// Changes made while no editor is open leave the flag alone, so they never raise
		/// TextEditorChangedValue.
		/// </summary>
		private void DevXGrid_CellValueModified(object sender, CellValueChangedEventArgs e)
		{
			if (TextEditorShowing)
				cellValueChangedWhileEditorOpen = true;
		}

		/// <summary>
		/// For example, the editor opens and the flag is cleared. The user commits a value,
		/// CellValueModified arrives while TextEditorShowing is true, and the flag is set. On
		/// hiding, the event is raised. An editor closed with no change raises nothing. The handler
		/// is copied to a local before the null check and the call.
		/// </summary>
		private void DevXGrid_TextEditorHidden(object sender, EventArgs e)
		{
			if (cellValueChangedWhileEditorOpen)
			{
				EventHandler handler = TextEditorChangedValue;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		private void DevXGrid_TextEditorShown(object sender, EventArgs e)
		{
			cellValueChangedWhileEditorOpen = false;
		}

		private void LookAndFeel_StyleChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#region Properties

		/// <summary>
		/// Gets the look and feel settings for the grid.
		/// </summary>
		[Category("Appearance")]
		[Description("Provides settings for controlling the look and feel for the grid.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel
		{
			get;
			private set;
		}

		#endregion //  Properties

		#region Creators

		/// <summary>
		/// The painter receives the base grid's cells collection along with this control.
		/// </summary>
		protected override IGridPainter CreatePainter()
		{
			return new DevXGridPainter(this, cells);
		}

		protected override ICellTracePainter CreateCellTracePainter()
		{
			return new DevXCellTracePainter(this);
		}

		/// <summary>
		/// Returns the base painter unchanged, so cell targets are not drawn with the DevExpress
		/// look.
		/// </summary>
		protected override ICellTargetPainter CreateCellTargetPainter()
		{
			return base.CreateCellTargetPainter();
		}

		protected override ITextEditor CreateTextEditor()
		{
			return new DevXTextEditor(this);
		}
		
		protected override IGridScroller CreateHScroller()
		{
			return new DevXHScroller(this);
		}

		protected override IGridScroller CreateVScroller()
		{
			return new DevXVScroller(this);
		}

		#endregion //  Creators

		#region Cleanup

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">
		///   <c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// Only the editor and cell-value handlers are detached here, and only on the
				// managed dispose path.
				TextEditorShown -= new EventHandler(DevXGrid_TextEditorShown);
				TextEditorHidden -= new EventHandler(DevXGrid_TextEditorHidden);
				CellValueModified -= new CellValueChangedEventHandler(DevXGrid_CellValueModified);
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion //  Cleanup

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Designer menu with Select All, Copy (starting a new group), Paste, and a Paste Special
		/// submenu holding Paste Add, Subtract, Multiply and Divide. Its items have Ids 0 to 7,
		/// which matches MaxItemId 8.
		/// </summary>
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarSubItem barSubItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem5;
		private DevExpress.XtraBars.BarButtonItem barButtonItem6;
		private DevExpress.XtraBars.BarSubItem barSubItem2;
		/// <summary>
		/// Hosts the menu items on this control through the four dock controls.
		/// </summary>
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu();
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
			this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// barManager1
			// 
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barSubItem1,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barButtonItem6,
            this.barSubItem2});
			this.barManager1.MaxItemId = 8;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(5, 5);
			this.barDockControlTop.Size = new System.Drawing.Size(140, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(5, 145);
			this.barDockControlBottom.Size = new System.Drawing.Size(140, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(5, 5);
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 140);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(145, 5);
			this.barDockControlRight.Size = new System.Drawing.Size(0, 140);
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "Select All";
			this.barButtonItem1.Id = 0;
			this.barButtonItem1.Name = "barButtonItem1";
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Caption = "Copy";
			this.barButtonItem2.Id = 1;
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// barButtonItem3
			// 
			this.barButtonItem3.Caption = "Paste";
			this.barButtonItem3.Id = 2;
			this.barButtonItem3.Name = "barButtonItem3";
			// 
			// barSubItem1
			// 
			this.barSubItem1.Caption = "Paste Special";
			this.barSubItem1.Id = 3;
			this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2)});
			this.barSubItem1.Name = "barSubItem1";
			// 
			// barButtonItem4
			// 
			this.barButtonItem4.Caption = "Paste Add";
			this.barButtonItem4.Id = 4;
			this.barButtonItem4.Name = "barButtonItem4";
			// 
			// barButtonItem5
			// 
			this.barButtonItem5.Caption = "Paste Subtract";
			this.barButtonItem5.Id = 5;
			this.barButtonItem5.Name = "barButtonItem5";
			// 
			// barButtonItem6
			// 
			this.barButtonItem6.Caption = "Paste Multiply";
			this.barButtonItem6.Id = 6;
			this.barButtonItem6.Name = "barButtonItem6";
			// 
			// barSubItem2
			// 
			this.barSubItem2.Caption = "Paste Divide";
			this.barSubItem2.Id = 7;
			this.barSubItem2.Name = "barSubItem2";
			// 
			// Appearance
			// 
			this.Appearance.Cells.BackColor = System.Drawing.SystemColors.Window;
			this.Appearance.Cells.BackColor2 = System.Drawing.Color.Empty;
			this.Appearance.Cells.BorderColor = System.Drawing.SystemColors.Control;
			this.Appearance.Cells.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.Appearance.Cells.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Appearance.Cells.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.Cells.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.Appearance.Cells.Opacity = ((byte)(255));
			this.Appearance.CellTarget.BorderColor = System.Drawing.SystemColors.HotTrack;
			this.Appearance.CellTarget.Color = System.Drawing.SystemColors.ControlText;
			this.Appearance.CellTarget.HeaderIndicatorSize = new System.Drawing.Size(8, 12);
			this.Appearance.CellTarget.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
			this.Appearance.CellTarget.ShadowOffset = 2;
			this.Appearance.CellTarget.ShowIndicator = true;
			this.Appearance.CellTarget.TargetIndicatorSize = new System.Drawing.Size(30, 30);
			this.Appearance.CellTarget.TargetIndicatorWidth = 6;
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
			this.Appearance.HeaderCells.BackColor = System.Drawing.SystemColors.Control;
			this.Appearance.HeaderCells.BackColor2 = System.Drawing.Color.Empty;
			this.Appearance.HeaderCells.BorderColor = System.Drawing.SystemColors.Control;
			this.Appearance.HeaderCells.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Outset;
			this.Appearance.HeaderCells.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Appearance.HeaderCells.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.HeaderCells.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.Appearance.HeaderCells.Opacity = ((byte)(255));
			this.Appearance.HeaderCells.ShadowColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.HeaderCells.ShadowOpacity = 128;
			this.Appearance.HeaderCells.ShadowSize = 3;
			this.Appearance.HeaderHighlighting.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Appearance.HeaderHighlighting.BackColor2 = System.Drawing.Color.Empty;
			this.Appearance.HeaderHighlighting.BorderColor = System.Drawing.SystemColors.Control;
			this.Appearance.HeaderHighlighting.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Outset;
			this.Appearance.HeaderHighlighting.Enabled = true;
			this.Appearance.HeaderHighlighting.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Appearance.HeaderHighlighting.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.HeaderHighlighting.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.Appearance.HeaderHighlighting.Opacity = ((byte)(255));
			this.Appearance.Highlighting.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Appearance.Highlighting.BackColor2 = System.Drawing.Color.Empty;
			this.Appearance.Highlighting.BorderColor = System.Drawing.SystemColors.Control;
			this.Appearance.Highlighting.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
			this.Appearance.Highlighting.Enabled = true;
			this.Appearance.Highlighting.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.Appearance.Highlighting.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.Highlighting.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.Appearance.Highlighting.Opacity = ((byte)(64));
			this.Appearance.Selections.BackColor = System.Drawing.SystemColors.Highlight;
			this.Appearance.Selections.BackColor2 = System.Drawing.Color.Empty;
			this.Appearance.Selections.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.Appearance.Selections.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Dotted;
			this.Appearance.Selections.Font = new System.Drawing.Font("Tahoma", 9.25F, System.Drawing.FontStyle.Bold);
			this.Appearance.Selections.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.Appearance.Selections.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.Appearance.Selections.Opacity = ((byte)(255));
			this.Appearance.Selections.PopupHeight = 5;
			this.Appearance.Selections.ShadowColor = System.Drawing.SystemColors.ControlText;
			this.Appearance.Selections.ShadowOpacity = 32;
			this.Appearance.Shadow.Color = System.Drawing.SystemColors.ControlText;
			this.Appearance.Shadow.Opacity = 128;
			this.Appearance.Shadow.Size = 3;
			this.Appearance.ValueColoring.AutoCenterValue = 0F;
			this.Appearance.ValueColoring.AutoValues = true;
			this.Appearance.ValueColoring.Clamp = true;
			this.Appearance.ValueColoring.Enabled = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ColumnCount = 0;
			this.Name = "BasicDevXGrid";
			this.RowCount = 0;
			this.XValues = new float[0];
			this.YValues = new float[0];
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion //  Windows Form Designer generated code

		/// <summary>
		/// Raised by CreateContextMenu every time a menu is built, including rebuilds done by
		/// RegenerateContextMenu.
		/// </summary>
		public event CustomizeContextMenuEventHandler CustomizeContextMenu;
	}
}
