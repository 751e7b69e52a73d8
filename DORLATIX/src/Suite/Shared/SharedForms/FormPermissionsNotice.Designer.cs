namespace DORLATIX.Suite.Shared.SharedForms
{
    partial class FormPermissionsNotice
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPermissionsNotice));
            this.checkEditDontShow = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.memoEditAgreement = new DevExpress.XtraEditors.MemoEdit();
            this.simpleButtonAccept = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditRemindMe = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDontShow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditAgreement.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRemindMe.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditDontShow
            // 
            this.checkEditDontShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkEditDontShow.Location = new System.Drawing.Point(26, 211);
            this.checkEditDontShow.Name = "checkEditDontShow";
            this.checkEditDontShow.Properties.Caption = "Don't show this again.";
            this.checkEditDontShow.Size = new System.Drawing.Size(136, 19);
            this.checkEditDontShow.TabIndex = 12;
            this.checkEditDontShow.CheckedChanged += new System.EventHandler(this.checkEditDontShow_CheckedChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(130, 13);
            this.labelControl1.TabIndex = 10;
            this.labelControl1.Text = "Permissions Update Notice:";
            // 
            // memoEditAgreement
            // 
            this.memoEditAgreement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.memoEditAgreement.EditValue = resources.GetString("memoEditAgreement.EditValue");
            this.memoEditAgreement.Location = new System.Drawing.Point(26, 32);
            this.memoEditAgreement.Margin = new System.Windows.Forms.Padding(5);
            this.memoEditAgreement.Name = "memoEditAgreement";
            this.memoEditAgreement.Properties.Padding = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.memoEditAgreement.Properties.ReadOnly = true;
            this.memoEditAgreement.Size = new System.Drawing.Size(487, 173);
            this.memoEditAgreement.TabIndex = 9;
            // 
            // simpleButtonAccept
            // 
            this.simpleButtonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonAccept.Location = new System.Drawing.Point(454, 231);
            this.simpleButtonAccept.Name = "simpleButtonAccept";
            this.simpleButtonAccept.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonAccept.TabIndex = 8;
            this.simpleButtonAccept.Text = "OK";
            // 
            // checkEditRemindMe
            // 
            this.checkEditRemindMe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkEditRemindMe.EditValue = true;
            this.checkEditRemindMe.Location = new System.Drawing.Point(26, 233);
            this.checkEditRemindMe.Name = "checkEditRemindMe";
            this.checkEditRemindMe.Properties.Caption = "Remind me 7 days prior to change.";
            this.checkEditRemindMe.Size = new System.Drawing.Size(192, 19);
            this.checkEditRemindMe.TabIndex = 13;
            this.checkEditRemindMe.CheckedChanged += new System.EventHandler(this.checkEditRemindMe_CheckedChanged);
            // 
            // FormPermissionsNotice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(541, 257);
            this.Controls.Add(this.checkEditRemindMe);
            this.Controls.Add(this.checkEditDontShow);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.memoEditAgreement);
            this.Controls.Add(this.simpleButtonAccept);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormPermissionsNotice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Notice";
            this.Shown += new System.EventHandler(this.FormPermissionsNotice_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDontShow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditAgreement.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRemindMe.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.CheckEdit checkEditDontShow;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.MemoEdit memoEditAgreement;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAccept;
        private DevExpress.XtraEditors.CheckEdit checkEditRemindMe;
    }
}
