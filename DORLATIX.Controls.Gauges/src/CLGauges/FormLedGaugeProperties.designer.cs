namespace DORLATIX.Controls.Gauges.CLGauges
{
    partial class FormLedGaugeProperties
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
            this.textEditRangeValue1 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlGreaterOrEqual = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditRangeColor1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditRangeColor2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRangeValue2 = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEditRangeColor3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRangeValue3 = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEditRangeColor4 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRangeValue4 = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).BeginInit();
            this.panelControlCustomGaugeProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTicks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditGaugeTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPinMinMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue4.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlCustomGaugeProperties
            // 
            this.panelControlCustomGaugeProperties.Controls.Add(this.comboBoxEditRangeColor4);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl11);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl12);
            this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue4);
            this.panelControlCustomGaugeProperties.Controls.Add(this.comboBoxEditRangeColor3);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl9);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl10);
            this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue3);
            this.panelControlCustomGaugeProperties.Controls.Add(this.comboBoxEditRangeColor2);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl7);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl8);
            this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue2);
            this.panelControlCustomGaugeProperties.Controls.Add(this.comboBoxEditRangeColor1);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControlGreaterOrEqual);
            this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl6);
            this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue1);
            this.panelControlCustomGaugeProperties.TabIndex = 13;
            // 
            // spinEditTicks
            // 
            this.spinEditTicks.Properties.Mask.EditMask = "N00";
            // 
            // textEditMinValue
            // 
            this.textEditMinValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMinValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditMinValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMinValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditMinValue.TabIndex = 6;
            // 
            // textEditMaxValue
            // 
            this.textEditMaxValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMaxValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditMaxValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMaxValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditMaxValue.TabIndex = 7;
            // 
            // simpleButtonAutoTicks
            // 
            this.simpleButtonAutoTicks.TabIndex = 5;
            // 
            // spinEditPrecision
            // 
            this.spinEditPrecision.Properties.Mask.EditMask = "N00";
            // 
            // checkEditPinMinMax
            // 
            this.checkEditPinMinMax.TabIndex = 8;
            this.checkEditPinMinMax.Visible = false;
            // 
            // spinEditHeight
            // 
            this.spinEditHeight.Properties.Mask.EditMask = "N00";
            this.spinEditHeight.TabIndex = 12;
            // 
            // spinEditWidth
            // 
            this.spinEditWidth.Properties.Mask.EditMask = "N00";
            this.spinEditWidth.TabIndex = 11;
            // 
            // spinEditY
            // 
            this.spinEditY.Properties.Mask.EditMask = "N00";
            this.spinEditY.TabIndex = 10;
            // 
            // spinEditX
            // 
            this.spinEditX.Properties.Mask.EditMask = "N00";
            this.spinEditX.TabIndex = 9;
            // 
            // textEditRangeValue1
            // 
            this.textEditRangeValue1.Location = new System.Drawing.Point(351, 52);
            this.textEditRangeValue1.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.textEditRangeValue1.Name = "textEditRangeValue1";
            this.textEditRangeValue1.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditRangeValue1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditRangeValue1.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditRangeValue1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditRangeValue1.Size = new System.Drawing.Size(77, 20);
            this.textEditRangeValue1.TabIndex = 2;
            this.textEditRangeValue1.EditValueChanged += new System.EventHandler(this.textEditRangeValue1_EditValueChanged);
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(19, 55);
            this.labelControl6.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(55, 13);
            this.labelControl6.TabIndex = 1;
            this.labelControl6.Text = "Turn LED...";
            // 
            // labelControlGreaterOrEqual
            // 
            this.labelControlGreaterOrEqual.Location = new System.Drawing.Point(219, 55);
            this.labelControlGreaterOrEqual.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControlGreaterOrEqual.Name = "labelControlGreaterOrEqual";
            this.labelControlGreaterOrEqual.Size = new System.Drawing.Size(126, 13);
            this.labelControlGreaterOrEqual.TabIndex = 2;
            this.labelControlGreaterOrEqual.Text = "When greater or equal to:";
            // 
            // comboBoxEditRangeColor1
            // 
            this.comboBoxEditRangeColor1.Location = new System.Drawing.Point(80, 52);
            this.comboBoxEditRangeColor1.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.comboBoxEditRangeColor1.Name = "comboBoxEditRangeColor1";
            this.comboBoxEditRangeColor1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditRangeColor1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditRangeColor1.Size = new System.Drawing.Size(112, 20);
            this.comboBoxEditRangeColor1.TabIndex = 1;
            this.comboBoxEditRangeColor1.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditRangeColor1_SelectedIndexChanged);
            this.comboBoxEditRangeColor1.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.comboBoxEditRangeColorN_CustomDisplayText);
            // 
            // comboBoxEditRangeColor2
            // 
            this.comboBoxEditRangeColor2.Location = new System.Drawing.Point(80, 95);
            this.comboBoxEditRangeColor2.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.comboBoxEditRangeColor2.Name = "comboBoxEditRangeColor2";
            this.comboBoxEditRangeColor2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditRangeColor2.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditRangeColor2.Size = new System.Drawing.Size(112, 20);
            this.comboBoxEditRangeColor2.TabIndex = 3;
            this.comboBoxEditRangeColor2.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditRangeColor2_SelectedIndexChanged);
            this.comboBoxEditRangeColor2.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.comboBoxEditRangeColorN_CustomDisplayText);
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(219, 98);
            this.labelControl7.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(126, 13);
            this.labelControl7.TabIndex = 6;
            this.labelControl7.Text = "When greater or equal to:";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(19, 98);
            this.labelControl8.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(55, 13);
            this.labelControl8.TabIndex = 5;
            this.labelControl8.Text = "Turn LED...";
            // 
            // textEditRangeValue2
            // 
            this.textEditRangeValue2.Location = new System.Drawing.Point(351, 95);
            this.textEditRangeValue2.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.textEditRangeValue2.Name = "textEditRangeValue2";
            this.textEditRangeValue2.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditRangeValue2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditRangeValue2.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditRangeValue2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditRangeValue2.Size = new System.Drawing.Size(77, 20);
            this.textEditRangeValue2.TabIndex = 4;
            this.textEditRangeValue2.EditValueChanged += new System.EventHandler(this.textEditRangeValue2_EditValueChanged);
            // 
            // comboBoxEditRangeColor3
            // 
            this.comboBoxEditRangeColor3.Location = new System.Drawing.Point(80, 138);
            this.comboBoxEditRangeColor3.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.comboBoxEditRangeColor3.Name = "comboBoxEditRangeColor3";
            this.comboBoxEditRangeColor3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditRangeColor3.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditRangeColor3.Size = new System.Drawing.Size(112, 20);
            this.comboBoxEditRangeColor3.TabIndex = 5;
            this.comboBoxEditRangeColor3.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditRangeColor3_SelectedIndexChanged);
            this.comboBoxEditRangeColor3.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.comboBoxEditRangeColorN_CustomDisplayText);
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(219, 141);
            this.labelControl9.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(126, 13);
            this.labelControl9.TabIndex = 10;
            this.labelControl9.Text = "When greater or equal to:";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(19, 141);
            this.labelControl10.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(55, 13);
            this.labelControl10.TabIndex = 9;
            this.labelControl10.Text = "Turn LED...";
            // 
            // textEditRangeValue3
            // 
            this.textEditRangeValue3.Location = new System.Drawing.Point(351, 138);
            this.textEditRangeValue3.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.textEditRangeValue3.Name = "textEditRangeValue3";
            this.textEditRangeValue3.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditRangeValue3.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditRangeValue3.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditRangeValue3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditRangeValue3.Size = new System.Drawing.Size(77, 20);
            this.textEditRangeValue3.TabIndex = 6;
            this.textEditRangeValue3.EditValueChanged += new System.EventHandler(this.textEditRangeValue3_EditValueChanged);
            // 
            // comboBoxEditRangeColor4
            // 
            this.comboBoxEditRangeColor4.Location = new System.Drawing.Point(80, 181);
            this.comboBoxEditRangeColor4.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.comboBoxEditRangeColor4.Name = "comboBoxEditRangeColor4";
            this.comboBoxEditRangeColor4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditRangeColor4.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditRangeColor4.Size = new System.Drawing.Size(112, 20);
            this.comboBoxEditRangeColor4.TabIndex = 7;
            this.comboBoxEditRangeColor4.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditRangeColor4_SelectedIndexChanged);
            this.comboBoxEditRangeColor4.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.comboBoxEditRangeColorN_CustomDisplayText);
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(219, 184);
            this.labelControl11.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(126, 13);
            this.labelControl11.TabIndex = 14;
            this.labelControl11.Text = "When greater or equal to:";
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(19, 184);
            this.labelControl12.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(55, 13);
            this.labelControl12.TabIndex = 13;
            this.labelControl12.Text = "Turn LED...";
            // 
            // textEditRangeValue4
            // 
            this.textEditRangeValue4.Location = new System.Drawing.Point(351, 181);
            this.textEditRangeValue4.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.textEditRangeValue4.Name = "textEditRangeValue4";
            this.textEditRangeValue4.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditRangeValue4.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditRangeValue4.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditRangeValue4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditRangeValue4.Size = new System.Drawing.Size(77, 20);
            this.textEditRangeValue4.TabIndex = 8;
            this.textEditRangeValue4.EditValueChanged += new System.EventHandler(this.textEditRangeValue4_EditValueChanged);
            // 
            // FormLedGaugeProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 651);
            this.Name = "FormLedGaugeProperties";
            this.Text = "LED Gauge Properties";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).EndInit();
            this.panelControlCustomGaugeProperties.ResumeLayout(false);
            this.panelControlCustomGaugeProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTicks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditGaugeTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPinMinMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditRangeColor4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue4.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.TextEdit textEditRangeValue1;
        private DevExpress.XtraEditors.LabelControl labelControlGreaterOrEqual;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditRangeColor1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditRangeColor4;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.TextEdit textEditRangeValue4;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditRangeColor3;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.TextEdit textEditRangeValue3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditRangeColor2;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit textEditRangeValue2;
    }
}
