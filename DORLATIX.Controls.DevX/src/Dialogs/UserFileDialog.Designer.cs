using DORLATIX.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace DORLATIX.Controls.DevX.Dialogs
{
    partial class UserFileDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This will contain references to all the supported file pre-view loaders.
        /// </summary>
        List<IFilePreviewLoader> fileLoaders = new List<IFilePreviewLoader>();

        private bool firstPaint = true;

        public UserFileDialog()
        {
            this.InitializeComponent();
            LocalizeComponent();

            this.openButton.Enabled = false;

            var rootDirectory = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            RootDirectory = rootDirectory;
        }

        private void LocalizeComponent()
        {
            this.Autolocalize(true);
            this.Autosize();
        }

        public FileInfo SelectedFile {get; private set;}

        private DirectoryInfo _OpenDirectory;
        public DirectoryInfo OpenDirectory
        {
            get => _OpenDirectory;
            set
            {
                _OpenDirectory = value;
                this.currentDirTextEdit.Text = value.FullName;
            }
        }

        private DirectoryInfo _RootDirectory;

        public DirectoryInfo RootDirectory
        {
            get => _RootDirectory;
            set => _RootDirectory = value;
        }

        public void AddPreviewLoader(IFilePreviewLoader loader)
        {
            this.fileLoaders.Add(loader);
        }

        private void PopulateTreeView()
        {
            this.treeList1.ClearNodes();

            var drives = Environment.GetLogicalDrives();

            foreach (var drive in drives)
            {
                var driveInfo = new DirectoryInfo(drive);
                if (!driveInfo.Root.IsSame(this.RootDirectory.Root) && driveInfo.Exists)
                {
                    var node = this.treeList1.AppendNode(new object[] { driveInfo }, null);
                    node.Tag = driveInfo;
                }
            }

            if (this.RootDirectory.Exists)
            {
                var rootNode = this.treeList1.AppendNode(new object[] { RootDirectory }, null);

                rootNode.Tag = this.RootDirectory;

                if (OpenDirectory != null && OpenDirectory.Root.IsSame(this.RootDirectory.Root))
                {
                    var directoryList = new LinkedList<DirectoryInfo>();

                    DirectoryInfo current = OpenDirectory;

                    while (current.Parent != null && !current.IsSame(RootDirectory))
                    {
                        directoryList.AddFirst(current);
                        current = current.Parent;
                    }

                    if (!current.IsSame(RootDirectory))
                    {
                        directoryList.Clear();
                    }

                    directoryList.AddFirst(RootDirectory);

                    var lastNode = rootNode;
                    for (var node = directoryList.First; node != null; node = node.Next)
                    {
                        try
                        {
                            var list = this.GetDirectories(node.Value.GetDirectories(), lastNode);

                            //********populate nested folder structure so we can fully expand to root buttum
                            foreach (var item in list)
                            {
                                try
                                {
                                    GetDirectories((item.Tag as DirectoryInfo).GetDirectories(), item);
                                }
                                catch (UnauthorizedAccessException) { }
                            }
                            

                            if (node.Next != null)
                            {
                                foreach (var l in list)
                                {
                                    if ((l.Tag as DirectoryInfo).IsSame(node.Next.Value))
                                    {
                                        lastNode = l;
                                    }
                                }
                            }
                        }
                        catch (UnauthorizedAccessException) { }
                    }

                    this.treeList1.SetFocusedNode(lastNode);

                    this.treeList1_FocusedNodeChanged(this.treeList1, new DevExpress.XtraTreeList.FocusedNodeChangedEventArgs(null, lastNode));
                }
            }
        }

        private List<DevExpress.XtraTreeList.Nodes.TreeListNode> GetDirectories(DirectoryInfo[] subDirs, DevExpress.XtraTreeList.Nodes.TreeListNode nodeToAddTo)
        {

            var outputList = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();

            if (!nodeToAddTo.Expanded)
            {
                //Delete all current child nodes
                while (nodeToAddTo.Nodes.Count > 0)
                {
                    this.treeList1.DeleteNode(nodeToAddTo.Nodes.FirstNode);
                }

                DevExpress.XtraTreeList.Nodes.TreeListNode newNode = null;

                foreach (var dir in subDirs)
                {
                    newNode = this.treeList1.AppendNode(new object[] { dir }, nodeToAddTo);
                    newNode.Tag = dir;
                    newNode.ImageIndex = 0;
                    newNode.StateImageIndex = 0;

                    outputList.Add(newNode);
                }
            }

            return outputList;
        }

        private void treeList1_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // Populate list view with files from selected directory
            try
            {
                var treeNode = e.Node;

                this.propertyListView.Items.Clear();
                if (treeNode != null && treeNode.Tag is DirectoryInfo)
                {
                    var dirInfo = (DirectoryInfo)treeNode.Tag;

                    this.currentDirTextEdit.Text = dirInfo.FullName;

                    try
                    {
                        foreach (var nextNode in this.GetDirectories(dirInfo.GetDirectories(), treeNode))
                        {
                            try
                            {
                                this.GetDirectories((nextNode.Tag as DirectoryInfo).GetDirectories(), nextNode);
                            }
                            catch (UnauthorizedAccessException) { }
                        }
                    }
                    catch (UnauthorizedAccessException) { }

                    ListViewItem lastItem = null;

                    if (!treeNode.Expanded)
                    {
                        treeNode.Expanded = true;
                    }

                    // Retrieve files
                    foreach (var file in dirInfo.GetFiles())
                    {
                        if (this.TryFindLoader(file, out IFilePreviewLoader loader))
                        {
                            lastItem = new ListViewItem(file.Name, 1);
                            var infoItems = this.GeneratePreviewInfo(file, loader, lastItem);
                            lastItem.SubItems.AddRange(infoItems);

                            lastItem.Tag = file;
                            lastItem.ImageKey = "File";

                            this.propertyListView.Items.Add(lastItem);
                        }
                    }

                    this.propertyListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                }
            }
            catch (UnauthorizedAccessException) { }
        }

        private bool TryFindLoader(FileInfo file, out IFilePreviewLoader outLoader)
        {
            bool success = false;
            outLoader = null;

            var ext = file.Extension.ToLowerInvariant();
            foreach (var loader in this.fileLoaders)
            {
                foreach (string supportedExt in loader.Extensions)
                {
                    if (ext.Equals(supportedExt))
                    {
                        outLoader = loader;
                        success = true;

                        break;
                    }
                }

                if (success)
                {
                    break;
                }
            }

            return success;
        }

        private ListViewItem.ListViewSubItem[] GeneratePreviewInfo(FileInfo file, IFilePreviewLoader loader, ListViewItem item)
        {
            return new ListViewItem.ListViewSubItem[]
            {
                new ListViewItem.ListViewSubItem(item, loader.GetType(file)),
                new ListViewItem.ListViewSubItem(item, file.LastAccessTime.ToShortDateString()),
                new ListViewItem.ListViewSubItem(item, loader.GetNotes(file)),
                new ListViewItem.ListViewSubItem(item, loader.GetVersion(file))
            };
        }

        private void propertyListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool fileSelected = false;
            var selectedItems = propertyListView.SelectedItems;
            if (selectedItems != null && selectedItems.Count > 0)
            {
                // Validate that the item is a file
                if (selectedItems[0].Tag is FileInfo)
                {
                    this.SelectedFile = (selectedItems[0].Tag as FileInfo);
                    fileSelected = true;
                }
            }

            this.openButton.Enabled = fileSelected;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void UserFileDialog_Paint(object sender, PaintEventArgs e)
        {
            if (this.firstPaint)
            {
                this.firstPaint = false;

                this.Enabled = false;
                var oldTitle = this.Text;
                this.Text = "Loading files...";

                PopulateTreeView();

                this.Paint -= UserFileDialog_Paint;
                this.Text = oldTitle;
                this.Enabled = true;
            }
        }

        private void currentDirTextEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.HandlePathChangeInput();
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            this.HandlePathChangeInput();
        }

        private void HandlePathChangeInput()
        {
            var directoryInfo = new DirectoryInfo(this.currentDirTextEdit.Text);              
            if (directoryInfo.Exists)
            {
                this.ChangePath(directoryInfo);
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, "The specified path is either not a directory or doesn't exist.", "Invalid Path", MessageBoxButtons.OK);
            }
        }

        private void ChangePath(DirectoryInfo dirInfo)
        {
            if (dirInfo.Exists)
            {
                if (!dirInfo.Root.IsSame(RootDirectory.Root))
                {
                    this.RootDirectory = dirInfo.Root;
                }

                this.OpenDirectory = dirInfo;

                this.PopulateTreeView();
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserFileDialog));
            DORLATIX.Controls.DevX.Properties.Settings settings1 = new DORLATIX.Controls.DevX.Properties.Settings();
            DORLATIX.Controls.DevX.Properties.Settings settings2 = new DORLATIX.Controls.DevX.Properties.Settings();
            this.rootSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.propertyListView = new System.Windows.Forms.ListView();
            this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.typeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.modifiedColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.notesColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.mapVersionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.iconImageList = new System.Windows.Forms.ImageList(this.components);
            this.openButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.currentDirTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.rootSplitContainer)).BeginInit();
            this.rootSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentDirTextEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // rootSplitContainer
            // 
            this.rootSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rootSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.rootSplitContainer.Name = "rootSplitContainer";
            // 
            // rootSplitContainer.Panel1
            // 
            this.rootSplitContainer.Panel1.Controls.Add(this.treeList1);
            this.rootSplitContainer.Panel1.Text = "Panel1";
            // 
            // rootSplitContainer.Panel2
            // 
            this.rootSplitContainer.Panel2.Controls.Add(this.propertyListView);
            this.rootSplitContainer.Panel2.Text = "Panel2";
            this.rootSplitContainer.Size = new System.Drawing.Size(1136, 323);
            this.rootSplitContainer.SplitterPosition = 270;
            this.rootSplitContainer.TabIndex = 0;
            this.rootSplitContainer.Text = "splitContainerControl1";
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this.treeList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeList1.Location = new System.Drawing.Point(0, 0);
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.Editable = false;
            this.treeList1.Size = new System.Drawing.Size(270, 323);
            this.treeList1.StateImageList = this.imageCollection1;
            this.treeList1.TabIndex = 0;
            this.treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList1_FocusedNodeChanged);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Files";
            this.treeListColumn1.FieldName = "Files";
            this.treeListColumn1.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.treeListColumn1.MinWidth = 33;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 92;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertImage(global::DORLATIX.Controls.DevX.Properties.Resources.open_folder_16, "open_folder_16", typeof(DORLATIX.Controls.DevX.Properties.Resources), 0);
            this.imageCollection1.Images.SetKeyName(0, "open_folder_16");
            // 
            // propertyListView
            // 
            this.propertyListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.typeColumnHeader,
            this.modifiedColumnHeader,
            this.notesColumnHeader,
            this.mapVersionColumnHeader});
            this.propertyListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyListView.Location = new System.Drawing.Point(0, 0);
            this.propertyListView.MultiSelect = false;
            this.propertyListView.Name = "propertyListView";
            this.propertyListView.Size = new System.Drawing.Size(861, 323);
            this.propertyListView.SmallImageList = this.iconImageList;
            this.propertyListView.TabIndex = 0;
            this.propertyListView.UseCompatibleStateImageBehavior = false;
            this.propertyListView.View = System.Windows.Forms.View.Details;
            this.propertyListView.SelectedIndexChanged += new System.EventHandler(this.propertyListView_SelectedIndexChanged);
            // 
            // nameColumnHeader
            // 
            this.nameColumnHeader.Text = "Name";
            this.nameColumnHeader.Width = 166;
            // 
            // typeColumnHeader
            // 
            this.typeColumnHeader.Text = "Type";
            this.typeColumnHeader.Width = 72;
            // 
            // modifiedColumnHeader
            // 
            this.modifiedColumnHeader.Text = "Date Modified";
            this.modifiedColumnHeader.Width = 90;
            // 
            // notesColumnHeader
            // 
            this.notesColumnHeader.Text = "Notes";
            this.notesColumnHeader.Width = 570;
            // 
            // mapVersionColumnHeader
            // 
            this.mapVersionColumnHeader.Text = "Version";
            // 
            // iconImageList
            // 
            this.iconImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconImageList.ImageStream")));
            this.iconImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.iconImageList.Images.SetKeyName(0, "File");
            // 
            // openButton
            // 
            this.openButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("openButton.Image")));
            this.openButton.Location = new System.Drawing.Point(1019, 329);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(105, 32);
            this.openButton.TabIndex = 1;
            this.openButton.Text = "Open";
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelButton.Image")));
            this.cancelButton.Location = new System.Drawing.Point(908, 329);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(105, 32);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // currentDirTextEdit
            // 
            this.currentDirTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentDirTextEdit.EditValue = "C:\\";
            this.currentDirTextEdit.Location = new System.Drawing.Point(197, 330);
            this.currentDirTextEdit.Name = "currentDirTextEdit";
            this.currentDirTextEdit.Properties.AutoHeight = false;
            this.currentDirTextEdit.Size = new System.Drawing.Size(705, 32);
            this.currentDirTextEdit.TabIndex = 5;
            this.currentDirTextEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.currentDirTextEdit_KeyDown);
            // 
            // simpleButton1
            // 
            this.simpleButton1.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton1.Image")));
            this.simpleButton1.Location = new System.Drawing.Point(3, 330);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(191, 32);
            this.simpleButton1.TabIndex = 6;
            this.simpleButton1.Text = "Open Folder";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // UserFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1136, 369);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.currentDirTextEdit);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.rootSplitContainer);
            settings1.SettingsKey = "";
            settings1.userFileDialogLastLocation = new System.Drawing.Point(0, 0);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", settings1, "userFileDialogLastLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            settings2.SettingsKey = "";
            settings2.userFileDialogLastLocation = new System.Drawing.Point(0, 0);
            this.Location = settings2.userFileDialogLastLocation;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserFileDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open...";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UserFileDialog_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.rootSplitContainer)).EndInit();
            this.rootSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentDirTextEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.SplitContainerControl rootSplitContainer;
        private System.Windows.Forms.ImageList iconImageList;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private System.Windows.Forms.ListView propertyListView;
        private System.Windows.Forms.ColumnHeader nameColumnHeader;
        private System.Windows.Forms.ColumnHeader typeColumnHeader;
        private System.Windows.Forms.ColumnHeader modifiedColumnHeader;
        private System.Windows.Forms.ColumnHeader notesColumnHeader;
        private System.Windows.Forms.ColumnHeader mapVersionColumnHeader;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.SimpleButton openButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;

        private DevExpress.XtraEditors.TextEdit currentDirTextEdit;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
