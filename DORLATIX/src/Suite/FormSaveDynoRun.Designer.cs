namespace DORLATIX.Suite {
  partial class FormSaveDynoRun {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSaveDynoRun));
      DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.labelControlPath = new DevExpress.XtraEditors.LabelControl();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.textEditFileName = new DevExpress.XtraEditors.TextEdit();
      this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
      this.textEditTitle = new DevExpress.XtraEditors.TextEdit();
      this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
      this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
      this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.labelControlBasePath = new DevExpress.XtraEditors.LabelControl();
      this.comboBoxEditMake = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxEditModel = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxEditYear = new DevExpress.XtraEditors.ComboBoxEdit();
      this.comboBoxEditCustomer = new DevExpress.XtraEditors.ComboBoxEdit();
      this.labelControlOptional = new DevExpress.XtraEditors.LabelControl();
      this.comboBoxEditOptional = new DevExpress.XtraEditors.ComboBoxEdit();
      this.fileAlreadyExistsTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
      this.checkEditDoNotGraph = new DevExpress.XtraEditors.CheckEdit();
      this.simpleButtonBrowseOptional = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonBrowse = new DevExpress.XtraEditors.SimpleButton();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.labelControlPendantHint = new DevExpress.XtraEditors.LabelControl();
      this.memoEditNotes = new DevExpress.XtraEditors.MemoEdit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditFileName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditTitle.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMake.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditModel.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditYear.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCustomer.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditOptional.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditDoNotGraph.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.memoEditNotes.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // labelControl1
      // 
      this.labelControl1.Location = new System.Drawing.Point(12, 108);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Size = new System.Drawing.Size(52, 13);
      this.labelControl1.TabIndex = 2;
      this.labelControl1.Text = "Base Path:";
      // 
      // labelControlPath
      // 
      this.labelControlPath.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
      this.labelControlPath.Appearance.Options.UseFont = true;
      this.labelControlPath.Location = new System.Drawing.Point(112, 85);
      this.labelControlPath.Name = "labelControlPath";
      this.labelControlPath.Size = new System.Drawing.Size(184, 14);
      this.labelControlPath.TabIndex = 1;
      this.labelControlPath.Text = "C:\\My Documents\\Dyno Runs";
      // 
      // labelControl3
      // 
      this.labelControl3.Location = new System.Drawing.Point(12, 278);
      this.labelControl3.Name = "labelControl3";
      this.labelControl3.Size = new System.Drawing.Size(50, 13);
      this.labelControl3.TabIndex = 15;
      this.labelControl3.Text = "File Name:";
      // 
      // textEditFileName
      // 
      this.textEditFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textEditFileName.Enabled = false;
      this.textEditFileName.Location = new System.Drawing.Point(112, 275);
      this.textEditFileName.Name = "textEditFileName";
      this.textEditFileName.Properties.ValidateOnEnterKey = true;
      this.textEditFileName.Size = new System.Drawing.Size(451, 20);
      this.textEditFileName.TabIndex = 16;
      this.textEditFileName.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.textEditFileName_InvalidValue);
      this.textEditFileName.EditValueChanged += new System.EventHandler(this.textEditFileName_EditValueChanged);
      this.textEditFileName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textEditFileName_KeyPress);
      this.textEditFileName.Validating += new System.ComponentModel.CancelEventHandler(this.textEditFileName_Validating);
      // 
      // labelControl4
      // 
      this.labelControl4.Location = new System.Drawing.Point(12, 304);
      this.labelControl4.Name = "labelControl4";
      this.labelControl4.Size = new System.Drawing.Size(24, 13);
      this.labelControl4.TabIndex = 17;
      this.labelControl4.Text = "Title:";
      // 
      // textEditTitle
      // 
      this.textEditTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textEditTitle.Enabled = false;
      this.textEditTitle.Location = new System.Drawing.Point(112, 301);
      this.textEditTitle.Name = "textEditTitle";
      this.textEditTitle.Size = new System.Drawing.Size(451, 20);
      this.textEditTitle.TabIndex = 18;
      // 
      // labelControl5
      // 
      this.labelControl5.Location = new System.Drawing.Point(12, 330);
      this.labelControl5.Name = "labelControl5";
      this.labelControl5.Size = new System.Drawing.Size(32, 13);
      this.labelControl5.TabIndex = 19;
      this.labelControl5.Text = "Notes:";
      // 
      // labelControl6
      // 
      this.labelControl6.Location = new System.Drawing.Point(12, 134);
      this.labelControl6.Name = "labelControl6";
      this.labelControl6.Size = new System.Drawing.Size(29, 13);
      this.labelControl6.TabIndex = 4;
      this.labelControl6.Text = "Make:";
      // 
      // labelControl7
      // 
      this.labelControl7.Location = new System.Drawing.Point(12, 160);
      this.labelControl7.Name = "labelControl7";
      this.labelControl7.Size = new System.Drawing.Size(32, 13);
      this.labelControl7.TabIndex = 6;
      this.labelControl7.Text = "Model:";
      // 
      // labelControl8
      // 
      this.labelControl8.Location = new System.Drawing.Point(12, 186);
      this.labelControl8.Name = "labelControl8";
      this.labelControl8.Size = new System.Drawing.Size(26, 13);
      this.labelControl8.TabIndex = 8;
      this.labelControl8.Text = "Year:";
      // 
      // simpleButtonCancel
      // 
      this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonCancel.CausesValidation = false;
      this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.simpleButtonCancel.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonCancel.ImageOptions.Image")));
      this.simpleButtonCancel.Location = new System.Drawing.Point(488, 492);
      this.simpleButtonCancel.Name = "simpleButtonCancel";
      this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
      toolTipTitleItem1.Text = "Cancel";
      toolTipItem1.LeftIndent = 6;
      toolTipItem1.Text = "Discard the recorded runfile.\r\n\r\nTip: Use the Pendant \"Left\" and \"Right\" buttons " +
    "to toggle between the Save and Cancel buttons, then press the Pendant \"Enter\" bu" +
    "tton to press the selected button.";
      superToolTip1.Items.Add(toolTipTitleItem1);
      superToolTip1.Items.Add(toolTipItem1);
      this.simpleButtonCancel.SuperTip = superToolTip1;
      this.simpleButtonCancel.TabIndex = 22;
      this.simpleButtonCancel.Text = "Cancel";
      this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
      this.simpleButtonCancel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.simpleButtonCancel_KeyUp);
      // 
      // simpleButtonOK
      // 
      this.simpleButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonOK.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonOK.ImageOptions.Image")));
      this.simpleButtonOK.Location = new System.Drawing.Point(377, 492);
      this.simpleButtonOK.Name = "simpleButtonOK";
      this.simpleButtonOK.Size = new System.Drawing.Size(105, 23);
      toolTipTitleItem2.Text = "Save";
      toolTipItem2.LeftIndent = 6;
      toolTipItem2.Text = "Save the recorded dynorun with the information specified above.\r\n\r\nTip: Use the P" +
    "endant \"Enter\" button to save without using your mouse and keyboard.";
      superToolTip2.Items.Add(toolTipTitleItem2);
      superToolTip2.Items.Add(toolTipItem2);
      this.simpleButtonOK.SuperTip = superToolTip2;
      this.simpleButtonOK.TabIndex = 21;
      this.simpleButtonOK.Text = "Save";
      this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
      this.simpleButtonOK.KeyUp += new System.Windows.Forms.KeyEventHandler(this.simpleButtonOK_KeyUp);
      // 
      // labelControl9
      // 
      this.labelControl9.Location = new System.Drawing.Point(12, 212);
      this.labelControl9.Name = "labelControl9";
      this.labelControl9.Size = new System.Drawing.Size(50, 13);
      this.labelControl9.TabIndex = 10;
      this.labelControl9.Text = "Customer:";
      // 
      // labelControl2
      // 
      this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
      this.labelControl2.Appearance.Options.UseFont = true;
      this.labelControl2.Location = new System.Drawing.Point(12, 85);
      this.labelControl2.Name = "labelControl2";
      this.labelControl2.Size = new System.Drawing.Size(57, 14);
      this.labelControl2.TabIndex = 0;
      this.labelControl2.Text = "Full Path:";
      // 
      // labelControlBasePath
      // 
      this.labelControlBasePath.Location = new System.Drawing.Point(114, 108);
      this.labelControlBasePath.Name = "labelControlBasePath";
      this.labelControlBasePath.Size = new System.Drawing.Size(0, 13);
      this.labelControlBasePath.TabIndex = 3;
      // 
      // comboBoxEditMake
      // 
      this.comboBoxEditMake.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditMake.Location = new System.Drawing.Point(112, 131);
      this.comboBoxEditMake.Name = "comboBoxEditMake";
      this.comboBoxEditMake.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditMake.Size = new System.Drawing.Size(451, 20);
      this.comboBoxEditMake.TabIndex = 5;
      this.comboBoxEditMake.SelectedValueChanged += new System.EventHandler(this.comboBoxEditMake_SelectedValueChanged);
      this.comboBoxEditMake.EditValueChanged += new System.EventHandler(this.comboBoxEditMake_EditValueChanged);
      this.comboBoxEditMake.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxEditMake_KeyPress);
      // 
      // comboBoxEditModel
      // 
      this.comboBoxEditModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditModel.Location = new System.Drawing.Point(112, 157);
      this.comboBoxEditModel.Name = "comboBoxEditModel";
      this.comboBoxEditModel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditModel.Size = new System.Drawing.Size(451, 20);
      this.comboBoxEditModel.TabIndex = 7;
      this.comboBoxEditModel.SelectedValueChanged += new System.EventHandler(this.comboBoxEditModel_SelectedValueChanged);
      this.comboBoxEditModel.EditValueChanged += new System.EventHandler(this.comboBoxEditModel_EditValueChanged);
      this.comboBoxEditModel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxEditModel_KeyPress);
      // 
      // comboBoxEditYear
      // 
      this.comboBoxEditYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dxErrorProvider1.SetIconAlignment(this.comboBoxEditYear, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
      this.comboBoxEditYear.Location = new System.Drawing.Point(112, 183);
      this.comboBoxEditYear.Name = "comboBoxEditYear";
      this.comboBoxEditYear.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditYear.Properties.EditFormat.FormatString = "dddd";
      this.comboBoxEditYear.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.comboBoxEditYear.Size = new System.Drawing.Size(451, 20);
      this.comboBoxEditYear.TabIndex = 9;
      this.comboBoxEditYear.SelectedValueChanged += new System.EventHandler(this.comboBoxEditYear_SelectedValueChanged);
      this.comboBoxEditYear.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.comboBoxEditYear_InvalidValue);
      this.comboBoxEditYear.TextChanged += new System.EventHandler(this.comboBoxEditYear_TextChanged);
      this.comboBoxEditYear.Paint += new System.Windows.Forms.PaintEventHandler(this.comboBoxEditYear_Paint);
      this.comboBoxEditYear.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxEditYear_KeyPress);
      this.comboBoxEditYear.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxEditYear_Validating);
      // 
      // comboBoxEditCustomer
      // 
      this.comboBoxEditCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditCustomer.Location = new System.Drawing.Point(112, 209);
      this.comboBoxEditCustomer.Name = "comboBoxEditCustomer";
      this.comboBoxEditCustomer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditCustomer.Size = new System.Drawing.Size(451, 20);
      this.comboBoxEditCustomer.TabIndex = 11;
      this.comboBoxEditCustomer.SelectedValueChanged += new System.EventHandler(this.comboBoxEditCustomer_SelectedValueChanged);
      this.comboBoxEditCustomer.EditValueChanged += new System.EventHandler(this.comboBoxEditCustomer_EditValueChanged);
      this.comboBoxEditCustomer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxEditCustomer_KeyPress);
      // 
      // labelControlOptional
      // 
      this.labelControlOptional.Location = new System.Drawing.Point(12, 238);
      this.labelControlOptional.Name = "labelControlOptional";
      this.labelControlOptional.Size = new System.Drawing.Size(44, 13);
      this.labelControlOptional.TabIndex = 12;
      this.labelControlOptional.Text = "Optional:";
      // 
      // comboBoxEditOptional
      // 
      this.comboBoxEditOptional.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxEditOptional.Location = new System.Drawing.Point(112, 235);
      this.comboBoxEditOptional.Name = "comboBoxEditOptional";
      this.comboBoxEditOptional.Properties.AutoComplete = false;
      this.comboBoxEditOptional.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditOptional.Properties.ImmediatePopup = true;
      this.comboBoxEditOptional.Size = new System.Drawing.Size(420, 20);
      this.comboBoxEditOptional.TabIndex = 13;
      this.comboBoxEditOptional.SelectedValueChanged += new System.EventHandler(this.comboBoxEditOptional_SelectedValueChanged);
      this.comboBoxEditOptional.Popup += new System.EventHandler(this.comboBoxEditOptional_Popup);
      this.comboBoxEditOptional.EditValueChanged += new System.EventHandler(this.comboBoxEditOptional_EditValueChanged);
      this.comboBoxEditOptional.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxEditOptional_KeyPress);
      // 
      // fileAlreadyExistsTooltip
      // 
      this.fileAlreadyExistsTooltip.AutomaticDelay = 0;
      this.fileAlreadyExistsTooltip.ShowAlways = true;
      this.fileAlreadyExistsTooltip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
      this.fileAlreadyExistsTooltip.ToolTipTitle = "File Exists";
      // 
      // dxErrorProvider1
      // 
      this.dxErrorProvider1.ContainerControl = this;
      // 
      // checkEditDoNotGraph
      // 
      this.checkEditDoNotGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.checkEditDoNotGraph.Location = new System.Drawing.Point(12, 498);
      this.checkEditDoNotGraph.Name = "checkEditDoNotGraph";
      this.checkEditDoNotGraph.Properties.Caption = "Do not graph run in WinPEP8 Data Center";
      this.checkEditDoNotGraph.Size = new System.Drawing.Size(347, 19);
      toolTipTitleItem3.Text = "Do not Graph";
      toolTipItem3.LeftIndent = 6;
      toolTipItem3.Text = "If checked, the runfile will still be saved but won\'t be immediately opened in Wi" +
    "nPEP8 Data Center. (You\'ll need to browse to the runfile and open it yourself lat" +
    "er). ";
      superToolTip3.Items.Add(toolTipTitleItem3);
      superToolTip3.Items.Add(toolTipItem3);
      this.checkEditDoNotGraph.SuperTip = superToolTip3;
      this.checkEditDoNotGraph.TabIndex = 23;
      this.checkEditDoNotGraph.CheckedChanged += new System.EventHandler(this.checkEditDoNotGraph_CheckedChanged);
      // 
      // simpleButtonBrowseOptional
      // 
      this.simpleButtonBrowseOptional.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonBrowseOptional.Enabled = false;
      this.simpleButtonBrowseOptional.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonBrowseOptional.ImageOptions.Image")));
      this.simpleButtonBrowseOptional.Location = new System.Drawing.Point(538, 235);
      this.simpleButtonBrowseOptional.Name = "simpleButtonBrowseOptional";
      this.simpleButtonBrowseOptional.Size = new System.Drawing.Size(25, 23);
      this.simpleButtonBrowseOptional.TabIndex = 14;
      this.simpleButtonBrowseOptional.ToolTip = "Browse...";
      this.simpleButtonBrowseOptional.Click += new System.EventHandler(this.simpleButtonBrowseOptional_Click);
      // 
      // simpleButtonBrowse
      // 
      this.simpleButtonBrowse.Location = new System.Drawing.Point(476, 103);
      this.simpleButtonBrowse.Name = "simpleButtonBrowse";
      this.simpleButtonBrowse.Size = new System.Drawing.Size(75, 23);
      this.simpleButtonBrowse.TabIndex = 25;
      this.simpleButtonBrowse.Text = "Browse";
      this.simpleButtonBrowse.Click += new System.EventHandler(this.simpleButtonBrowse_Click);
      // 
      // labelControlPendantHint
      // 
      this.labelControlPendantHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.labelControlPendantHint.Appearance.BackColor = System.Drawing.Color.WhiteSmoke;
      this.labelControlPendantHint.Appearance.ForeColor = System.Drawing.Color.Black;
      this.labelControlPendantHint.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("labelControlPendantHint.Appearance.Image")));
      this.labelControlPendantHint.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
      this.labelControlPendantHint.Appearance.Options.UseBackColor = true;
      this.labelControlPendantHint.Appearance.Options.UseForeColor = true;
      this.labelControlPendantHint.Appearance.Options.UseImage = true;
      this.labelControlPendantHint.Appearance.Options.UseImageAlign = true;
      this.labelControlPendantHint.Appearance.Options.UseTextOptions = true;
      this.labelControlPendantHint.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.labelControlPendantHint.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this.labelControlPendantHint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this.labelControlPendantHint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this.labelControlPendantHint.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
      this.labelControlPendantHint.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
      this.labelControlPendantHint.Location = new System.Drawing.Point(12, 18);
      this.labelControlPendantHint.Name = "labelControlPendantHint";
      this.labelControlPendantHint.Padding = new System.Windows.Forms.Padding(5);
      this.labelControlPendantHint.Size = new System.Drawing.Size(551, 54);
      this.labelControlPendantHint.TabIndex = 24;
      this.labelControlPendantHint.Text = "Once you\'ve completed all required fields, you may use either the \"Save\" or Penda" +
    "nt \"Enter\" button to write the run to a file.";
      // 
      // memoEditNotes
      // 
      this.memoEditNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.memoEditNotes.Location = new System.Drawing.Point(112, 328);
      this.memoEditNotes.Name = "memoEditNotes";
      this.memoEditNotes.Size = new System.Drawing.Size(451, 138);
      this.memoEditNotes.TabIndex = 26;
      // 
      // FormSaveDynoRun
      // 
      this.AcceptButton = this.simpleButtonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.simpleButtonCancel;
      this.ClientSize = new System.Drawing.Size(580, 529);
      this.Controls.Add(this.memoEditNotes);
      this.Controls.Add(this.labelControlPendantHint);
      this.Controls.Add(this.simpleButtonBrowse);
      this.Controls.Add(this.simpleButtonBrowseOptional);
      this.Controls.Add(this.checkEditDoNotGraph);
      this.Controls.Add(this.comboBoxEditOptional);
      this.Controls.Add(this.labelControlOptional);
      this.Controls.Add(this.comboBoxEditCustomer);
      this.Controls.Add(this.comboBoxEditYear);
      this.Controls.Add(this.comboBoxEditModel);
      this.Controls.Add(this.comboBoxEditMake);
      this.Controls.Add(this.labelControlBasePath);
      this.Controls.Add(this.labelControl2);
      this.Controls.Add(this.labelControl9);
      this.Controls.Add(this.simpleButtonOK);
      this.Controls.Add(this.simpleButtonCancel);
      this.Controls.Add(this.labelControl8);
      this.Controls.Add(this.labelControl7);
      this.Controls.Add(this.labelControl6);
      this.Controls.Add(this.labelControl5);
      this.Controls.Add(this.textEditTitle);
      this.Controls.Add(this.labelControl4);
      this.Controls.Add(this.textEditFileName);
      this.Controls.Add(this.labelControl3);
      this.Controls.Add(this.labelControlPath);
      this.Controls.Add(this.labelControl1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormSaveDynoRun";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Save run file...";
      this.TopMost = true;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSaveDynoRun_FormClosing);
      this.Shown += new System.EventHandler(this.FormSaveRun_Shown);
      this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FormSaveDynoRun_PreviewKeyDown);
      ((System.ComponentModel.ISupportInitialize)(this.textEditFileName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEditTitle.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMake.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditModel.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditYear.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCustomer.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditOptional.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditDoNotGraph.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.memoEditNotes.Properties)).EndInit();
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
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.LabelControl labelControl6;
    private DevExpress.XtraEditors.LabelControl labelControl7;
    private DevExpress.XtraEditors.LabelControl labelControl8;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
    private DevExpress.XtraEditors.LabelControl labelControl9;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelControlBasePath;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditMake;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditModel;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditYear;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditCustomer;
    private DevExpress.XtraEditors.LabelControl labelControlOptional;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditOptional;
    private System.Windows.Forms.ToolTip fileAlreadyExistsTooltip;
    private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
    private DevExpress.XtraEditors.CheckEdit checkEditDoNotGraph;
    private DevExpress.XtraEditors.SimpleButton simpleButtonBrowseOptional;
    private System.Windows.Forms.Timer timer1;
    private DevExpress.XtraEditors.LabelControl labelControlPendantHint;
    private DevExpress.XtraEditors.SimpleButton simpleButtonBrowse;
    private DevExpress.XtraEditors.MemoEdit memoEditNotes;
  }
}
