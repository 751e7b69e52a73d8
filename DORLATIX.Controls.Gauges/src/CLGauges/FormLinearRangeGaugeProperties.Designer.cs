namespace DORLATIX.Controls.Gauges.CLGauges
{
	partial class FormLinearRangeGaugeProperties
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
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
			this.colorPickEdit1 = new DevExpress.XtraEditors.ColorPickEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.colorPickEdit2 = new DevExpress.XtraEditors.ColorPickEdit();
			this.textEditRangeValue2 = new DevExpress.XtraEditors.TextEdit();
			this.textEditRangeValue3 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.colorPickEdit3 = new DevExpress.XtraEditors.ColorPickEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.checkEditEnable2 = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditEnable3 = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditEnable4 = new DevExpress.XtraEditors.CheckEdit();
			this.textEditRangeValue4 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.colorPickEdit4 = new DevExpress.XtraEditors.ColorPickEdit();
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
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnable2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnable3.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnable4.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue4.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit4.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControlCustomGaugeProperties
			// 
			this.panelControlCustomGaugeProperties.Controls.Add(this.checkEditEnable4);
			this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue4);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl11);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl12);
			this.panelControlCustomGaugeProperties.Controls.Add(this.colorPickEdit4);
			this.panelControlCustomGaugeProperties.Controls.Add(this.checkEditEnable3);
			this.panelControlCustomGaugeProperties.Controls.Add(this.checkEditEnable2);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl8);
			this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue3);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl9);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl10);
			this.panelControlCustomGaugeProperties.Controls.Add(this.colorPickEdit3);
			this.panelControlCustomGaugeProperties.Controls.Add(this.textEditRangeValue2);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl7);
			this.panelControlCustomGaugeProperties.Controls.Add(this.colorPickEdit2);
			this.panelControlCustomGaugeProperties.Controls.Add(this.labelControl6);
			this.panelControlCustomGaugeProperties.Controls.Add(this.colorPickEdit1);
			this.panelControlCustomGaugeProperties.TabIndex = 13;
			this.panelControlCustomGaugeProperties.Paint += new System.Windows.Forms.PaintEventHandler(this.panelControlCustomGaugeProperties_Paint);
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
			this.simpleButtonAutoTicks.Click += new System.EventHandler(this.simpleButtonAutoTicks_Click);
			// 
			// spinEditPrecision
			// 
			this.spinEditPrecision.Properties.Mask.EditMask = "N00";
			// 
			// checkEditPinMinMax
			// 
			this.checkEditPinMinMax.TabIndex = 8;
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
			// colorPickEdit1
			// 
			this.colorPickEdit1.EditValue = System.Drawing.Color.Empty;
			this.colorPickEdit1.Location = new System.Drawing.Point(80, 52);
			this.colorPickEdit1.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.colorPickEdit1.Name = "colorPickEdit1";
			this.colorPickEdit1.Properties.AutomaticColor = System.Drawing.Color.Black;
			this.colorPickEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.colorPickEdit1.Properties.ShowCustomColors = false;
			this.colorPickEdit1.Properties.ShowSystemColors = false;
			this.colorPickEdit1.Size = new System.Drawing.Size(112, 20);
			this.colorPickEdit1.TabIndex = 0;
			this.colorPickEdit1.EditValueChanged += new System.EventHandler(this.colorPickEdit1_EditValueChanged);
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(18, 55);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(56, 13);
			this.labelControl6.TabIndex = 100;
			this.labelControl6.Text = "Start Color:";
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(49, 98);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(25, 13);
			this.labelControl7.TabIndex = 101;
			this.labelControl7.Text = "Turn ";
			// 
			// colorPickEdit2
			// 
			this.colorPickEdit2.EditValue = System.Drawing.Color.Empty;
			this.colorPickEdit2.Location = new System.Drawing.Point(80, 95);
			this.colorPickEdit2.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.colorPickEdit2.Name = "colorPickEdit2";
			this.colorPickEdit2.Properties.AutomaticColor = System.Drawing.Color.Black;
			this.colorPickEdit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.colorPickEdit2.Properties.ShowCustomColors = false;
			this.colorPickEdit2.Properties.ShowSystemColors = false;
			this.colorPickEdit2.Size = new System.Drawing.Size(112, 20);
			this.colorPickEdit2.TabIndex = 2;
			this.colorPickEdit2.EditValueChanged += new System.EventHandler(this.colorPickEdit2_EditValueChanged);
			// 
			// textEditRangeValue2
			// 
			this.textEditRangeValue2.Location = new System.Drawing.Point(378, 95);
			this.textEditRangeValue2.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.textEditRangeValue2.Name = "textEditRangeValue2";
			this.textEditRangeValue2.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditRangeValue2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditRangeValue2.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
			this.textEditRangeValue2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.textEditRangeValue2.Size = new System.Drawing.Size(77, 20);
			this.textEditRangeValue2.TabIndex = 3;
			this.textEditRangeValue2.EditValueChanged += new System.EventHandler(this.textEditRangeValue2_EditValueChanged);
			// 
			// textEditRangeValue3
			// 
			this.textEditRangeValue3.Location = new System.Drawing.Point(378, 138);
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
			// labelControl9
			// 
			this.labelControl9.Appearance.Options.UseTextOptions = true;
			this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl9.Location = new System.Drawing.Point(201, 141);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.Size = new System.Drawing.Size(171, 13);
			this.labelControl9.TabIndex = 104;
			this.labelControl9.Text = "When greater or equal than:";
			// 
			// labelControl10
			// 
			this.labelControl10.Location = new System.Drawing.Point(49, 141);
			this.labelControl10.Name = "labelControl10";
			this.labelControl10.Size = new System.Drawing.Size(25, 13);
			this.labelControl10.TabIndex = 103;
			this.labelControl10.Text = "Turn ";
			// 
			// colorPickEdit3
			// 
			this.colorPickEdit3.EditValue = System.Drawing.Color.Empty;
			this.colorPickEdit3.Location = new System.Drawing.Point(80, 138);
			this.colorPickEdit3.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.colorPickEdit3.Name = "colorPickEdit3";
			this.colorPickEdit3.Properties.AutomaticColor = System.Drawing.Color.Black;
			this.colorPickEdit3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.colorPickEdit3.Properties.ShowCustomColors = false;
			this.colorPickEdit3.Properties.ShowSystemColors = false;
			this.colorPickEdit3.Size = new System.Drawing.Size(112, 20);
			this.colorPickEdit3.TabIndex = 5;
			this.colorPickEdit3.EditValueChanged += new System.EventHandler(this.colorPickEdit3_EditValueChanged);
			// 
			// labelControl8
			// 
			this.labelControl8.Appearance.Options.UseTextOptions = true;
			this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl8.Location = new System.Drawing.Point(201, 98);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(171, 13);
			this.labelControl8.TabIndex = 102;
			this.labelControl8.Text = "When greater or equal than:";
			// 
			// checkEditEnable2
			// 
			this.checkEditEnable2.Location = new System.Drawing.Point(15, 96);
			this.checkEditEnable2.Name = "checkEditEnable2";
			this.checkEditEnable2.Properties.Caption = "";
			this.checkEditEnable2.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.checkEditEnable2.Size = new System.Drawing.Size(28, 19);
			toolTipTitleItem1.Text = "Enabled";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = "Sets whether the color breakpoint will be applied or not. (Disabled breakpoints wi" +
    "ll not be saved).";
			superToolTip2.Items.Add(toolTipTitleItem1);
			superToolTip2.Items.Add(toolTipItem1);
			this.checkEditEnable2.SuperTip = superToolTip2;
			this.checkEditEnable2.TabIndex = 1;
			this.checkEditEnable2.CheckedChanged += new System.EventHandler(this.checkEditEnable2_CheckedChanged);
			// 
			// checkEditEnable3
			// 
			this.checkEditEnable3.Location = new System.Drawing.Point(15, 138);
			this.checkEditEnable3.Name = "checkEditEnable3";
			this.checkEditEnable3.Properties.Caption = "";
			this.checkEditEnable3.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.checkEditEnable3.Size = new System.Drawing.Size(28, 19);
			toolTipTitleItem2.Text = "Enabled";
			toolTipItem2.LeftIndent = 6;
			toolTipItem2.Text = "Sets whether the color breakpoint will be applied or not. (Disabled breakpoints wi" +
    "ll not be saved).";
			superToolTip1.Items.Add(toolTipTitleItem2);
			superToolTip1.Items.Add(toolTipItem2);
			this.checkEditEnable3.SuperTip = superToolTip1;
			this.checkEditEnable3.TabIndex = 4;
			this.checkEditEnable3.CheckedChanged += new System.EventHandler(this.checkEditEnable3_CheckedChanged);
			// 
			// checkEditEnable4
			// 
			this.checkEditEnable4.Location = new System.Drawing.Point(15, 181);
			this.checkEditEnable4.Name = "checkEditEnable4";
			this.checkEditEnable4.Properties.Caption = "";
			this.checkEditEnable4.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.checkEditEnable4.Size = new System.Drawing.Size(28, 19);
			toolTipTitleItem3.Text = "Enabled";
			toolTipItem3.LeftIndent = 6;
			toolTipItem3.Text = "Sets whether the color breakpoint will be applied or not. (Disabled breakpoints wi" +
    "ll not be saved).";
			superToolTip3.Items.Add(toolTipTitleItem3);
			superToolTip3.Items.Add(toolTipItem3);
			this.checkEditEnable4.SuperTip = superToolTip3;
			this.checkEditEnable4.TabIndex = 7;
			this.checkEditEnable4.CheckedChanged += new System.EventHandler(this.checkEditEnable4_CheckedChanged);
			// 
			// textEditRangeValue4
			// 
			this.textEditRangeValue4.Location = new System.Drawing.Point(378, 181);
			this.textEditRangeValue4.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.textEditRangeValue4.Name = "textEditRangeValue4";
			this.textEditRangeValue4.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditRangeValue4.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditRangeValue4.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
			this.textEditRangeValue4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.textEditRangeValue4.Size = new System.Drawing.Size(77, 20);
			this.textEditRangeValue4.TabIndex = 9;
			this.textEditRangeValue4.EditValueChanged += new System.EventHandler(this.textEditRangeValue4_EditValueChanged);
			// 
			// labelControl11
			// 
			this.labelControl11.Appearance.Options.UseTextOptions = true;
			this.labelControl11.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl11.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl11.Location = new System.Drawing.Point(201, 184);
			this.labelControl11.Name = "labelControl11";
			this.labelControl11.Size = new System.Drawing.Size(171, 13);
			this.labelControl11.TabIndex = 106;
			this.labelControl11.Text = "When greater or equal than:";
			// 
			// labelControl12
			// 
			this.labelControl12.Location = new System.Drawing.Point(49, 184);
			this.labelControl12.Name = "labelControl12";
			this.labelControl12.Size = new System.Drawing.Size(25, 13);
			this.labelControl12.TabIndex = 105;
			this.labelControl12.Text = "Turn ";
			// 
			// colorPickEdit4
			// 
			this.colorPickEdit4.EditValue = System.Drawing.Color.Empty;
			this.colorPickEdit4.Location = new System.Drawing.Point(80, 181);
			this.colorPickEdit4.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.colorPickEdit4.Name = "colorPickEdit4";
			this.colorPickEdit4.Properties.AutomaticColor = System.Drawing.Color.Black;
			this.colorPickEdit4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.colorPickEdit4.Properties.ShowCustomColors = false;
			this.colorPickEdit4.Properties.ShowSystemColors = false;
			this.colorPickEdit4.Size = new System.Drawing.Size(112, 20);
			this.colorPickEdit4.TabIndex = 8;
			this.colorPickEdit4.EditValueChanged += new System.EventHandler(this.colorPickEdit4_EditValueChanged);
			// 
			// FormLinearRangeGaugeProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(470, 651);
			this.Name = "FormLinearRangeGaugeProperties";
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
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnable2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnable3.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditEnable4.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditRangeValue4.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPickEdit4.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraEditors.ColorPickEdit colorPickEdit1;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.ColorPickEdit colorPickEdit2;
		private DevExpress.XtraEditors.TextEdit textEditRangeValue2;
		private DevExpress.XtraEditors.TextEdit textEditRangeValue3;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.ColorPickEdit colorPickEdit3;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.CheckEdit checkEditEnable2;
		private DevExpress.XtraEditors.CheckEdit checkEditEnable3;
		private DevExpress.XtraEditors.CheckEdit checkEditEnable4;
		private DevExpress.XtraEditors.TextEdit textEditRangeValue4;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.ColorPickEdit colorPickEdit4;




	}
}
