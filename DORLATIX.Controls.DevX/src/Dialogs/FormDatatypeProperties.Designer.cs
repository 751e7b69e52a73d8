using DevExpress.XtraEditors.Repository;
using DORLATIX.Controls.DevX.Behavior;
using System;

namespace DORLATIX.Controls.DevX.Dialogs {
	partial class FormDatatypeProperties {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}



		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent() {
			this.textEditFactor = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.textEditOffset = new DevExpress.XtraEditors.TextEdit();
			this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
			this.textEditManualSkipBytesLength = new DevExpress.XtraEditors.TextEdit();
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditSkipWidth = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
			this.textEditManualByteLength = new DevExpress.XtraEditors.TextEdit();
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditFieldWidth = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
			this.textEditUnit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
			this.textEditPrecision = new DevExpress.XtraEditors.TextEdit();
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
			this.textEditMax = new DevExpress.XtraEditors.TextEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.textEditMin = new DevExpress.XtraEditors.TextEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.textEditIdName = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.textEditFactor.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditOffset.Properties)).BeginInit();
			this.xtraScrollableControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditManualSkipBytesLength.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSkipWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditManualByteLength.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditFieldWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditUnit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditPrecision.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditMax.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditMin.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditIdName.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// textEditFactor
			// 
			this.textEditFactor.Location = new System.Drawing.Point(33, 53);
			this.textEditFactor.Name = "textEditFactor";
			this.textEditFactor.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditFactor.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditFactor.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditFactor.Size = new System.Drawing.Size(189, 20);
			this.textEditFactor.TabIndex = 0;
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(33, 34);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(35, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Factor:";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(33, 88);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(35, 13);
			this.labelControl2.TabIndex = 3;
			this.labelControl2.Text = "Offset:";
			// 
			// textEditOffset
			// 
			this.textEditOffset.Location = new System.Drawing.Point(33, 107);
			this.textEditOffset.Name = "textEditOffset";
			this.textEditOffset.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditOffset.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditOffset.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditOffset.Size = new System.Drawing.Size(189, 20);
			this.textEditOffset.TabIndex = 2;
			// 
			// xtraScrollableControl1
			// 
			this.xtraScrollableControl1.Controls.Add(this.labelControl11);
			this.xtraScrollableControl1.Controls.Add(this.textEditManualSkipBytesLength);
			this.xtraScrollableControl1.Controls.Add(this.labelControl12);
			this.xtraScrollableControl1.Controls.Add(this.comboBoxEditSkipWidth);
			this.xtraScrollableControl1.Controls.Add(this.labelControl10);
			this.xtraScrollableControl1.Controls.Add(this.textEditManualByteLength);
			this.xtraScrollableControl1.Controls.Add(this.labelControl9);
			this.xtraScrollableControl1.Controls.Add(this.comboBoxEditFieldWidth);
			this.xtraScrollableControl1.Controls.Add(this.labelControl8);
			this.xtraScrollableControl1.Controls.Add(this.textEditUnit);
			this.xtraScrollableControl1.Controls.Add(this.labelControl7);
			this.xtraScrollableControl1.Controls.Add(this.textEditPrecision);
			this.xtraScrollableControl1.Controls.Add(this.labelControl6);
			this.xtraScrollableControl1.Controls.Add(this.textEditMax);
			this.xtraScrollableControl1.Controls.Add(this.labelControl5);
			this.xtraScrollableControl1.Controls.Add(this.textEditMin);
			this.xtraScrollableControl1.Controls.Add(this.labelControl3);
			this.xtraScrollableControl1.Controls.Add(this.textEditIdName);
			this.xtraScrollableControl1.Controls.Add(this.labelControl1);
			this.xtraScrollableControl1.Controls.Add(this.labelControl2);
			this.xtraScrollableControl1.Controls.Add(this.textEditFactor);
			this.xtraScrollableControl1.Controls.Add(this.textEditOffset);
			this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
			this.xtraScrollableControl1.Name = "xtraScrollableControl1";
			this.xtraScrollableControl1.Size = new System.Drawing.Size(702, 425);
			this.xtraScrollableControl1.TabIndex = 4;
			// 
			// labelControl11
			// 
			this.labelControl11.Location = new System.Drawing.Point(458, 337);
			this.labelControl11.Name = "labelControl11";
			this.labelControl11.Size = new System.Drawing.Size(31, 13);
			this.labelControl11.TabIndex = 23;
			this.labelControl11.Text = "Bytes:";
			// 
			// textEditManualSkipBytesLength
			// 
			this.textEditManualSkipBytesLength.Location = new System.Drawing.Point(458, 356);
			this.textEditManualSkipBytesLength.Name = "textEditManualSkipBytesLength";
			this.textEditManualSkipBytesLength.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditManualSkipBytesLength.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditManualSkipBytesLength.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditManualSkipBytesLength.Properties.ReadOnly = true;
			this.textEditManualSkipBytesLength.Size = new System.Drawing.Size(189, 20);
			this.textEditManualSkipBytesLength.TabIndex = 22;
			// 
			// labelControl12
			// 
			this.labelControl12.Location = new System.Drawing.Point(264, 337);
			this.labelControl12.Name = "labelControl12";
			this.labelControl12.Size = new System.Drawing.Size(55, 13);
			this.labelControl12.TabIndex = 21;
			this.labelControl12.Text = "Skip-Width:";
			// 
			// comboBoxEditSkipWidth
			// 
			this.comboBoxEditSkipWidth.Location = new System.Drawing.Point(263, 356);
			this.comboBoxEditSkipWidth.Name = "comboBoxEditSkipWidth";
			this.comboBoxEditSkipWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditSkipWidth.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditSkipWidth.Size = new System.Drawing.Size(189, 20);
			this.comboBoxEditSkipWidth.TabIndex = 20;
			this.comboBoxEditSkipWidth.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditSkipWidth_SelectedIndexChanged);
			// 
			// labelControl10
			// 
			this.labelControl10.Location = new System.Drawing.Point(458, 281);
			this.labelControl10.Name = "labelControl10";
			this.labelControl10.Size = new System.Drawing.Size(31, 13);
			this.labelControl10.TabIndex = 19;
			this.labelControl10.Text = "Bytes:";
			// 
			// textEditManualByteLength
			// 
			this.textEditManualByteLength.Location = new System.Drawing.Point(458, 300);
			this.textEditManualByteLength.Name = "textEditManualByteLength";
			this.textEditManualByteLength.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditManualByteLength.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditManualByteLength.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditManualByteLength.Properties.ReadOnly = true;
			this.textEditManualByteLength.Size = new System.Drawing.Size(189, 20);
			this.textEditManualByteLength.TabIndex = 18;
			// 
			// labelControl9
			// 
			this.labelControl9.Location = new System.Drawing.Point(264, 281);
			this.labelControl9.Name = "labelControl9";
			this.labelControl9.Size = new System.Drawing.Size(32, 13);
			this.labelControl9.TabIndex = 17;
			this.labelControl9.Text = "Width:";
			// 
			// comboBoxEditFieldWidth
			// 
			this.comboBoxEditFieldWidth.Location = new System.Drawing.Point(263, 300);
			this.comboBoxEditFieldWidth.Name = "comboBoxEditFieldWidth";
			this.comboBoxEditFieldWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditFieldWidth.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditFieldWidth.Size = new System.Drawing.Size(189, 20);
			this.comboBoxEditFieldWidth.TabIndex = 16;
			this.comboBoxEditFieldWidth.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditFieldWidth_SelectedIndexChanged);
			// 
			// labelControl8
			// 
			this.labelControl8.Location = new System.Drawing.Point(263, 88);
			this.labelControl8.Name = "labelControl8";
			this.labelControl8.Size = new System.Drawing.Size(23, 13);
			this.labelControl8.TabIndex = 15;
			this.labelControl8.Text = "Unit:";
			// 
			// textEditUnit
			// 
			this.textEditUnit.Location = new System.Drawing.Point(263, 107);
			this.textEditUnit.Name = "textEditUnit";
			this.textEditUnit.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditUnit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditUnit.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditUnit.Size = new System.Drawing.Size(189, 20);
			this.textEditUnit.TabIndex = 14;
			// 
			// labelControl7
			// 
			this.labelControl7.Location = new System.Drawing.Point(33, 214);
			this.labelControl7.Name = "labelControl7";
			this.labelControl7.Size = new System.Drawing.Size(183, 13);
			this.labelControl7.TabIndex = 13;
			this.labelControl7.Text = "Precision: (-1 = Unbounded, 15=max)";
			// 
			// textEditPrecision
			// 
			this.textEditPrecision.Location = new System.Drawing.Point(33, 233);
			this.textEditPrecision.Name = "textEditPrecision";
			this.textEditPrecision.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditPrecision.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditPrecision.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditPrecision.Size = new System.Drawing.Size(189, 20);
			this.textEditPrecision.TabIndex = 12;
			// 
			// labelControl6
			// 
			this.labelControl6.Location = new System.Drawing.Point(263, 158);
			this.labelControl6.Name = "labelControl6";
			this.labelControl6.Size = new System.Drawing.Size(24, 13);
			this.labelControl6.TabIndex = 11;
			this.labelControl6.Text = "Max:";
			// 
			// textEditMax
			// 
			this.textEditMax.Location = new System.Drawing.Point(263, 177);
			this.textEditMax.Name = "textEditMax";
			this.textEditMax.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditMax.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditMax.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditMax.Size = new System.Drawing.Size(189, 20);
			this.textEditMax.TabIndex = 10;
			// 
			// labelControl5
			// 
			this.labelControl5.Location = new System.Drawing.Point(33, 158);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(20, 13);
			this.labelControl5.TabIndex = 9;
			this.labelControl5.Text = "Min:";
			// 
			// textEditMin
			// 
			this.textEditMin.Location = new System.Drawing.Point(33, 177);
			this.textEditMin.Name = "textEditMin";
			this.textEditMin.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditMin.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditMin.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditMin.Size = new System.Drawing.Size(189, 20);
			this.textEditMin.TabIndex = 8;
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(263, 34);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(15, 13);
			this.labelControl3.TabIndex = 5;
			this.labelControl3.Text = "ID:";
			// 
			// textEditIdName
			// 
			this.textEditIdName.Location = new System.Drawing.Point(263, 53);
			this.textEditIdName.Name = "textEditIdName";
			this.textEditIdName.Properties.Appearance.Options.UseTextOptions = true;
			this.textEditIdName.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.textEditIdName.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.textEditIdName.Size = new System.Drawing.Size(189, 20);
			this.textEditIdName.TabIndex = 4;
			// 
			// FormDatatypeProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(702, 425);
			this.Controls.Add(this.xtraScrollableControl1);
			this.Name = "FormDatatypeProperties";
			this.Text = "Datatype Properties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDatatypeProperties_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.textEditFactor.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditOffset.Properties)).EndInit();
			this.xtraScrollableControl1.ResumeLayout(false);
			this.xtraScrollableControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditManualSkipBytesLength.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSkipWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditManualByteLength.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditFieldWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditUnit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditPrecision.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditMax.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditMin.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditIdName.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.TextEdit textEditFactor;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.TextEdit textEditOffset;
		private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.TextEdit textEditIdName;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.TextEdit textEditMin;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.TextEdit textEditMax;
		private DevExpress.XtraEditors.LabelControl labelControl7;
		private DevExpress.XtraEditors.TextEdit textEditPrecision;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.TextEdit textEditUnit;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditFieldWidth;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.TextEdit textEditManualByteLength;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.TextEdit textEditManualSkipBytesLength;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSkipWidth;
	}
}
