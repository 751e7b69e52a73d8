namespace DORLATIX.Controls.DevX.Dialogs
{
    partial class FormLinearSensorCalibration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLinearSensorCalibration));
            this.panelData = new DevExpress.XtraEditors.PanelControl();
            this.timerPaintUpdate = new System.Windows.Forms.Timer(this.components);
            this.checkEditAutoSetEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.spinEditMin = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditMax = new DevExpress.XtraEditors.SpinEdit();
            this.checkEditInverseCalibration = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonResetMin = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonResetMax = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoSetEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInverseCalibration.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelData
            // 
            this.panelData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelData.Location = new System.Drawing.Point(29, 266);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(560, 100);
            this.panelData.TabIndex = 0;
            this.panelData.Paint += new System.Windows.Forms.PaintEventHandler(this.panelData_Paint);
            // 
            // timerPaintUpdate
            // 
            this.timerPaintUpdate.Interval = 10;
            this.timerPaintUpdate.Tick += new System.EventHandler(this.timerPaintUpdate_Tick);
            // 
            // checkEditAutoSetEnabled
            // 
            this.checkEditAutoSetEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditAutoSetEnabled.EditValue = true;
            this.checkEditAutoSetEnabled.Location = new System.Drawing.Point(522, 374);
            this.checkEditAutoSetEnabled.Name = "checkEditAutoSetEnabled";
            this.checkEditAutoSetEnabled.Properties.Caption = "Auto Set";
            this.checkEditAutoSetEnabled.Size = new System.Drawing.Size(63, 19);
            this.checkEditAutoSetEnabled.TabIndex = 1;
            this.checkEditAutoSetEnabled.CheckedChanged += new System.EventHandler(this.checkEdit1_CheckedChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.simpleButtonOk);
            this.panelControl1.Controls.Add(this.simpleButtonCancel);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 442);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(618, 41);
            this.panelControl1.TabIndex = 4;
            // 
            // simpleButtonOk
            // 
            this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOk.Enabled = false;
            this.simpleButtonOk.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonOk.ImageOptions.Image")));
            this.simpleButtonOk.Location = new System.Drawing.Point(423, 8);
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Size = new System.Drawing.Size(92, 23);
            this.simpleButtonOk.TabIndex = 2;
            this.simpleButtonOk.Text = "Ok";
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonCancel.ImageOptions.Image")));
            this.simpleButtonCancel.Location = new System.Drawing.Point(521, 8);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(92, 23);
            this.simpleButtonCancel.TabIndex = 3;
            this.simpleButtonCancel.Text = "Cancel";
            // 
            // spinEditMin
            // 
            this.spinEditMin.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditMin.Enabled = false;
            this.spinEditMin.Location = new System.Drawing.Point(55, 374);
            this.spinEditMin.Name = "spinEditMin";
            this.spinEditMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditMin.Properties.DisplayFormat.FormatString = "f";
            this.spinEditMin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditMin.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditMin.Properties.Mask.EditMask = "f";
            this.spinEditMin.Properties.MaxValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spinEditMin.Size = new System.Drawing.Size(100, 20);
            this.spinEditMin.TabIndex = 5;
            this.spinEditMin.EditValueChanged += new System.EventHandler(this.spinEditMin_EditValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(29, 377);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(20, 13);
            this.labelControl1.TabIndex = 6;
            this.labelControl1.Text = "Min:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(181, 377);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(24, 13);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "Max:";
            // 
            // spinEditMax
            // 
            this.spinEditMax.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditMax.Enabled = false;
            this.spinEditMax.Location = new System.Drawing.Point(207, 374);
            this.spinEditMax.Name = "spinEditMax";
            this.spinEditMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditMax.Properties.DisplayFormat.FormatString = "f";
            this.spinEditMax.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditMax.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditMax.Properties.Mask.EditMask = "f";
            this.spinEditMax.Properties.MaxValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spinEditMax.Size = new System.Drawing.Size(100, 20);
            this.spinEditMax.TabIndex = 7;
            this.spinEditMax.EditValueChanged += new System.EventHandler(this.spinEditMax_EditValueChanged);
            // 
            // checkEditInverseCalibration
            // 
            this.checkEditInverseCalibration.Location = new System.Drawing.Point(313, 375);
            this.checkEditInverseCalibration.Name = "checkEditInverseCalibration";
            this.checkEditInverseCalibration.Properties.Caption = "Inverse";
            this.checkEditInverseCalibration.Size = new System.Drawing.Size(75, 19);
            this.checkEditInverseCalibration.TabIndex = 9;
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Image = global::DORLATIX.Controls.DevX.Properties.Resources.tpscalibration;
            this.labelControl3.Appearance.Options.UseImage = true;
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.labelControl3.Location = new System.Drawing.Point(29, 8);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(560, 208);
            this.labelControl3.TabIndex = 0;
            // 
            // simpleButtonResetMin
            // 
            this.simpleButtonResetMin.Location = new System.Drawing.Point(55, 400);
            this.simpleButtonResetMin.Name = "simpleButtonResetMin";
            this.simpleButtonResetMin.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonResetMin.TabIndex = 11;
            this.simpleButtonResetMin.Text = "Reset";
            this.simpleButtonResetMin.Click += new System.EventHandler(this.simpleButtonReset_Click);
            // 
            // simpleButtonResetMax
            // 
            this.simpleButtonResetMax.Location = new System.Drawing.Point(207, 400);
            this.simpleButtonResetMax.Name = "simpleButtonResetMax";
            this.simpleButtonResetMax.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonResetMax.TabIndex = 12;
            this.simpleButtonResetMax.Text = "Reset";
            this.simpleButtonResetMax.Click += new System.EventHandler(this.simpleButtonReset_Click);
            // 
            // FormLinearSensorCalibration
            // 
            this.AcceptButton = this.simpleButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(618, 483);
            this.Controls.Add(this.simpleButtonResetMax);
            this.Controls.Add(this.simpleButtonResetMin);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.checkEditInverseCalibration);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.spinEditMax);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.spinEditMin);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.checkEditAutoSetEnabled);
            this.Controls.Add(this.panelData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormLinearSensorCalibration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Throttle Calibration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLinearSensorCalibration_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.panelData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoSetEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInverseCalibration.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelData;
        private System.Windows.Forms.Timer timerPaintUpdate;
        private DevExpress.XtraEditors.CheckEdit checkEditAutoSetEnabled;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SpinEdit spinEditMin;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEditMax;
        private DevExpress.XtraEditors.CheckEdit checkEditInverseCalibration;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SimpleButton simpleButtonResetMin;
        private DevExpress.XtraEditors.SimpleButton simpleButtonResetMax;
    }
}
