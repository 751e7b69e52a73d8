namespace DORLATIX.Controls.DevX
{
    partial class ChannelListControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnChannelName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnFrequency = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonChannelListClear = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSelectChannelListChannels = new DevExpress.XtraEditors.SimpleButton();
            this.timer1 = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnChannelName,
            this.treeListColumnValue,
            this.treeListColumnFrequency});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList1.Location = new System.Drawing.Point(0, 0);
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.Editable = false;
            this.treeList1.OptionsBehavior.ReadOnly = true;
            this.treeList1.OptionsFind.AllowFindPanel = false;
            this.treeList1.OptionsView.EnableAppearanceEvenRow = true;
            this.treeList1.OptionsView.EnableAppearanceOddRow = true;
            this.treeList1.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            this.treeList1.OptionsView.ShowIndicator = false;
            this.treeList1.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this.treeList1.Size = new System.Drawing.Size(460, 575);
            this.treeList1.TabIndex = 0;
            this.treeList1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeList1_MouseDoubleClick);
            // 
            // treeListColumnChannelName
            // 
            this.treeListColumnChannelName.Caption = "Name";
            this.treeListColumnChannelName.FieldName = "Name";
            this.treeListColumnChannelName.MinWidth = 50;
            this.treeListColumnChannelName.Name = "treeListColumnChannelName";
            this.treeListColumnChannelName.OptionsColumn.ReadOnly = true;
            this.treeListColumnChannelName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.treeListColumnChannelName.Visible = true;
            this.treeListColumnChannelName.VisibleIndex = 0;
            this.treeListColumnChannelName.Width = 285;
            // 
            // treeListColumnValue
            // 
            this.treeListColumnValue.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.treeListColumnValue.AppearanceCell.Options.UseFont = true;
            this.treeListColumnValue.Caption = "Value";
            this.treeListColumnValue.FieldName = "Value";
            this.treeListColumnValue.MinWidth = 40;
            this.treeListColumnValue.Name = "treeListColumnValue";
            this.treeListColumnValue.OptionsColumn.ReadOnly = true;
            this.treeListColumnValue.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.treeListColumnValue.Visible = true;
            this.treeListColumnValue.VisibleIndex = 1;
            this.treeListColumnValue.Width = 124;
            // 
            // treeListColumnFrequency
            // 
            this.treeListColumnFrequency.Caption = "Hz.";
            this.treeListColumnFrequency.FieldName = "Hz.";
            this.treeListColumnFrequency.MinWidth = 30;
            this.treeListColumnFrequency.Name = "treeListColumnFrequency";
            this.treeListColumnFrequency.OptionsColumn.ReadOnly = true;
            this.treeListColumnFrequency.Visible = true;
            this.treeListColumnFrequency.VisibleIndex = 2;
            this.treeListColumnFrequency.Width = 49;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.simpleButtonChannelListClear);
            this.panelControl1.Controls.Add(this.simpleButtonSelectChannelListChannels);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 575);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(460, 34);
            this.panelControl1.TabIndex = 1;
            // 
            // simpleButtonChannelListClear
            // 
            this.simpleButtonChannelListClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonChannelListClear.Location = new System.Drawing.Point(245, 6);
            this.simpleButtonChannelListClear.Name = "simpleButtonChannelListClear";
            this.simpleButtonChannelListClear.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonChannelListClear.TabIndex = 3;
            this.simpleButtonChannelListClear.Text = "Clear Channels";
            this.simpleButtonChannelListClear.Click += new System.EventHandler(this.simpleButtonChannelListClear_Click);
            // 
            // simpleButtonSelectChannelListChannels
            // 
            this.simpleButtonSelectChannelListChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonSelectChannelListChannels.Location = new System.Drawing.Point(352, 6);
            this.simpleButtonSelectChannelListChannels.Name = "simpleButtonSelectChannelListChannels";
            this.simpleButtonSelectChannelListChannels.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonSelectChannelListChannels.TabIndex = 2;
            this.simpleButtonSelectChannelListChannels.Text = "Select Channels";
            this.simpleButtonSelectChannelListChannels.Click += new System.EventHandler(this.simpleButtonSelectChannelListChannels_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ChannelListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.panelControl1);
            this.Name = "ChannelListControl";
            this.Size = new System.Drawing.Size(460, 609);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChannelListClear;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSelectChannelListChannels;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnChannelName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnFrequency;
        private System.Windows.Forms.Timer timer1;
    }
}
