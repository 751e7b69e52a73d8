namespace DORLATIX.Controls.DevX
{
    partial class UnitSelectControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxControlUnitTypes = new DevExpress.XtraEditors.ListBoxControl();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.listBoxControlUnits = new DevExpress.XtraEditors.ListBoxControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlUnitTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxControlUnitTypes
            // 
            this.listBoxControlUnitTypes.Cursor = System.Windows.Forms.Cursors.Default;
            this.listBoxControlUnitTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxControlUnitTypes.Location = new System.Drawing.Point(2, 20);
            this.listBoxControlUnitTypes.Name = "listBoxControlUnitTypes";
            this.listBoxControlUnitTypes.Size = new System.Drawing.Size(146, 383);
            this.listBoxControlUnitTypes.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.listBoxControlUnitTypes.TabIndex = 0;
            this.listBoxControlUnitTypes.SelectedValueChanged += new System.EventHandler(this.listBoxControlUnitTypes_SelectedValueChanged);
            this.listBoxControlUnitTypes.CustomItemDisplayText += new DevExpress.XtraEditors.CustomItemDisplayTextEventHandler(this.listBoxControlUnitTypes_CustomItemDisplayText);
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControl1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.groupControl2);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(662, 405);
            this.splitContainerControl1.SplitterPosition = 150;
            this.splitContainerControl1.TabIndex = 1;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // listBoxControlUnits
            // 
            this.listBoxControlUnits.Cursor = System.Windows.Forms.Cursors.Default;
            this.listBoxControlUnits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxControlUnits.Location = new System.Drawing.Point(2, 20);
            this.listBoxControlUnits.Name = "listBoxControlUnits";
            this.listBoxControlUnits.Size = new System.Drawing.Size(503, 383);
            this.listBoxControlUnits.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.listBoxControlUnits.TabIndex = 1;
            this.listBoxControlUnits.SelectedIndexChanged += new System.EventHandler(this.listBoxControlUnits_SelectedIndexChanged);
            this.listBoxControlUnits.SelectedValueChanged += new System.EventHandler(this.listBoxControlUnits_SelectedValueChanged);
            this.listBoxControlUnits.CustomItemDisplayText += new DevExpress.XtraEditors.CustomItemDisplayTextEventHandler(this.listBoxControlUnits_CustomItemDisplayText);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.listBoxControlUnitTypes);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(150, 405);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Unit Type";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.listBoxControlUnits);
            this.groupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl2.Location = new System.Drawing.Point(0, 0);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(507, 405);
            this.groupControl2.TabIndex = 2;
            this.groupControl2.Text = "Unit";
            // 
            // UnitSelectControl
            // 
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "UnitSelectControl";
            this.Size = new System.Drawing.Size(662, 405);
            this.ParentChanged += new System.EventHandler(this.UnitSelectControl_ParentChanged);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlUnitTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ListBoxControl listBoxControlUnitTypes;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.ListBoxControl listBoxControlUnits;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
    }
}
