using DORLATIX.Channels;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX
{
	partial class FormSingleChannelSelect : XtraForm
	{
		public new event FilterChannelHandler FilterChannel
		{
			add { singleChannelSelectControl1.FilterChannel += value; }

			remove { singleChannelSelectControl1.FilterChannel -= value; }
		}

		public ChannelID SelectedChannel
		{
			get
			{
				return singleChannelSelectControl1.SelectedChannel;
			}

			set
			{
				singleChannelSelectControl1.SelectedChannel = value;
			}
		}

		public FormSingleChannelSelect(
			SourceTypeID? filter = null,
			SourceTypeID? exclude = null)
		{
			singleChannelSelectControl1 = new SingleChannelSelectControl(filter, exclude);
			InitializeComponent();
			InitialChannel = lastChannelSelected;
		}

		private void simpleButtonOK_Click(object sender, EventArgs e)
		{
			if (SelectedChannel != null) // Just incase.
			{
				lastChannelSelected = SelectedChannel;
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		public ChannelID InitialChannel
		{
			get
			{
				return singleChannelSelectControl1.InitialChannel;
			}

			set
			{
				singleChannelSelectControl1.InitialChannel = value;
			}
		}

		public ChannelMode Mode
		{
			get
			{
				return singleChannelSelectControl1.Mode;
			}

			set
			{
				singleChannelSelectControl1.Mode = value;
			}
		}

		private static ChannelID lastChannelSelected;

		private void singleChannelSelectControl1_ItemDoubleClick(object sender, EventArgs e)
		{
			if (SelectedChannel != null) // Just incase.
			{
				simpleButtonOK.PerformClick();
			}
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSingleChannelSelect));
			this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// simpleButtonOK
			// 
			this.simpleButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.simpleButtonOK.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonOK.Image")));
			this.simpleButtonOK.Location = new System.Drawing.Point(520, 9);
			this.simpleButtonOK.Name = "simpleButtonOK";
			this.simpleButtonOK.Size = new System.Drawing.Size(122, 24);
			this.simpleButtonOK.TabIndex = 1;
			this.simpleButtonOK.Text = "OK";
			this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
			// 
			// simpleButtonCancel
			// 
			this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonCancel.Image")));
			this.simpleButtonCancel.Location = new System.Drawing.Point(648, 9);
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Size = new System.Drawing.Size(90, 24);
			this.simpleButtonCancel.TabIndex = 2;
			this.simpleButtonCancel.Text = "Cancel";
			this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
			// 
			// singleChannelSelectControl1
			// 
			this.singleChannelSelectControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.singleChannelSelectControl1.InitialChannel = null;
			this.singleChannelSelectControl1.Location = new System.Drawing.Point(12, 12);
			this.singleChannelSelectControl1.Mode = default(ChannelMode);
			this.singleChannelSelectControl1.Name = "singleChannelSelectControl1";
			this.singleChannelSelectControl1.SelectedChannel = null;
			this.singleChannelSelectControl1.Size = new System.Drawing.Size(726, 401);
			this.singleChannelSelectControl1.TabIndex = 0;
			this.singleChannelSelectControl1.ItemDoubleClick += new System.EventHandler(this.singleChannelSelectControl1_ItemDoubleClick);
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.simpleButtonOK);
			this.panelControl1.Controls.Add(this.simpleButtonCancel);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControl1.Location = new System.Drawing.Point(0, 419);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(750, 38);
			this.panelControl1.TabIndex = 3;
			// 
			// FormSingleChannelSelect
			// 
			this.AcceptButton = this.simpleButtonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.simpleButtonCancel;
			this.ClientSize = new System.Drawing.Size(750, 457);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.singleChannelSelectControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FormSingleChannelSelect";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Channel";
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private SingleChannelSelectControl singleChannelSelectControl1;
		private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		private DevExpress.XtraEditors.PanelControl panelControl1;
	}
}
