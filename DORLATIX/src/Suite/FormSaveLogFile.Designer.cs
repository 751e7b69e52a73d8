namespace DORLATIX.Suite
{
    partial class FormSaveLogFile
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
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPath = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditFileName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditTitle = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.textEditNotes = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.textEditMake = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textEditModel = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.textEditYear = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.textEditCustomer = new DevExpress.XtraEditors.TextEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditDoNotGraph = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNotes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMake.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditModel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditYear.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCustomer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDoNotGraph.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(26, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Path:";
            // 
            // labelControlPath
            // 
            this.labelControlPath.Location = new System.Drawing.Point(123, 12);
            this.labelControlPath.Name = "labelControlPath";
            this.labelControlPath.Size = new System.Drawing.Size(141, 13);
            this.labelControlPath.TabIndex = 1;
            this.labelControlPath.Text = "C:\\My Documents\\Dyno Runs";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 40);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(50, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "File Name:";
            // 
            // textEditFileName
            // 
            this.textEditFileName.Location = new System.Drawing.Point(123, 37);
            this.textEditFileName.Name = "textEditFileName";
            this.textEditFileName.Size = new System.Drawing.Size(458, 20);
            this.textEditFileName.TabIndex = 11;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(12, 70);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(24, 13);
            this.labelControl4.TabIndex = 4;
            this.labelControl4.Text = "Title:";
            // 
            // textEditTitle
            // 
            this.textEditTitle.Location = new System.Drawing.Point(123, 67);
            this.textEditTitle.Name = "textEditTitle";
            this.textEditTitle.Size = new System.Drawing.Size(458, 20);
            this.textEditTitle.TabIndex = 12;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(506, 8);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 23);
            this.simpleButton1.TabIndex = 10;
            this.simpleButton1.Text = "Browse";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // textEditNotes
            // 
            this.textEditNotes.Location = new System.Drawing.Point(123, 93);
            this.textEditNotes.Name = "textEditNotes";
            this.textEditNotes.Size = new System.Drawing.Size(458, 20);
            this.textEditNotes.TabIndex = 13;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(12, 96);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(32, 13);
            this.labelControl5.TabIndex = 7;
            this.labelControl5.Text = "Notes:";
            // 
            // textEditMake
            // 
            this.textEditMake.Location = new System.Drawing.Point(123, 123);
            this.textEditMake.Name = "textEditMake";
            this.textEditMake.Size = new System.Drawing.Size(458, 20);
            this.textEditMake.TabIndex = 14;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(12, 126);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(29, 13);
            this.labelControl6.TabIndex = 9;
            this.labelControl6.Text = "Make:";
            // 
            // textEditModel
            // 
            this.textEditModel.Location = new System.Drawing.Point(123, 149);
            this.textEditModel.Name = "textEditModel";
            this.textEditModel.Size = new System.Drawing.Size(458, 20);
            this.textEditModel.TabIndex = 15;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(12, 152);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(32, 13);
            this.labelControl7.TabIndex = 11;
            this.labelControl7.Text = "Model:";
            // 
            // textEditYear
            // 
            this.textEditYear.Location = new System.Drawing.Point(123, 175);
            this.textEditYear.Name = "textEditYear";
            this.textEditYear.Properties.Mask.EditMask = "\\d{4}";
            this.textEditYear.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditYear.Size = new System.Drawing.Size(458, 20);
            this.textEditYear.TabIndex = 16;
            this.textEditYear.TextChanged += new System.EventHandler(this.textEditYear_TextChanged);
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(12, 178);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(26, 13);
            this.labelControl8.TabIndex = 13;
            this.labelControl8.Text = "Year:";
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(506, 231);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonCancel.TabIndex = 20;
            this.simpleButtonCancel.Text = "Cancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Location = new System.Drawing.Point(425, 231);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOK.TabIndex = 19;
            this.simpleButtonOK.Text = "Save";
            this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
            // 
            // textEditCustomer
            // 
            this.textEditCustomer.Location = new System.Drawing.Point(123, 201);
            this.textEditCustomer.Name = "textEditCustomer";
            this.textEditCustomer.Size = new System.Drawing.Size(458, 20);
            this.textEditCustomer.TabIndex = 17;
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(12, 204);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(50, 13);
            this.labelControl9.TabIndex = 17;
            this.labelControl9.Text = "Customer:";
            // 
            // checkEditDoNotGraph
            // 
            this.checkEditDoNotGraph.Location = new System.Drawing.Point(12, 235);
            this.checkEditDoNotGraph.Name = "checkEditDoNotGraph";
            this.checkEditDoNotGraph.Properties.Caption = "Do not graph log in WinPEP8 Data Center";
            this.checkEditDoNotGraph.Size = new System.Drawing.Size(352, 19);
            this.checkEditDoNotGraph.TabIndex = 18;
            this.checkEditDoNotGraph.CheckedChanged += new System.EventHandler(this.checkEditDoNotGraph_CheckedChanged);
            // 
            // FormSaveLogFile
            // 
            this.AcceptButton = this.simpleButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(595, 266);
            this.Controls.Add(this.checkEditDoNotGraph);
            this.Controls.Add(this.textEditCustomer);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.textEditYear);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.textEditModel);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.textEditMake);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.textEditNotes);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.textEditTitle);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.textEditFileName);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControlPath);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSaveLogFile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save log file...";
            this.Shown += new System.EventHandler(this.FormSaveRun_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.textEditFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNotes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMake.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditModel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditYear.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCustomer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDoNotGraph.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControlPath;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditFileName;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEditTitle;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.TextEdit textEditNotes;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit textEditMake;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit textEditModel;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit textEditYear;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
        private DevExpress.XtraEditors.TextEdit textEditCustomer;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.CheckEdit checkEditDoNotGraph;
    }
}
