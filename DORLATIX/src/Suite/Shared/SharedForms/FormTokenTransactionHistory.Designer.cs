namespace DORLATIX.Suite.Shared.SharedForms
{
    partial class FormTokenTransactionHistory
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTokenTransactionHistory));
            this.treeListHistory = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnTransferId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnDate = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnOperation = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnCost = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnStartingBalance = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnEndingBalance = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeListHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // treeListHistory
            // 
            this.treeListHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnTransferId,
            this.treeListColumnDate,
            this.treeListColumnOperation,
            this.treeListColumnCost,
            this.treeListColumnStartingBalance,
            this.treeListColumnEndingBalance});
            this.treeListHistory.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListHistory.Location = new System.Drawing.Point(12, 12);
            this.treeListHistory.Name = "treeListHistory";
            this.treeListHistory.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListHistory.OptionsFind.FindDelay = 500;
            this.treeListHistory.OptionsFind.ShowCloseButton = false;
            this.treeListHistory.OptionsMenu.EnableColumnMenu = false;
            this.treeListHistory.Size = new System.Drawing.Size(776, 379);
            this.treeListHistory.TabIndex = 0;
            // 
            // treeListColumnTransferId
            // 
            this.treeListColumnTransferId.Caption = "Transaction ID";
            this.treeListColumnTransferId.FieldName = "Id";
            this.treeListColumnTransferId.Name = "treeListColumnTransferId";
            this.treeListColumnTransferId.Visible = true;
            this.treeListColumnTransferId.VisibleIndex = 0;
            // 
            // treeListColumnDate
            // 
            this.treeListColumnDate.Caption = "Date";
            this.treeListColumnDate.FieldName = "Timestamp";
            this.treeListColumnDate.Name = "treeListColumnDate";
            this.treeListColumnDate.Visible = true;
            this.treeListColumnDate.VisibleIndex = 1;
            // 
            // treeListColumnOperation
            // 
            this.treeListColumnOperation.Caption = "Operation";
            this.treeListColumnOperation.FieldName = "Operation";
            this.treeListColumnOperation.Name = "treeListColumnOperation";
            this.treeListColumnOperation.OptionsColumn.AllowEdit = false;
            this.treeListColumnOperation.OptionsColumn.ReadOnly = true;
            this.treeListColumnOperation.Visible = true;
            this.treeListColumnOperation.VisibleIndex = 2;
            // 
            // treeListColumnCost
            // 
            this.treeListColumnCost.Caption = "Cost";
            this.treeListColumnCost.FieldName = "Tokens";
            this.treeListColumnCost.Name = "treeListColumnCost";
            this.treeListColumnCost.Visible = true;
            this.treeListColumnCost.VisibleIndex = 3;
            // 
            // treeListColumnStartingBalance
            // 
            this.treeListColumnStartingBalance.Caption = "Starting Balance";
            this.treeListColumnStartingBalance.FieldName = "StartingBalance";
            this.treeListColumnStartingBalance.Name = "treeListColumnStartingBalance";
            this.treeListColumnStartingBalance.Visible = true;
            this.treeListColumnStartingBalance.VisibleIndex = 4;
            // 
            // treeListColumnEndingBalance
            // 
            this.treeListColumnEndingBalance.Caption = "Ending Balance";
            this.treeListColumnEndingBalance.FieldName = "EndingBalance";
            this.treeListColumnEndingBalance.Name = "treeListColumnEndingBalance";
            this.treeListColumnEndingBalance.Visible = true;
            this.treeListColumnEndingBalance.VisibleIndex = 5;
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonClose.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonClose.ImageOptions.Image")));
            this.simpleButtonClose.Location = new System.Drawing.Point(713, 397);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonClose.TabIndex = 1;
            this.simpleButtonClose.Text = "Close";
            // 
            // FormTokenTransactionHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 427);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.treeListHistory);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormTokenTransactionHistory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Transaction History";
            this.Shown += new System.EventHandler(this.FormLicenseTransactionHistory_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.treeListHistory)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTreeList.TreeList treeListHistory;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnDate;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnOperation;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnTransferId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnCost;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnStartingBalance;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnEndingBalance;
    }
}
