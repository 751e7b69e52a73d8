namespace DORLATIX.Controls.DevX.Grids
{
    partial class FormCalibEditorAxisValue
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
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCalibEditorAxisValue));
            this.lblValue = new DevExpress.XtraEditors.LabelControl();
            this.chkUseRange = new DevExpress.XtraEditors.CheckEdit();
            this.panRangeValueControls = new DevExpress.XtraEditors.PanelControl();
            this.panRangeOfValues = new DevExpress.XtraEditors.PanelControl();
            this.txtValueEndOfRange = new DevExpress.XtraEditors.TextEdit();
            this.txtValueStartOfRange = new DevExpress.XtraEditors.TextEdit();
            this.lblEndOfRange = new DevExpress.XtraEditors.LabelControl();
            this.lblStartOfRange = new DevExpress.XtraEditors.LabelControl();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panSingleValue = new DevExpress.XtraEditors.PanelControl();
            this.txtNewValue = new DevExpress.XtraEditors.TextEdit();
            this.panValuesValidationLamp = new System.Windows.Forms.Panel();
            this.tmrPeriodic = new System.Windows.Forms.Timer(this.components);
            this.panMaxMin = new DevExpress.XtraEditors.PanelControl();
            this.lblMinValue = new DevExpress.XtraEditors.LabelControl();
            this.lblMaxValue = new DevExpress.XtraEditors.LabelControl();
            this.lblMinText = new DevExpress.XtraEditors.LabelControl();
            this.lblMaxText = new DevExpress.XtraEditors.LabelControl();
            this.btnRestoreStockValues = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panRangeValueControls)).BeginInit();
            this.panRangeValueControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panRangeOfValues)).BeginInit();
            this.panRangeOfValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtValueEndOfRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValueStartOfRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panSingleValue)).BeginInit();
            this.panSingleValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panMaxMin)).BeginInit();
            this.panMaxMin.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(31)))), ((int)(((byte)(53)))));
            this.lblValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblValue.Location = new System.Drawing.Point(72, 15);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(76, 13);
            this.lblValue.TabIndex = 0;
            this.lblValue.Text = "New Value:";
            // 
            // chkUseRange
            // 
            this.chkUseRange.Location = new System.Drawing.Point(9, 7);
            this.chkUseRange.Name = "chkUseRange";
            this.chkUseRange.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            this.chkUseRange.Properties.Appearance.Options.UseForeColor = true;
            this.chkUseRange.Properties.Caption = "Set Range";
            this.chkUseRange.Size = new System.Drawing.Size(209, 19);
            this.chkUseRange.TabIndex = 0;
            this.chkUseRange.CheckedChanged += new System.EventHandler(this.chkUseRange_CheckedChanged);
            // 
            // panRangeValueControls
            // 
            this.panRangeValueControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panRangeValueControls.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.panRangeValueControls.Appearance.Options.UseBackColor = true;
            this.panRangeValueControls.Controls.Add(this.chkUseRange);
            this.panRangeValueControls.Controls.Add(this.panRangeOfValues);
            this.panRangeValueControls.Location = new System.Drawing.Point(12, 59);
            this.panRangeValueControls.Name = "panRangeValueControls";
            this.panRangeValueControls.Size = new System.Drawing.Size(369, 104);
            this.panRangeValueControls.TabIndex = 1;
            // 
            // panRangeOfValues
            // 
            this.panRangeOfValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panRangeOfValues.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.panRangeOfValues.Appearance.Options.UseBackColor = true;
            this.panRangeOfValues.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panRangeOfValues.Controls.Add(this.txtValueEndOfRange);
            this.panRangeOfValues.Controls.Add(this.txtValueStartOfRange);
            this.panRangeOfValues.Controls.Add(this.lblEndOfRange);
            this.panRangeOfValues.Controls.Add(this.lblStartOfRange);
            this.panRangeOfValues.Location = new System.Drawing.Point(5, 31);
            this.panRangeOfValues.Name = "panRangeOfValues";
            this.panRangeOfValues.Size = new System.Drawing.Size(359, 67);
            this.panRangeOfValues.TabIndex = 1;
            // 
            // txtValueEndOfRange
            // 
            this.txtValueEndOfRange.EditValue = 0F;
            this.txtValueEndOfRange.Location = new System.Drawing.Point(149, 40);
            this.txtValueEndOfRange.Name = "txtValueEndOfRange";
            this.txtValueEndOfRange.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValueEndOfRange.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValueEndOfRange.Properties.Mask.EditMask = "n";
            this.txtValueEndOfRange.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValueEndOfRange.Size = new System.Drawing.Size(76, 20);
            this.txtValueEndOfRange.TabIndex = 3;
            // 
            // txtValueStartOfRange
            // 
            this.txtValueStartOfRange.EditValue = 0F;
            this.txtValueStartOfRange.Location = new System.Drawing.Point(149, 10);
            this.txtValueStartOfRange.Name = "txtValueStartOfRange";
            this.txtValueStartOfRange.Properties.Appearance.Options.UseTextOptions = true;
            this.txtValueStartOfRange.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtValueStartOfRange.Properties.Mask.EditMask = "n";
            this.txtValueStartOfRange.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtValueStartOfRange.Size = new System.Drawing.Size(76, 20);
            this.txtValueStartOfRange.TabIndex = 1;
            // 
            // lblEndOfRange
            // 
            this.lblEndOfRange.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblEndOfRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblEndOfRange.Location = new System.Drawing.Point(86, 43);
            this.lblEndOfRange.Name = "lblEndOfRange";
            this.lblEndOfRange.Size = new System.Drawing.Size(57, 13);
            this.lblEndOfRange.TabIndex = 2;
            this.lblEndOfRange.Text = "End Value:";
            // 
            // lblStartOfRange
            // 
            this.lblStartOfRange.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblStartOfRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblStartOfRange.Location = new System.Drawing.Point(86, 13);
            this.lblStartOfRange.Name = "lblStartOfRange";
            this.lblStartOfRange.Size = new System.Drawing.Size(57, 13);
            this.lblStartOfRange.TabIndex = 0;
            this.lblStartOfRange.Text = "Start Value:";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(31)))), ((int)(((byte)(53)))));
            this.btnOk.Appearance.Options.UseForeColor = true;
            this.btnOk.Location = new System.Drawing.Point(224, 209);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(31)))), ((int)(((byte)(53)))));
            this.btnCancel.Appearance.Options.UseForeColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(306, 209);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panSingleValue
            // 
            this.panSingleValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panSingleValue.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.panSingleValue.Appearance.Options.UseBackColor = true;
            this.panSingleValue.Controls.Add(this.txtNewValue);
            this.panSingleValue.Controls.Add(this.lblValue);
            this.panSingleValue.Location = new System.Drawing.Point(12, 12);
            this.panSingleValue.Name = "panSingleValue";
            this.panSingleValue.Size = new System.Drawing.Size(369, 41);
            this.panSingleValue.TabIndex = 0;
            // 
            // txtNewValue
            // 
            this.txtNewValue.EditValue = 0F;
            this.txtNewValue.Location = new System.Drawing.Point(154, 12);
            this.txtNewValue.Name = "txtNewValue";
            this.txtNewValue.Properties.Appearance.Options.UseTextOptions = true;
            this.txtNewValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtNewValue.Properties.Mask.EditMask = "####0.00";
            this.txtNewValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtNewValue.Size = new System.Drawing.Size(76, 20);
            this.txtNewValue.TabIndex = 1;
            // 
            // panValuesValidationLamp
            // 
            this.panValuesValidationLamp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panValuesValidationLamp.BackColor = System.Drawing.Color.DarkGray;
            this.panValuesValidationLamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panValuesValidationLamp.Location = new System.Drawing.Point(199, 212);
            this.panValuesValidationLamp.Name = "panValuesValidationLamp";
            this.panValuesValidationLamp.Size = new System.Drawing.Size(17, 17);
            this.panValuesValidationLamp.TabIndex = 3;
            // 
            // tmrPeriodic
            // 
            this.tmrPeriodic.Tick += new System.EventHandler(this.tmrPeriodic_Tick);
            // 
            // panMaxMin
            // 
            this.panMaxMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panMaxMin.Controls.Add(this.lblMinValue);
            this.panMaxMin.Controls.Add(this.lblMaxValue);
            this.panMaxMin.Controls.Add(this.lblMinText);
            this.panMaxMin.Controls.Add(this.lblMaxText);
            this.panMaxMin.Location = new System.Drawing.Point(12, 176);
            this.panMaxMin.Name = "panMaxMin";
            this.panMaxMin.Size = new System.Drawing.Size(157, 56);
            this.panMaxMin.TabIndex = 2;
            // 
            // lblMinValue
            // 
            this.lblMinValue.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblMinValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblMinValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblMinValue.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblMinValue.Location = new System.Drawing.Point(74, 28);
            this.lblMinValue.Name = "lblMinValue";
            this.lblMinValue.Size = new System.Drawing.Size(65, 19);
            this.lblMinValue.TabIndex = 3;
            this.lblMinValue.Text = "0";
            // 
            // lblMaxValue
            // 
            this.lblMaxValue.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblMaxValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblMaxValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblMaxValue.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.lblMaxValue.Location = new System.Drawing.Point(74, 9);
            this.lblMaxValue.Name = "lblMaxValue";
            this.lblMaxValue.Size = new System.Drawing.Size(65, 19);
            this.lblMaxValue.TabIndex = 1;
            this.lblMaxValue.Text = "0";
            // 
            // lblMinText
            // 
            this.lblMinText.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblMinText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblMinText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblMinText.Location = new System.Drawing.Point(2, 31);
            this.lblMinText.Name = "lblMinText";
            this.lblMinText.Size = new System.Drawing.Size(66, 13);
            this.lblMinText.TabIndex = 2;
            this.lblMinText.Text = "Min:";
            // 
            // lblMaxText
            // 
            this.lblMaxText.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.lblMaxText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblMaxText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblMaxText.Location = new System.Drawing.Point(5, 12);
            this.lblMaxText.Name = "lblMaxText";
            this.lblMaxText.Size = new System.Drawing.Size(63, 13);
            this.lblMaxText.TabIndex = 0;
            this.lblMaxText.Text = "Max:";
            // 
            // btnRestoreStockValues
            // 
            this.btnRestoreStockValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreStockValues.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(31)))), ((int)(((byte)(53)))));
            this.btnRestoreStockValues.Appearance.Options.UseForeColor = true;
            this.btnRestoreStockValues.Location = new System.Drawing.Point(224, 183);
            this.btnRestoreStockValues.Name = "btnRestoreStockValues";
            this.btnRestoreStockValues.Size = new System.Drawing.Size(157, 23);
            toolTipTitleItem1.Text = "Restore Stock Values";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Replaces the currently selected cell\'s values with stock values. (The values that were originally provided by the OEM). ";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.btnRestoreStockValues.SuperTip = superToolTip1;
            this.btnRestoreStockValues.TabIndex = 6;
            this.btnRestoreStockValues.Text = "Restore Stock Values";
            this.btnRestoreStockValues.Click += new System.EventHandler(this.btnRestoreStockValues_Click);
            // 
            // FormCalibEditorAxisValue
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(393, 242);
            this.Controls.Add(this.btnRestoreStockValues);
            this.Controls.Add(this.panMaxMin);
            this.Controls.Add(this.panValuesValidationLamp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panRangeValueControls);
            this.Controls.Add(this.panSingleValue);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCalibEditorAxisValue";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Axis Value";
            this.Shown += new System.EventHandler(this.FormCalibEditorAxisValue_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.chkUseRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panRangeValueControls)).EndInit();
            this.panRangeValueControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panRangeOfValues)).EndInit();
            this.panRangeOfValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtValueEndOfRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtValueStartOfRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panSingleValue)).EndInit();
            this.panSingleValue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtNewValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panMaxMin)).EndInit();
            this.panMaxMin.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.LabelControl lblValue;
        private DevExpress.XtraEditors.CheckEdit chkUseRange;
        private DevExpress.XtraEditors.PanelControl panRangeValueControls;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.PanelControl panRangeOfValues;
        private DevExpress.XtraEditors.PanelControl panSingleValue;
        private System.Windows.Forms.Panel panValuesValidationLamp;
        private System.Windows.Forms.Timer tmrPeriodic;
        private DevExpress.XtraEditors.PanelControl panMaxMin;
        private DevExpress.XtraEditors.LabelControl lblMinText;
        private DevExpress.XtraEditors.LabelControl lblMaxText;
        private DevExpress.XtraEditors.LabelControl lblMinValue;
        private DevExpress.XtraEditors.LabelControl lblMaxValue;
        private DevExpress.XtraEditors.LabelControl lblStartOfRange;
        private DevExpress.XtraEditors.LabelControl lblEndOfRange;
        private DevExpress.XtraEditors.TextEdit txtValueEndOfRange;
        private DevExpress.XtraEditors.TextEdit txtValueStartOfRange;
        private DevExpress.XtraEditors.TextEdit txtNewValue;
        private DevExpress.XtraEditors.SimpleButton btnRestoreStockValues;
    }
}
