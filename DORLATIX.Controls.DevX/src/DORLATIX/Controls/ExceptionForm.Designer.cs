using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;

namespace DORLATIX.Controls
{
	internal partial class ExceptionForm : XtraForm
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::DORLATIX.Controls.ExceptionForm));
			this.labelControlText = new LabelControl();
			this.simpleButtonClose = new SimpleButton();
			this.popupMenu1 = new PopupMenu(this.components);
			this.barEditItem2 = new BarEditItem();
			this.repositoryItemPopupContainerEdit1 = new RepositoryItemPopupContainerEdit();
			this.barManager1 = new BarManager(this.components);
			this.barDockControlTop = new BarDockControl();
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlLeft = new BarDockControl();
			this.barDockControlRight = new BarDockControl();
			this.barEditItem1 = new BarEditItem();
			this.repositoryItemMemoEdit1 = new RepositoryItemMemoEdit();
			this.barButtonItem1 = new BarButtonItem();
			this.panelControl1 = new PanelControl();
			this.popupContainerControl1 = new PopupContainerControl();
			this.panelControl4 = new PanelControl();
			this.xtraTabControlException = new XtraTabControl();
			this.xtraTabPage1 = new XtraTabPage();
			this.xtraTabPage2 = new XtraTabPage();
			this.panelControl2 = new PanelControl();
			this.popupContainerEdit1 = new PopupContainerEdit();
			this.panelControl3 = new PanelControl();
			this.labelControlMessage = new LabelControl();
			this.labelControl1 = new LabelControl();
			((global::System.ComponentModel.ISupportInitialize)this.popupMenu1).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.repositoryItemPopupContainerEdit1).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.barManager1).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.repositoryItemMemoEdit1).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.panelControl1).BeginInit();
			this.panelControl1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.popupContainerControl1).BeginInit();
			this.popupContainerControl1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.panelControl4).BeginInit();
			this.panelControl4.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.xtraTabControlException).BeginInit();
			this.xtraTabControlException.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.panelControl2).BeginInit();
			this.panelControl2.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)this.popupContainerEdit1.Properties).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)this.panelControl3).BeginInit();
			this.panelControl3.SuspendLayout();
			base.SuspendLayout();
			this.labelControlText.Appearance.Font = new global::System.Drawing.Font("Tahoma", 7.25f);
			this.labelControlText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.labelControlText.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
			this.labelControlText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControlText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControlText.AutoSizeMode = LabelAutoSizeMode.None;
			this.labelControlText.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.labelControlText.Location = new global::System.Drawing.Point(64, 5);
			this.labelControlText.Name = "labelControlText";
			this.labelControlText.Padding = new global::System.Windows.Forms.Padding(5);
			this.labelControlText.Size = new global::System.Drawing.Size(337, 86);
			this.labelControlText.TabIndex = 1;
			this.labelControlText.Text = "[Details]";
			this.simpleButtonClose.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonClose.Location = new global::System.Drawing.Point(3, 3);
			this.simpleButtonClose.Margin = new global::System.Windows.Forms.Padding(3, 3, 10, 10);
			this.simpleButtonClose.Name = "simpleButtonClose";
			this.simpleButtonClose.Size = new global::System.Drawing.Size(75, 23);
			this.simpleButtonClose.TabIndex = 3;
			this.simpleButtonClose.Text = "Close";
			this.simpleButtonClose.Click += new global::System.EventHandler(this.simpleButtonClose_Click);
			this.popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[]
			{
				new LinkPersistInfo(this.barEditItem2)
			});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			this.barEditItem2.Edit = this.repositoryItemPopupContainerEdit1;
			this.barEditItem2.Id = 2;
			this.barEditItem2.Name = "barEditItem2";
			this.repositoryItemPopupContainerEdit1.AutoHeight = false;
			this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
			this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new BarItem[]
			{
				this.barEditItem1,
				this.barButtonItem1,
				this.barEditItem2
			});
			this.barManager1.MaxItemId = 3;
			this.barManager1.RepositoryItems.AddRange(new global::DevExpress.XtraEditors.Repository.RepositoryItem[]
			{
				this.repositoryItemMemoEdit1,
				this.repositoryItemPopupContainerEdit1
			});
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new global::System.Drawing.Point(0, 0);
			this.barDockControlTop.Size = new global::System.Drawing.Size(401, 0);
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new global::System.Drawing.Point(0, 125);
			this.barDockControlBottom.Size = new global::System.Drawing.Size(401, 0);
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = global::System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new global::System.Drawing.Point(0, 0);
			this.barDockControlLeft.Size = new global::System.Drawing.Size(0, 125);
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = global::System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new global::System.Drawing.Point(401, 0);
			this.barDockControlRight.Size = new global::System.Drawing.Size(0, 125);
			this.barEditItem1.Edit = this.repositoryItemMemoEdit1;
			this.barEditItem1.Id = 0;
			this.barEditItem1.Name = "barEditItem1";
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			this.barButtonItem1.Caption = "barButtonItem1";
			this.barButtonItem1.Id = 1;
			this.barButtonItem1.Name = "barButtonItem1";
			this.panelControl1.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this.labelControl1);
			this.panelControl1.Controls.Add(this.popupContainerControl1);
			this.panelControl1.Dock = global::System.Windows.Forms.DockStyle.Left;
			this.panelControl1.Location = new global::System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new global::System.Drawing.Size(64, 125);
			this.panelControl1.TabIndex = 21;
			this.popupContainerControl1.Controls.Add(this.panelControl4);
			this.popupContainerControl1.Location = new global::System.Drawing.Point(29, 64);
			this.popupContainerControl1.Name = "popupContainerControl1";
			this.popupContainerControl1.Size = new global::System.Drawing.Size(444, 348);
			this.popupContainerControl1.TabIndex = 2;
			this.panelControl4.Controls.Add(this.xtraTabControlException);
			this.panelControl4.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.panelControl4.Location = new global::System.Drawing.Point(0, 0);
			this.panelControl4.Name = "panelControl4";
			this.panelControl4.Padding = new global::System.Windows.Forms.Padding(10);
			this.panelControl4.Size = new global::System.Drawing.Size(444, 348);
			this.panelControl4.TabIndex = 2;
			this.xtraTabControlException.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.xtraTabControlException.Location = new global::System.Drawing.Point(12, 12);
			this.xtraTabControlException.Name = "xtraTabControlException";
			this.xtraTabControlException.Padding = new global::System.Windows.Forms.Padding(10);
			this.xtraTabControlException.SelectedTabPage = this.xtraTabPage1;
			this.xtraTabControlException.Size = new global::System.Drawing.Size(420, 324);
			this.xtraTabControlException.TabIndex = 1;
			this.xtraTabControlException.TabPages.AddRange(new XtraTabPage[]
			{
				this.xtraTabPage1,
				this.xtraTabPage2
			});
			this.xtraTabPage1.Name = "xtraTabPage1";
			this.xtraTabPage1.Size = new global::System.Drawing.Size(414, 296);
			this.xtraTabPage1.Text = "xtraTabPage1";
			this.xtraTabPage2.Name = "xtraTabPage2";
			this.xtraTabPage2.Size = new global::System.Drawing.Size(414, 296);
			this.xtraTabPage2.Text = "xtraTabPage2";
			this.panelControl2.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl2.Controls.Add(this.popupContainerEdit1);
			this.panelControl2.Controls.Add(this.panelControl3);
			this.panelControl2.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.panelControl2.Location = new global::System.Drawing.Point(64, 91);
			this.panelControl2.Name = "panelControl2";
			this.panelControl2.Size = new global::System.Drawing.Size(337, 34);
			this.panelControl2.TabIndex = 22;
			this.popupContainerEdit1.Location = new global::System.Drawing.Point(0, 6);
			this.popupContainerEdit1.MenuManager = this.barManager1;
			this.popupContainerEdit1.Name = "popupContainerEdit1";
			this.popupContainerEdit1.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
			});
			this.popupContainerEdit1.Properties.PopupControl = this.popupContainerControl1;
			this.popupContainerEdit1.Size = new global::System.Drawing.Size(114, 20);
			this.popupContainerEdit1.TabIndex = 1;
			this.panelControl3.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl3.Controls.Add(this.simpleButtonClose);
			this.panelControl3.Dock = global::System.Windows.Forms.DockStyle.Right;
			this.panelControl3.Location = new global::System.Drawing.Point(253, 0);
			this.panelControl3.Name = "panelControl3";
			this.panelControl3.Size = new global::System.Drawing.Size(84, 34);
			this.panelControl3.TabIndex = 0;
			this.labelControlMessage.Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold);
			this.labelControlMessage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.labelControlMessage.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
			this.labelControlMessage.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControlMessage.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControlMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
			this.labelControlMessage.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.labelControlMessage.Location = new global::System.Drawing.Point(64, 0);
			this.labelControlMessage.Name = "labelControlMessage";
			this.labelControlMessage.Padding = new global::System.Windows.Forms.Padding(0, 5, 5, 0);
			this.labelControlMessage.Size = new global::System.Drawing.Size(337, 5);
			this.labelControlMessage.TabIndex = 27;
			this.labelControl1.Appearance.Image = (global::System.Drawing.Image)resources.GetObject("labelControl1.Appearance.Image");
			this.labelControl1.AutoSizeMode = LabelAutoSizeMode.None;
			this.labelControl1.Location = new global::System.Drawing.Point(3, 5);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new global::System.Drawing.Size(57, 46);
			this.labelControl1.TabIndex = 3;
			base.AcceptButton = this.simpleButtonClose;
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.simpleButtonClose;
			base.ClientSize = new global::System.Drawing.Size(401, 125);
			base.Controls.Add(this.labelControlText);
			base.Controls.Add(this.labelControlMessage);
			base.Controls.Add(this.panelControl2);
			base.Controls.Add(this.panelControl1);
			base.Controls.Add(this.barDockControlLeft);
			base.Controls.Add(this.barDockControlRight);
			base.Controls.Add(this.barDockControlBottom);
			base.Controls.Add(this.barDockControlTop);
			base.Icon = (global::System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ExceptionForm";
			base.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
			base.TopMost = true;
			base.Shown += new global::System.EventHandler(this.ExceptionForm_Shown);
			((global::System.ComponentModel.ISupportInitialize)this.popupMenu1).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.repositoryItemPopupContainerEdit1).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.barManager1).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.repositoryItemMemoEdit1).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.panelControl1).EndInit();
			this.panelControl1.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.popupContainerControl1).EndInit();
			this.popupContainerControl1.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.panelControl4).EndInit();
			this.panelControl4.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.xtraTabControlException).EndInit();
			this.xtraTabControlException.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.panelControl2).EndInit();
			this.panelControl2.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)this.popupContainerEdit1.Properties).EndInit();
			((global::System.ComponentModel.ISupportInitialize)this.panelControl3).EndInit();
			this.panelControl3.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		public global::System.Exception Exception;

		private global::System.ComponentModel.IContainer components = null;

		private LabelControl labelControlText;

		private SimpleButton simpleButtonClose;

		private PopupMenu popupMenu1;

		private BarManager barManager1;

		private BarEditItem barEditItem1;

		private RepositoryItemMemoEdit repositoryItemMemoEdit1;

		private BarDockControl barDockControlTop;

		private BarDockControl barDockControlBottom;

		private BarDockControl barDockControlLeft;

		private BarDockControl barDockControlRight;

		private BarButtonItem barButtonItem1;

		private BarEditItem barEditItem2;

		private RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;

		private PanelControl panelControl2;

		private PanelControl panelControl3;

		private PanelControl panelControl1;

		private PopupContainerControl popupContainerControl1;

		private PopupContainerEdit popupContainerEdit1;

		private LabelControl labelControlMessage;

		private XtraTabControl xtraTabControlException;

		private XtraTabPage xtraTabPage1;

		private XtraTabPage xtraTabPage2;

		private PanelControl panelControl4;

		private LabelControl labelControl1;
	}
}
