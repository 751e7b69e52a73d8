namespace DORLATIX.Suite.SharedForms
{
    partial class FormGridEdit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DORLATIX.Controls.Grids.Cells.CellSize cellSize1 = new DORLATIX.Controls.Grids.Cells.CellSize();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGridEdit));
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonApply = new DevExpress.XtraEditors.SimpleButton();
            this.textEditColCount = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditChannel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonAutoAxis_Generate = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAutoAxis_LoadMaxValue = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAutoAxis_LoadMinValue = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.textEditAutoAxis_Increment = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditAutoAxis_To = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditAutoAxis_From = new DevExpress.XtraEditors.TextEdit();
            this.gridView1 = new DORLATIX.Controls.DevX.Grids.DevXGrid();
            this.colCountApplyButton = new DevExpress.XtraEditors.SimpleButton();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.textEditColCount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditChannel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAutoAxis_Increment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAutoAxis_To.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAutoAxis_From.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonClose.Location = new System.Drawing.Point(903, 211);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new System.Drawing.Size(90, 23);
            this.simpleButtonClose.TabIndex = 2;
            this.simpleButtonClose.Text = "Close";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // simpleButtonApply
            // 
            this.simpleButtonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonApply.CausesValidation = false;
            this.simpleButtonApply.Location = new System.Drawing.Point(797, 211);
            this.simpleButtonApply.Name = "simpleButtonApply";
            this.simpleButtonApply.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonApply.TabIndex = 3;
            this.simpleButtonApply.Text = "Apply";
            this.simpleButtonApply.Click += new System.EventHandler(this.simpleButtonApply_Click);
            // 
            // textEditColCount
            // 
            this.textEditColCount.EditValue = "9";
            this.textEditColCount.Location = new System.Drawing.Point(102, 31);
            this.textEditColCount.Name = "textEditColCount";
            this.textEditColCount.Properties.Mask.EditMask = "[1-9]\\d?\\d?";
            this.textEditColCount.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditColCount.Size = new System.Drawing.Size(54, 20);
            this.textEditColCount.TabIndex = 4;
            this.textEditColCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textEditColCount_KeyPress);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 34);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(71, 13);
            this.labelControl2.TabIndex = 7;
            this.labelControl2.Text = "Column Count:";
            // 
            // comboBoxEditChannel
            // 
            this.comboBoxEditChannel.Location = new System.Drawing.Point(102, 5);
            this.comboBoxEditChannel.Name = "comboBoxEditChannel";
            this.comboBoxEditChannel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditChannel.Size = new System.Drawing.Size(123, 20);
            this.comboBoxEditChannel.TabIndex = 8;
            this.comboBoxEditChannel.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditChannel_SelectedIndexChanged);
            this.comboBoxEditChannel.Click += new System.EventHandler(this.comboBoxEditChannel_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(17, 8);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(66, 13);
            this.labelControl1.TabIndex = 9;
            this.labelControl1.Text = "Axis Channel:";
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this.simpleButtonAutoAxis_Generate);
            this.groupControl1.Controls.Add(this.simpleButtonAutoAxis_LoadMaxValue);
            this.groupControl1.Controls.Add(this.simpleButtonAutoAxis_LoadMinValue);
            this.groupControl1.Controls.Add(this.labelControl5);
            this.groupControl1.Controls.Add(this.textEditAutoAxis_Increment);
            this.groupControl1.Controls.Add(this.labelControl4);
            this.groupControl1.Controls.Add(this.textEditAutoAxis_To);
            this.groupControl1.Controls.Add(this.labelControl3);
            this.groupControl1.Controls.Add(this.textEditAutoAxis_From);
            this.groupControl1.Location = new System.Drawing.Point(231, 4);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(768, 47);
            this.groupControl1.TabIndex = 10;
            this.groupControl1.Text = "Auto Axis";
            // 
            // simpleButtonAutoAxis_Generate
            // 
            this.simpleButtonAutoAxis_Generate.Location = new System.Drawing.Point(672, 21);
            this.simpleButtonAutoAxis_Generate.Name = "simpleButtonAutoAxis_Generate";
            this.simpleButtonAutoAxis_Generate.Size = new System.Drawing.Size(90, 22);
            this.simpleButtonAutoAxis_Generate.TabIndex = 16;
            this.simpleButtonAutoAxis_Generate.Text = "Generate";
            this.simpleButtonAutoAxis_Generate.Click += new System.EventHandler(this.simpleButtonAutoAxis_Generate_Click);
            // 
            // simpleButtonAutoAxis_LoadMaxValue
            // 
            this.simpleButtonAutoAxis_LoadMaxValue.CausesValidation = false;
            this.simpleButtonAutoAxis_LoadMaxValue.Location = new System.Drawing.Point(387, 20);
            this.simpleButtonAutoAxis_LoadMaxValue.Name = "simpleButtonAutoAxis_LoadMaxValue";
            this.simpleButtonAutoAxis_LoadMaxValue.Size = new System.Drawing.Size(114, 23);
            this.simpleButtonAutoAxis_LoadMaxValue.TabIndex = 15;
            this.simpleButtonAutoAxis_LoadMaxValue.Text = "<- Max Channel Value";
            this.simpleButtonAutoAxis_LoadMaxValue.Click += new System.EventHandler(this.simpleButtonAutoAxis_LoadMaxValue_Click);
            // 
            // simpleButtonAutoAxis_LoadMinValue
            // 
            this.simpleButtonAutoAxis_LoadMinValue.CausesValidation = false;
            this.simpleButtonAutoAxis_LoadMinValue.Location = new System.Drawing.Point(145, 20);
            this.simpleButtonAutoAxis_LoadMinValue.Name = "simpleButtonAutoAxis_LoadMinValue";
            this.simpleButtonAutoAxis_LoadMinValue.Size = new System.Drawing.Size(108, 23);
            this.simpleButtonAutoAxis_LoadMinValue.TabIndex = 14;
            this.simpleButtonAutoAxis_LoadMinValue.Text = "<- Min Channel Value";
            this.simpleButtonAutoAxis_LoadMinValue.Click += new System.EventHandler(this.simpleButtonAutoAxis_LoadMinValue_Click);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(507, 25);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(53, 13);
            this.labelControl5.TabIndex = 13;
            this.labelControl5.Text = "Increment:";
            // 
            // textEditAutoAxis_Increment
            // 
            this.textEditAutoAxis_Increment.EditValue = "10";
            this.textEditAutoAxis_Increment.Location = new System.Drawing.Point(566, 22);
            this.textEditAutoAxis_Increment.Name = "textEditAutoAxis_Increment";
            this.textEditAutoAxis_Increment.Properties.Mask.EditMask = "-?\\d*\\R.?\\d*";
            this.textEditAutoAxis_Increment.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditAutoAxis_Increment.Size = new System.Drawing.Size(100, 20);
            this.textEditAutoAxis_Increment.TabIndex = 12;
            this.textEditAutoAxis_Increment.Validating += new System.ComponentModel.CancelEventHandler(this.textEditAutoAxis_By_Validating);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(259, 25);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(16, 13);
            this.labelControl4.TabIndex = 11;
            this.labelControl4.Text = "To:";
            // 
            // textEditAutoAxis_To
            // 
            this.textEditAutoAxis_To.CausesValidation = false;
            this.textEditAutoAxis_To.EditValue = "100";
            this.textEditAutoAxis_To.Location = new System.Drawing.Point(281, 22);
            this.textEditAutoAxis_To.Name = "textEditAutoAxis_To";
            this.textEditAutoAxis_To.Properties.Mask.EditMask = "-?\\d*\\R.?\\d*";
            this.textEditAutoAxis_To.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditAutoAxis_To.Size = new System.Drawing.Size(100, 20);
            this.textEditAutoAxis_To.TabIndex = 10;
            this.textEditAutoAxis_To.Validating += new System.ComponentModel.CancelEventHandler(this.textEditAutoAxis_To_Validating);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(5, 24);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(28, 13);
            this.labelControl3.TabIndex = 9;
            this.labelControl3.Text = "From:";
            // 
            // textEditAutoAxis_From
            // 
            this.textEditAutoAxis_From.CausesValidation = false;
            this.textEditAutoAxis_From.EditValue = "0";
            this.textEditAutoAxis_From.Location = new System.Drawing.Point(39, 21);
            this.textEditAutoAxis_From.Name = "textEditAutoAxis_From";
            this.textEditAutoAxis_From.Properties.Mask.EditMask = "-?\\d*\\R.?\\d*";
            this.textEditAutoAxis_From.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditAutoAxis_From.Size = new System.Drawing.Size(100, 20);
            this.textEditAutoAxis_From.TabIndex = 8;
            this.textEditAutoAxis_From.Validating += new System.ComponentModel.CancelEventHandler(this.textEditAutoAxis_From_Validating);
            // 
            // gridView1
            // 
            this.gridView1.AllowBlankValues = true;
            this.gridView1.AllowCellValueSmoothing = false;
            this.gridView1.AllowPaging = true;
            this.gridView1.AllowZeroValue = false;
            this.gridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridView1.Appearance.Cells.BackColor = System.Drawing.SystemColors.Window;
            this.gridView1.Appearance.Cells.BackColor2 = System.Drawing.Color.Empty;
            this.gridView1.Appearance.Cells.BorderColor = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.Cells.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.gridView1.Appearance.Cells.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gridView1.Appearance.Cells.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.Cells.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gridView1.Appearance.Cells.Opacity = 255;
            this.gridView1.Appearance.CellTarget.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.gridView1.Appearance.CellTarget.Color = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.CellTarget.HeaderIndicatorSize = new System.Drawing.Size(8, 12);
            this.gridView1.Appearance.CellTarget.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
            this.gridView1.Appearance.CellTarget.ShadowOffset = 2;
            this.gridView1.Appearance.CellTarget.ShowIndicator = true;
            this.gridView1.Appearance.CellTarget.TargetIndicatorSize = new System.Drawing.Size(30, 30);
            this.gridView1.Appearance.CellTarget.TargetIndicatorWidth = 6;
            this.gridView1.Appearance.CellTracing.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.gridView1.Appearance.CellTracing.CellTraceReticleLineThickness = 1;
            this.gridView1.Appearance.CellTracing.Color = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.CellTracing.DotDiameter = 7;
            this.gridView1.Appearance.CellTracing.IndicatorSize = new System.Drawing.Size(8, 12);
            this.gridView1.Appearance.CellTracing.LineColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.CellTracing.LineWidth = 3;
            this.gridView1.Appearance.CellTracing.LiveIndicatorSize = new System.Drawing.Size(30, 30);
            this.gridView1.Appearance.CellTracing.LiveIndicatorWidth = 6;
            this.gridView1.Appearance.CellTracing.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
            this.gridView1.Appearance.CellTracing.ShadowOffset = 2;
            this.gridView1.Appearance.CellTracing.ShowDots = true;
            this.gridView1.Appearance.CellTracing.ShowIndicator = true;
            this.gridView1.Appearance.CellTracing.ShowLine = true;
            this.gridView1.Appearance.CellTracing.ShowXIndicator = true;
            this.gridView1.Appearance.CellTracing.ShowYIndicator = true;
            this.gridView1.Appearance.HeaderCells.BackColor = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.HeaderCells.BackColor2 = System.Drawing.Color.Empty;
            this.gridView1.Appearance.HeaderCells.BorderColor = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.HeaderCells.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Outset;
            this.gridView1.Appearance.HeaderCells.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gridView1.Appearance.HeaderCells.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.HeaderCells.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gridView1.Appearance.HeaderCells.Opacity = 255;
            this.gridView1.Appearance.HeaderCells.ShadowColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.HeaderCells.ShadowOpacity = 128;
            this.gridView1.Appearance.HeaderCells.ShadowSize = 3;
            this.gridView1.Appearance.HeaderHighlighting.BackColor = System.Drawing.SystemColors.ControlDark;
            this.gridView1.Appearance.HeaderHighlighting.BackColor2 = System.Drawing.Color.Empty;
            this.gridView1.Appearance.HeaderHighlighting.BorderColor = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.HeaderHighlighting.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Outset;
            this.gridView1.Appearance.HeaderHighlighting.Enabled = true;
            this.gridView1.Appearance.HeaderHighlighting.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gridView1.Appearance.HeaderHighlighting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.HeaderHighlighting.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gridView1.Appearance.HeaderHighlighting.Opacity = 255;
            this.gridView1.Appearance.Highlighting.BackColor = System.Drawing.SystemColors.ControlDark;
            this.gridView1.Appearance.Highlighting.BackColor2 = System.Drawing.Color.Empty;
            this.gridView1.Appearance.Highlighting.BorderColor = System.Drawing.SystemColors.Control;
            this.gridView1.Appearance.Highlighting.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.gridView1.Appearance.Highlighting.Enabled = true;
            this.gridView1.Appearance.Highlighting.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gridView1.Appearance.Highlighting.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.Highlighting.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gridView1.Appearance.Highlighting.Opacity = 64;
            this.gridView1.Appearance.LoadControlCellTracing.BorderColor = System.Drawing.Color.Yellow;
            this.gridView1.Appearance.LoadControlCellTracing.CellTraceReticleLineThickness = 1;
            this.gridView1.Appearance.LoadControlCellTracing.Color = System.Drawing.Color.Yellow;
            this.gridView1.Appearance.LoadControlCellTracing.DotDiameter = 5;
            this.gridView1.Appearance.LoadControlCellTracing.IndicatorSize = new System.Drawing.Size(8, 12);
            this.gridView1.Appearance.LoadControlCellTracing.LineColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.LoadControlCellTracing.LineWidth = 1;
            this.gridView1.Appearance.LoadControlCellTracing.LiveIndicatorSize = new System.Drawing.Size(15, 15);
            this.gridView1.Appearance.LoadControlCellTracing.LiveIndicatorWidth = 3;
            this.gridView1.Appearance.LoadControlCellTracing.ShadowColor = System.Drawing.SystemColors.ButtonShadow;
            this.gridView1.Appearance.LoadControlCellTracing.ShadowOffset = 2;
            this.gridView1.Appearance.LoadControlCellTracing.ShowDots = false;
            this.gridView1.Appearance.LoadControlCellTracing.ShowIndicator = true;
            this.gridView1.Appearance.LoadControlCellTracing.ShowLine = false;
            this.gridView1.Appearance.LoadControlCellTracing.ShowXIndicator = false;
            this.gridView1.Appearance.LoadControlCellTracing.ShowYIndicator = false;
            this.gridView1.Appearance.Selections.BackColor = System.Drawing.SystemColors.Highlight;
            this.gridView1.Appearance.Selections.BackColor2 = System.Drawing.Color.Empty;
            this.gridView1.Appearance.Selections.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.gridView1.Appearance.Selections.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Dotted;
            this.gridView1.Appearance.Selections.Font = new System.Drawing.Font("Tahoma", 9.25F, System.Drawing.FontStyle.Bold);
            this.gridView1.Appearance.Selections.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridView1.Appearance.Selections.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.gridView1.Appearance.Selections.Opacity = 255;
            this.gridView1.Appearance.Selections.PopupHeight = 5;
            this.gridView1.Appearance.Selections.ShadowColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.Selections.ShadowOpacity = 32;
            this.gridView1.Appearance.Shadow.Color = System.Drawing.SystemColors.ControlText;
            this.gridView1.Appearance.Shadow.Opacity = 128;
            this.gridView1.Appearance.Shadow.Size = 3;
            this.gridView1.Appearance.ValueColoring.AutoCenterValue = 0F;
            this.gridView1.Appearance.ValueColoring.AutoValues = true;
            this.gridView1.Appearance.ValueColoring.Clamp = true;
            this.gridView1.Appearance.ValueColoring.Enabled = true;
            this.gridView1.Appearance.ValueColoring.NanColor = System.Drawing.Color.White;
            this.gridView1.AxisPrecision_X = 0;
            this.gridView1.AxisPrecision_Y = 0;
            this.gridView1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.gridView1.BlankValue = float.NaN;
            cellSize1.AutoHeightMax = 24;
            cellSize1.AutoHeightMin = 19;
            cellSize1.AutoSizeHeight = true;
            cellSize1.AutoSizeWidth = true;
            cellSize1.AutoWidthMax = 70;
            cellSize1.AutoWidthMin = 50;
            cellSize1.HeaderHeight = 24;
            cellSize1.HeaderWidth = 70;
            cellSize1.Height = 24;
            cellSize1.Width = 70;
            this.gridView1.CellSize = cellSize1;
            this.gridView1.CellTargetEnabled = false;
            this.gridView1.CellTraceDuration = 3000;
            this.gridView1.CellTracing = false;
            this.gridView1.ClipboardPasteMode = DORLATIX.Controls.Grids.PasteMode.Normal;
            this.gridView1.ColumnCount = 10;
            this.gridView1.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
            this.gridView1.FixedMouseCursor = false;
            this.gridView1.FixedPrecision = false;
            this.gridView1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.gridView1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridView1.HeaderPadding = new System.Windows.Forms.Padding(2);
            this.gridView1.HexZValues = false;
            this.gridView1.InvalidBorderColor = System.Drawing.Color.Red;
            this.gridView1.InvalidIcon = null;
            this.gridView1.LoadControlCellTracing = false;
            this.gridView1.Location = new System.Drawing.Point(0, 57);
            this.gridView1.maximumColorValue = 100F;
            this.gridView1.MaximumValue = 100F;
            this.gridView1.MaxRPMValue = ((uint)(0u));
            this.gridView1.MaxTPSValue = 0F;
            this.gridView1.minimumColorValue = -100F;
            this.gridView1.MinimumValue = -100F;
            this.gridView1.MinRPMValue = ((uint)(0u));
            this.gridView1.MinTPSValue = 0F;
            this.gridView1.MouseWheelClicksPerCell = 120;
            this.gridView1.Name = "gridView1";
            this.gridView1.Padding = new System.Windows.Forms.Padding(5);
            this.gridView1.PageDnIncrement = -1F;
            this.gridView1.PageUpIncrement = 1F;
            this.gridView1.PaintbrushEnabled = true;
            this.gridView1.PaintbrushRadius = 0F;
            this.gridView1.Precision = 0;
            this.gridView1.RowCount = 1;
            this.gridView1.SeparateAxisPrecision = false;
            this.gridView1.ShowFreePoints = false;
            this.gridView1.SingleSelectMode = false;
            this.gridView1.Size = new System.Drawing.Size(999, 148);
            this.gridView1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            this.gridView1.SmoothScrolling = false;
            this.gridView1.TabIndex = 0;
            this.gridView1.Table = null;
            this.gridView1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.gridView1.ValidateCellValues = true;
            this.gridView1.XCaption = "";
            this.gridView1.XValues = new float[] {
        1F,
        2F,
        3F,
        4F,
        5F,
        6F,
        7F,
        8F,
        9F,
        10F};
            this.gridView1.YCaption = "";
            this.gridView1.YValues = new float[] {
        1F};
            this.gridView1.ZCaption = "";
            // 
            // colCountApplyButton
            // 
            this.colCountApplyButton.Location = new System.Drawing.Point(163, 31);
            this.colCountApplyButton.Name = "colCountApplyButton";
            this.colCountApplyButton.Size = new System.Drawing.Size(62, 19);
            this.colCountApplyButton.TabIndex = 11;
            this.colCountApplyButton.Text = "Apply";
            this.colCountApplyButton.Click += new System.EventHandler(this.colCountApplyButton_Click);
            // 
            // popupMenu1
            // 
            this.popupMenu1.Name = "popupMenu1";
            // 
            // FormGridEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1006, 238);
            this.Controls.Add(this.colCountApplyButton);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.comboBoxEditChannel);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.textEditColCount);
            this.Controls.Add(this.simpleButtonApply);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.gridView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGridEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Grid Axes";
            this.Shown += new System.EventHandler(this.FormGridEdit_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textEditColCount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditChannel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAutoAxis_Increment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAutoAxis_To.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAutoAxis_From.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DORLATIX.Controls.DevX.Grids.DevXGrid gridView1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.SimpleButton simpleButtonApply;
        private DevExpress.XtraEditors.TextEdit textEditColCount;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditChannel;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEditAutoAxis_To;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditAutoAxis_From;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit textEditAutoAxis_Increment;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAutoAxis_LoadMaxValue;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAutoAxis_LoadMinValue;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAutoAxis_Generate;
        private DevExpress.XtraEditors.SimpleButton colCountApplyButton;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
    }
}
