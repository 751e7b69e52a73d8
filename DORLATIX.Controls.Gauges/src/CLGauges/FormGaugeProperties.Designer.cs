namespace DORLATIX.Controls.Gauges.CLGauges
{
#pragma warning disable 1591
    partial class FormGaugeProperties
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGaugeProperties));
            this.textEditGaugeTitle = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditPrecision = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditTicks = new DevExpress.XtraEditors.SpinEdit();
            this.textEditMinValue = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditMaxValue = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonUseUnitPrecision = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAutoTicks = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonUseChannelPrecision = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.panelControlCustomGaugeProperties = new DevExpress.XtraEditors.PanelControl();
            this.checkEditPinMinMax = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditWidth = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditHeight = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditY = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditX = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditGaugeTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTicks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPinMinMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditX.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditGaugeTitle
            // 
            this.textEditGaugeTitle.Location = new System.Drawing.Point(80, 37);
            this.textEditGaugeTitle.Name = "textEditGaugeTitle";
            this.textEditGaugeTitle.Size = new System.Drawing.Size(347, 20);
            this.textEditGaugeTitle.TabIndex = 0;
            this.textEditGaugeTitle.EditValueChanged += new System.EventHandler(this.textEditGaugeTitle_EditValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(50, 40);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(24, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Title:";
            // 
            // spinEditPrecision
            // 
            this.spinEditPrecision.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditPrecision.Location = new System.Drawing.Point(80, 86);
            this.spinEditPrecision.Name = "spinEditPrecision";
            this.spinEditPrecision.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditPrecision.Properties.IsFloatValue = false;
            this.spinEditPrecision.Properties.Mask.EditMask = "N00";
            this.spinEditPrecision.Properties.MaxValue = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.spinEditPrecision.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.spinEditPrecision.Size = new System.Drawing.Size(112, 20);
            this.spinEditPrecision.TabIndex = 1;
            this.spinEditPrecision.EditValueChanged += new System.EventHandler(this.spinEditPrecision_EditValueChanged);
            this.spinEditPrecision.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.spinEdit1_CustomDisplayText);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(28, 89);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(46, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Precision:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(47, 135);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(27, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "Ticks:";
            // 
            // spinEditTicks
            // 
            this.spinEditTicks.EditValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEditTicks.Location = new System.Drawing.Point(80, 132);
            this.spinEditTicks.Name = "spinEditTicks";
            this.spinEditTicks.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditTicks.Properties.IsFloatValue = false;
            this.spinEditTicks.Properties.Mask.EditMask = "N00";
            this.spinEditTicks.Properties.MaxValue = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.spinEditTicks.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEditTicks.Size = new System.Drawing.Size(112, 20);
            this.spinEditTicks.TabIndex = 4;
            this.spinEditTicks.EditValueChanged += new System.EventHandler(this.spinEditTicks_EditValueChanged);
            // 
            // textEditMinValue
            // 
            this.textEditMinValue.Location = new System.Drawing.Point(80, 178);
            this.textEditMinValue.Name = "textEditMinValue";
            this.textEditMinValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMinValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditMinValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMinValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditMinValue.Size = new System.Drawing.Size(112, 20);
            this.textEditMinValue.TabIndex = 5;
            this.textEditMinValue.EditValueChanged += new System.EventHandler(this.textEditMinValue_EditValueChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(25, 181);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(49, 13);
            this.labelControl4.TabIndex = 7;
            this.labelControl4.Text = "Min Value:";
            // 
            // textEditMaxValue
            // 
            this.textEditMaxValue.Location = new System.Drawing.Point(284, 178);
            this.textEditMaxValue.Name = "textEditMaxValue";
            this.textEditMaxValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMaxValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditMaxValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMaxValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditMaxValue.Size = new System.Drawing.Size(112, 20);
            this.textEditMaxValue.TabIndex = 6;
            this.textEditMaxValue.EditValueChanged += new System.EventHandler(this.textEditMaxValue_EditValueChanged);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(225, 181);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(53, 13);
            this.labelControl5.TabIndex = 9;
            this.labelControl5.Text = "Max Value:";
            // 
            // simpleButtonUseUnitPrecision
            // 
            this.simpleButtonUseUnitPrecision.Location = new System.Drawing.Point(225, 84);
            this.simpleButtonUseUnitPrecision.Name = "simpleButtonUseUnitPrecision";
            this.simpleButtonUseUnitPrecision.Size = new System.Drawing.Size(97, 23);
            this.simpleButtonUseUnitPrecision.TabIndex = 2;
            this.simpleButtonUseUnitPrecision.Text = "Unit Precision";
            this.simpleButtonUseUnitPrecision.Click += new System.EventHandler(this.simpleButtonUseUnitPrecision_Click);
            // 
            // simpleButtonAutoTicks
            // 
            this.simpleButtonAutoTicks.Location = new System.Drawing.Point(225, 130);
            this.simpleButtonAutoTicks.Name = "simpleButtonAutoTicks";
            this.simpleButtonAutoTicks.Size = new System.Drawing.Size(202, 23);
            this.simpleButtonAutoTicks.TabIndex = 11;
            this.simpleButtonAutoTicks.Text = "Auto Ticks";
            this.simpleButtonAutoTicks.Click += new System.EventHandler(this.simpleButtonAutoTicks_Click);
            // 
            // simpleButtonUseChannelPrecision
            // 
            this.simpleButtonUseChannelPrecision.Location = new System.Drawing.Point(328, 84);
            this.simpleButtonUseChannelPrecision.Name = "simpleButtonUseChannelPrecision";
            this.simpleButtonUseChannelPrecision.Size = new System.Drawing.Size(99, 23);
            this.simpleButtonUseChannelPrecision.TabIndex = 3;
            this.simpleButtonUseChannelPrecision.Text = "Channel Precision";
            this.simpleButtonUseChannelPrecision.Click += new System.EventHandler(this.simpleUseChannelPrecision_Click);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.simpleButtonCancel);
            this.panelControl1.Controls.Add(this.simpleButtonOk);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 601);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(470, 50);
            this.panelControl1.TabIndex = 20;
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonCancel.ImageOptions.Image")));
            this.simpleButtonCancel.Location = new System.Drawing.Point(379, 14);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(76, 23);
            this.simpleButtonCancel.TabIndex = 17;
            this.simpleButtonCancel.Text = "Cancel";
            // 
            // simpleButtonOk
            // 
            this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOk.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonOk.ImageOptions.Image")));
            this.simpleButtonOk.Location = new System.Drawing.Point(258, 14);
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Size = new System.Drawing.Size(115, 23);
            this.simpleButtonOk.TabIndex = 15;
            this.simpleButtonOk.Text = "OK";
            // 
            // panelControlCustomGaugeProperties
            // 
            this.panelControlCustomGaugeProperties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlCustomGaugeProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControlCustomGaugeProperties.Location = new System.Drawing.Point(0, 348);
            this.panelControlCustomGaugeProperties.Name = "panelControlCustomGaugeProperties";
            this.panelControlCustomGaugeProperties.Size = new System.Drawing.Size(470, 253);
            this.panelControlCustomGaugeProperties.TabIndex = 14;
            // 
            // checkEditPinMinMax
            // 
            this.checkEditPinMinMax.Location = new System.Drawing.Point(80, 220);
            this.checkEditPinMinMax.Name = "checkEditPinMinMax";
            this.checkEditPinMinMax.Properties.Caption = "Pin Min/Max Seen";
            this.checkEditPinMinMax.Size = new System.Drawing.Size(112, 19);
            this.checkEditPinMinMax.TabIndex = 7;
            this.checkEditPinMinMax.CheckedChanged += new System.EventHandler(this.checkEditPinMinMax_CheckedChanged);
            // 
            // spinEditWidth
            // 
            this.spinEditWidth.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditWidth.Location = new System.Drawing.Point(284, 276);
            this.spinEditWidth.Name = "spinEditWidth";
            this.spinEditWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditWidth.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditWidth.Properties.IsFloatValue = false;
            this.spinEditWidth.Properties.Mask.EditMask = "N00";
            this.spinEditWidth.Properties.MaxValue = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.spinEditWidth.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditWidth.Size = new System.Drawing.Size(112, 20);
            this.spinEditWidth.TabIndex = 12;
            // 
            // spinEditHeight
            // 
            this.spinEditHeight.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditHeight.Location = new System.Drawing.Point(284, 306);
            this.spinEditHeight.Name = "spinEditHeight";
            this.spinEditHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditHeight.Properties.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditHeight.Properties.IsFloatValue = false;
            this.spinEditHeight.Properties.Mask.EditMask = "N00";
            this.spinEditHeight.Properties.MaxValue = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.spinEditHeight.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditHeight.Size = new System.Drawing.Size(112, 20);
            this.spinEditHeight.TabIndex = 13;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(246, 279);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(32, 13);
            this.labelControl6.TabIndex = 5;
            this.labelControl6.Text = "Width:";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(243, 309);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(35, 13);
            this.labelControl7.TabIndex = 6;
            this.labelControl7.Text = "Height:";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(64, 309);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(10, 13);
            this.labelControl8.TabIndex = 10;
            this.labelControl8.Text = "Y:";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(64, 279);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(10, 13);
            this.labelControl9.TabIndex = 9;
            this.labelControl9.Text = "X:";
            // 
            // spinEditY
            // 
            this.spinEditY.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditY.Location = new System.Drawing.Point(80, 306);
            this.spinEditY.Name = "spinEditY";
            this.spinEditY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditY.Properties.IsFloatValue = false;
            this.spinEditY.Properties.Mask.EditMask = "N00";
            this.spinEditY.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinEditY.Size = new System.Drawing.Size(112, 20);
            this.spinEditY.TabIndex = 11;
            // 
            // spinEditX
            // 
            this.spinEditX.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinEditX.Location = new System.Drawing.Point(80, 276);
            this.spinEditX.Name = "spinEditX";
            this.spinEditX.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditX.Properties.IsFloatValue = false;
            this.spinEditX.Properties.Mask.EditMask = "N00";
            this.spinEditX.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinEditX.Size = new System.Drawing.Size(112, 20);
            this.spinEditX.TabIndex = 10;
            // 
            // FormGaugeProperties
            // 
            this.AcceptButton = this.simpleButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(470, 651);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.checkEditPinMinMax);
            this.Controls.Add(this.spinEditY);
            this.Controls.Add(this.panelControlCustomGaugeProperties);
            this.Controls.Add(this.spinEditX);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.simpleButtonUseChannelPrecision);
            this.Controls.Add(this.spinEditHeight);
            this.Controls.Add(this.simpleButtonAutoTicks);
            this.Controls.Add(this.spinEditWidth);
            this.Controls.Add(this.simpleButtonUseUnitPrecision);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.textEditMaxValue);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.textEditMinValue);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.spinEditTicks);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.spinEditPrecision);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.textEditGaugeTitle);
            this.Name = "FormGaugeProperties";
            this.ShowIcon = false;
            this.Text = "Gauge Properties";
            ((System.ComponentModel.ISupportInitialize)(this.textEditGaugeTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTicks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPinMinMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditX.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        public DevExpress.XtraEditors.PanelControl panelControlCustomGaugeProperties;
        public DevExpress.XtraEditors.SpinEdit spinEditTicks;
        public DevExpress.XtraEditors.TextEdit textEditMinValue;
        public DevExpress.XtraEditors.TextEdit textEditMaxValue;
        public DevExpress.XtraEditors.SimpleButton simpleButtonUseUnitPrecision;
        public DevExpress.XtraEditors.SimpleButton simpleButtonAutoTicks;
        public DevExpress.XtraEditors.SimpleButton simpleButtonUseChannelPrecision;
        public DevExpress.XtraEditors.TextEdit textEditGaugeTitle;
        public DevExpress.XtraEditors.SpinEdit spinEditPrecision;
        public DevExpress.XtraEditors.CheckEdit checkEditPinMinMax;
        public DevExpress.XtraEditors.SpinEdit spinEditHeight;
        public DevExpress.XtraEditors.SpinEdit spinEditWidth;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        public DevExpress.XtraEditors.SpinEdit spinEditY;
        public DevExpress.XtraEditors.SpinEdit spinEditX;
    }
#pragma warning restore 1591
}
