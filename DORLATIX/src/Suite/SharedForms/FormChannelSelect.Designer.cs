namespace DORLATIX.Suite.SharedForms
{
    partial class FormChannelSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChannelSelect));
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnChannel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnDefaultChannel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeListColumnIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnLeases = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditNumLeases = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.treeListColumnSelectedOnGauge = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnPrecision = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnMinAllowed = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnMaxAllowed = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnPreferedMin = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditPreferedMin = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.treeListColumnPreferedMax = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditPreferedMax = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemSpinEditPrecision = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEditMinAllowed = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEditMaxAllowed = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonUncheckAll = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNumLeases)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPreferedMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPreferedMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPrecision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMinAllowed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMaxAllowed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeList1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnChannel,
            this.treeListColumnDefaultChannel,
            this.treeListColumnIndex,
            this.treeListColumnLeases,
            this.treeListColumnSelectedOnGauge,
            this.treeListColumnPrecision,
            this.treeListColumnMinAllowed,
            this.treeListColumnMaxAllowed,
            this.treeListColumnPreferedMin,
            this.treeListColumnPreferedMax});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Location = new System.Drawing.Point(12, 12);
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeList1.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
            this.treeList1.OptionsView.ShowIndicator = false;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckedComboBoxEdit1,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemTextEditNumLeases,
            this.repositoryItemSpinEditPrecision,
            this.repositoryItemTextEditMinAllowed,
            this.repositoryItemTextEditMaxAllowed,
            this.repositoryItemTextEditPreferedMin,
            this.repositoryItemTextEditPreferedMax});
            this.treeList1.Size = new System.Drawing.Size(988, 314);
            this.treeList1.StateImageList = this.imageCollection1;
            this.treeList1.TabIndex = 0;
            this.treeList1.ToolTipController = this.toolTipController1;
            this.treeList1.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeList1_NodeCellStyle);
            this.treeList1.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.treeList1_BeforeExpand);
            this.treeList1.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeList1_BeforeCheckNode);
            this.treeList1.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList1_AfterCheckNode);
            this.treeList1.NodeChanged += new DevExpress.XtraTreeList.NodeChangedEventHandler(this.treeList1_NodeChanged);
            // 
            // treeListColumnChannel
            // 
            this.treeListColumnChannel.Caption = "Channel Name";
            this.treeListColumnChannel.FieldName = "Channel";
            this.treeListColumnChannel.MinWidth = 52;
            this.treeListColumnChannel.Name = "treeListColumnChannel";
            this.treeListColumnChannel.OptionsColumn.AllowEdit = false;
            this.treeListColumnChannel.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.treeListColumnChannel.Visible = true;
            this.treeListColumnChannel.VisibleIndex = 0;
            this.treeListColumnChannel.Width = 255;
            // 
            // treeListColumnDefaultChannel
            // 
            this.treeListColumnDefaultChannel.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnDefaultChannel.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnDefaultChannel.Caption = "Default Channel";
            this.treeListColumnDefaultChannel.ColumnEdit = this.repositoryItemCheckEdit1;
            this.treeListColumnDefaultChannel.FieldName = "Default Channel";
            this.treeListColumnDefaultChannel.MinWidth = 16;
            this.treeListColumnDefaultChannel.Name = "treeListColumnDefaultChannel";
            this.treeListColumnDefaultChannel.OptionsColumn.AllowEdit = false;
            this.treeListColumnDefaultChannel.OptionsColumn.AllowMove = false;
            this.treeListColumnDefaultChannel.OptionsColumn.FixedWidth = true;
            this.treeListColumnDefaultChannel.Visible = true;
            this.treeListColumnDefaultChannel.VisibleIndex = 1;
            this.treeListColumnDefaultChannel.Width = 105;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.ReadOnly = true;
            // 
            // treeListColumnIndex
            // 
            this.treeListColumnIndex.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnIndex.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnIndex.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnIndex.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnIndex.Caption = "Index";
            this.treeListColumnIndex.FieldName = "Index";
            this.treeListColumnIndex.Name = "treeListColumnIndex";
            this.treeListColumnIndex.OptionsColumn.AllowEdit = false;
            this.treeListColumnIndex.Visible = true;
            this.treeListColumnIndex.VisibleIndex = 4;
            this.treeListColumnIndex.Width = 45;
            // 
            // treeListColumnLeases
            // 
            this.treeListColumnLeases.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnLeases.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnLeases.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnLeases.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnLeases.Caption = "Number of Leases";
            this.treeListColumnLeases.ColumnEdit = this.repositoryItemTextEditNumLeases;
            this.treeListColumnLeases.FieldName = "Number of Leases";
            this.treeListColumnLeases.Name = "treeListColumnLeases";
            this.treeListColumnLeases.OptionsColumn.AllowEdit = false;
            this.treeListColumnLeases.Visible = true;
            this.treeListColumnLeases.VisibleIndex = 3;
            this.treeListColumnLeases.Width = 100;
            // 
            // repositoryItemTextEditNumLeases
            // 
            this.repositoryItemTextEditNumLeases.AutoHeight = false;
            this.repositoryItemTextEditNumLeases.Name = "repositoryItemTextEditNumLeases";
            this.repositoryItemTextEditNumLeases.ReadOnly = true;
            // 
            // treeListColumnSelectedOnGauge
            // 
            this.treeListColumnSelectedOnGauge.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnSelectedOnGauge.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnSelectedOnGauge.Caption = "Selected on Gauge";
            this.treeListColumnSelectedOnGauge.FieldName = "Selected on Gauge";
            this.treeListColumnSelectedOnGauge.Name = "treeListColumnSelectedOnGauge";
            this.treeListColumnSelectedOnGauge.OptionsColumn.AllowEdit = false;
            this.treeListColumnSelectedOnGauge.OptionsColumn.AllowMove = false;
            this.treeListColumnSelectedOnGauge.OptionsColumn.FixedWidth = true;
            this.treeListColumnSelectedOnGauge.Visible = true;
            this.treeListColumnSelectedOnGauge.VisibleIndex = 2;
            this.treeListColumnSelectedOnGauge.Width = 103;
            // 
            // treeListColumnPrecision
            // 
            this.treeListColumnPrecision.Caption = "Precision";
            this.treeListColumnPrecision.FieldName = "Precision";
            this.treeListColumnPrecision.Name = "treeListColumnPrecision";
            this.treeListColumnPrecision.OptionsColumn.AllowEdit = false;
            this.treeListColumnPrecision.Visible = true;
            this.treeListColumnPrecision.VisibleIndex = 5;
            this.treeListColumnPrecision.Width = 61;
            // 
            // treeListColumnMinAllowed
            // 
            this.treeListColumnMinAllowed.Caption = "Min Allowed";
            this.treeListColumnMinAllowed.FieldName = "Min Allowed";
            this.treeListColumnMinAllowed.Name = "treeListColumnMinAllowed";
            this.treeListColumnMinAllowed.OptionsColumn.AllowEdit = false;
            this.treeListColumnMinAllowed.Visible = true;
            this.treeListColumnMinAllowed.VisibleIndex = 6;
            this.treeListColumnMinAllowed.Width = 79;
            // 
            // treeListColumnMaxAllowed
            // 
            this.treeListColumnMaxAllowed.Caption = "Max Allowed";
            this.treeListColumnMaxAllowed.FieldName = "Max Allowed";
            this.treeListColumnMaxAllowed.Name = "treeListColumnMaxAllowed";
            this.treeListColumnMaxAllowed.OptionsColumn.AllowEdit = false;
            this.treeListColumnMaxAllowed.Visible = true;
            this.treeListColumnMaxAllowed.VisibleIndex = 7;
            this.treeListColumnMaxAllowed.Width = 79;
            // 
            // treeListColumnPreferedMin
            // 
            this.treeListColumnPreferedMin.Caption = "Prefered Min";
            this.treeListColumnPreferedMin.ColumnEdit = this.repositoryItemTextEditPreferedMin;
            this.treeListColumnPreferedMin.FieldName = "Prefered Min";
            this.treeListColumnPreferedMin.Name = "treeListColumnPreferedMin";
            this.treeListColumnPreferedMin.Width = 79;
            // 
            // repositoryItemTextEditPreferedMin
            // 
            this.repositoryItemTextEditPreferedMin.AutoHeight = false;
            this.repositoryItemTextEditPreferedMin.Name = "repositoryItemTextEditPreferedMin";
            this.repositoryItemTextEditPreferedMin.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditPreferedMin_EditValueChanged);
            this.repositoryItemTextEditPreferedMin.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit_Validating);
            // 
            // treeListColumnPreferedMax
            // 
            this.treeListColumnPreferedMax.Caption = "Prefered Max";
            this.treeListColumnPreferedMax.ColumnEdit = this.repositoryItemTextEditPreferedMax;
            this.treeListColumnPreferedMax.FieldName = "Prefered Max";
            this.treeListColumnPreferedMax.Name = "treeListColumnPreferedMax";
            this.treeListColumnPreferedMax.Width = 80;
            // 
            // repositoryItemTextEditPreferedMax
            // 
            this.repositoryItemTextEditPreferedMax.AutoHeight = false;
            this.repositoryItemTextEditPreferedMax.Name = "repositoryItemTextEditPreferedMax";
            this.repositoryItemTextEditPreferedMax.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditPreferedMax_EditValueChanged);
            this.repositoryItemTextEditPreferedMax.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit_Validating);
            // 
            // repositoryItemCheckedComboBoxEdit1
            // 
            this.repositoryItemCheckedComboBoxEdit1.AutoHeight = false;
            this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
            this.repositoryItemCheckedComboBoxEdit1.SelectAllItemVisible = false;
            this.repositoryItemCheckedComboBoxEdit1.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repositoryItemCheckedComboBoxEdit1_QueryPopUp);
            this.repositoryItemCheckedComboBoxEdit1.Popup += new System.EventHandler(this.repositoryItemCheckedComboBoxEdit1_Popup);
            // 
            // repositoryItemCheckEdit2
            // 
            this.repositoryItemCheckEdit2.AutoHeight = false;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // repositoryItemSpinEditPrecision
            // 
            this.repositoryItemSpinEditPrecision.AutoHeight = false;
            this.repositoryItemSpinEditPrecision.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEditPrecision.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.repositoryItemSpinEditPrecision.Name = "repositoryItemSpinEditPrecision";
            this.repositoryItemSpinEditPrecision.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEditPrecision_EditValueChanged);
            // 
            // repositoryItemTextEditMinAllowed
            // 
            this.repositoryItemTextEditMinAllowed.AutoHeight = false;
            this.repositoryItemTextEditMinAllowed.Name = "repositoryItemTextEditMinAllowed";
            this.repositoryItemTextEditMinAllowed.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditMinAllowed_EditValueChanged);
            this.repositoryItemTextEditMinAllowed.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit_Validating);
            // 
            // repositoryItemTextEditMaxAllowed
            // 
            this.repositoryItemTextEditMaxAllowed.AutoHeight = false;
            this.repositoryItemTextEditMaxAllowed.Name = "repositoryItemTextEditMaxAllowed";
            this.repositoryItemTextEditMaxAllowed.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditMaxAllowed_EditValueChanged);
            this.repositoryItemTextEditMaxAllowed.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit_Validating);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "Folder_16x16.png");
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonCancel.ImageOptions.Image")));
            this.simpleButtonCancel.Location = new System.Drawing.Point(924, 339);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(68, 23);
            this.simpleButtonCancel.TabIndex = 1;
            this.simpleButtonCancel.Text = "Cancel";
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOK.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonOK.ImageOptions.Image")));
            this.simpleButtonOK.Location = new System.Drawing.Point(816, 339);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(98, 23);
            this.simpleButtonOK.TabIndex = 1;
            this.simpleButtonOK.Text = "OK";
            this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
            // 
            // checkEdit1
            // 
            this.checkEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkEdit1.Location = new System.Drawing.Point(12, 341);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Properties.Caption = "Show All";
            this.checkEdit1.ShowToolTips = false;
            this.checkEdit1.Size = new System.Drawing.Size(75, 19);
            this.checkEdit1.TabIndex = 3;
            this.checkEdit1.CheckedChanged += new System.EventHandler(this.checkEdit1_CheckedChanged);
            // 
            // simpleButtonUncheckAll
            // 
            this.simpleButtonUncheckAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonUncheckAll.Location = new System.Drawing.Point(93, 339);
            this.simpleButtonUncheckAll.Name = "simpleButtonUncheckAll";
            this.simpleButtonUncheckAll.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonUncheckAll.TabIndex = 4;
            this.simpleButtonUncheckAll.Text = "Uncheck All";
            this.simpleButtonUncheckAll.Click += new System.EventHandler(this.simpleButtonUncheckAll_Click);
            // 
            // FormChannelSelect
            // 
            this.AcceptButton = this.simpleButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(1004, 367);
            this.Controls.Add(this.simpleButtonUncheckAll);
            this.Controls.Add(this.checkEdit1);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.treeList1);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChannelSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Channels";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormChannelSelect_HelpButtonClicked);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormChannelSelect_FormClosed);
            this.Load += new System.EventHandler(this.FormChannelSelect_Load);
            this.Shown += new System.EventHandler(this.FormChannelSelect_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNumLeases)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPreferedMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPreferedMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPrecision)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMinAllowed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditMaxAllowed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnChannel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnDefaultChannel;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnIndex;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnLeases;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnSelectedOnGauge;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUncheckAll;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditNumLeases;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnPrecision;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPrecision;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnMinAllowed;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditMinAllowed;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnMaxAllowed;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditMaxAllowed;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnPreferedMin;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPreferedMin;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnPreferedMax;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPreferedMax;
    }
}
