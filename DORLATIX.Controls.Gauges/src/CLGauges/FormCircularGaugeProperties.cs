/*
 * Extends the gauge properties form with a "Danger" field that edits the range's reference value.
 * The constructor fills the field from a valid reference value. Each edit is validated together
 * with the base fields and, when everything passes, applied to a new range from CreateRange. Empty
 * text clears the reference value, while any other text must parse as a double and is paired with
 * the selected unit.
 */
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using System;
using System.Windows.Forms;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class FormCircularGaugeProperties : FormGaugeProperties
    {
        private System.ComponentModel.IContainer components = null;
        private LabelControl labelControl10;
        public TextEdit textEditDangerValue;
        /// <summary>
        /// Creates a new instance of CircularGaugeProperties form
        /// </summary>
        /// <param name="gauge">Circular gauge to return properties for</param>
        public FormCircularGaugeProperties(CLGauge gauge) : base(gauge)
        {
            // Must run before anything touches textEditDangerValue, which it creates.
            InitializeComponent();
            if (gauge.Range != null)
            {
                // An invalid reference value leaves the box empty, and ApplyProperties reads empty
                // text as "no reference value".
                if (gauge.Range.ReferenceValue.IsValid())
                {
                    DangerValue = gauge.Range.ReferenceValue.AsSelectedUnit;
                }

            }
            simpleButtonAutoTicks.Enabled = true;
        }

        protected override bool ValidateValues()
        {
            // The danger check only runs when the base fields pass.
            bool valid = base.ValidateValues();
            if (valid)
            {
                string eDangerValue = textEditDangerValue.Text;
                if (eDangerValue == null) eDangerValue = string.Empty;
                eDangerValue = eDangerValue.Trim();

                // Parses the untrimmed text; the default parse already tolerates surrounding
                // whitespace, so "  7 " passes here as it would trimmed.
                valid = (eDangerValue == string.Empty || double.TryParse(textEditDangerValue.Text, out double foo));
            }
            return valid;
        }

        public override bool ApplyProperties(DisplayRange range)
        {
            // The reference value is set first, and the base properties are applied only when that
            // step succeeds. Unparsable text returns false and leaves the base fields unapplied.
            bool applied = false;

            string eDangerValue = textEditDangerValue.Text;
            if (eDangerValue == null) eDangerValue = string.Empty;
            eDangerValue = eDangerValue.Trim();

            if (eDangerValue == string.Empty)
            {
                range.ReferenceValue = DimensionedQuantity.Empty;
                applied = true;
            }
            else
            {
                if (double.TryParse(textEditDangerValue.Text, out double foo))
                {
                    // Example: "12.5" becomes a quantity of 12.5 in the currently selected unit.
                    range.ReferenceValue = new DimensionedQuantity(foo, GetSelectedUnit());
                    applied = true;
                }
            }

            if (applied)
            {
                applied = base.ApplyProperties(range);
            }

            return applied;
        }

        /// <summary>
        /// Gets or sets the danger value
        /// </summary>
        public double DangerValue
        {
            get
            {
                // Empty or unparsable text yields NaN rather than throwing.
                if (double.TryParse(textEditDangerValue.Text, out double foo) == false)
                {
                    foo = double.NaN;
                }
                return foo;
            }
            set
            {
                // Uses current‑culture formatting, matching the current‑culture parse in the
                // getter.
                textEditDangerValue.Text = value.ToString();
            }
        }

        private void simpleButtonAutoTicks_Click(object sender, EventArgs e)
        {
        }

        private void textEditDangerValue_EditValueChanged(object sender, EventArgs e)
        {
            // Edits are ignored while IsInitializing is true; otherwise every valid change is
            // applied to a new range straight away.
            if (IsInitializing == false)
            {
                if (ValidateValues())
                {
                    ApplyProperties(CreateRange());
                }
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
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.textEditDangerValue = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTicks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditGaugeTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPinMinMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDangerValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlCustomGaugeProperties
            // 
            this.panelControlCustomGaugeProperties.Location = new System.Drawing.Point(0, 342);
            this.panelControlCustomGaugeProperties.Size = new System.Drawing.Size(480, 253);
            // 
            // spinEditTicks
            // 
            this.spinEditTicks.Properties.Mask.EditMask = "N00";
            // 
            // textEditMinValue
            // 
            this.textEditMinValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMinValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.textEditMinValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMinValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // 
            // textEditMaxValue
            // 
            this.textEditMaxValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMaxValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.textEditMaxValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMaxValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // 
            // simpleButtonAutoTicks
            // 
            this.simpleButtonAutoTicks.Click += new System.EventHandler(this.simpleButtonAutoTicks_Click);
            // 
            // spinEditPrecision
            // 
            this.spinEditPrecision.Properties.Mask.EditMask = "N00";
            // 
            // checkEditPinMinMax
            // 
            this.checkEditPinMinMax.Location = new System.Drawing.Point(80, 229);
            // 
            // spinEditHeight
            // 
            this.spinEditHeight.Properties.Mask.EditMask = "N00";
            // 
            // spinEditWidth
            // 
            this.spinEditWidth.Properties.Mask.EditMask = "N00";
            // 
            // spinEditY
            // 
            this.spinEditY.Properties.Mask.EditMask = "N00";
            // 
            // spinEditX
            // 
            this.spinEditX.Properties.Mask.EditMask = "N00";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(238, 231);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(39, 13);
            this.labelControl10.TabIndex = 30;
            this.labelControl10.Text = "Danger:";
            // 
            // textEditDangerValue
            // 
            this.textEditDangerValue.Location = new System.Drawing.Point(283, 228);
            this.textEditDangerValue.Name = "textEditDangerValue";
            this.textEditDangerValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditDangerValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.textEditDangerValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditDangerValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditDangerValue.Size = new System.Drawing.Size(112, 20);
            this.textEditDangerValue.TabIndex = 8;
            this.textEditDangerValue.EditValueChanged += new System.EventHandler(this.textEditDangerValue_EditValueChanged);
            // 
            // FormCircularGaugeProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 645);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.textEditDangerValue);
            this.Name = "FormCircularGaugeProperties";
            this.Controls.SetChildIndex(this.textEditGaugeTitle, 0);
            this.Controls.SetChildIndex(this.spinEditPrecision, 0);
            this.Controls.SetChildIndex(this.spinEditTicks, 0);
            this.Controls.SetChildIndex(this.textEditMinValue, 0);
            this.Controls.SetChildIndex(this.textEditMaxValue, 0);
            this.Controls.SetChildIndex(this.simpleButtonUseUnitPrecision, 0);
            this.Controls.SetChildIndex(this.spinEditWidth, 0);
            this.Controls.SetChildIndex(this.simpleButtonAutoTicks, 0);
            this.Controls.SetChildIndex(this.spinEditHeight, 0);
            this.Controls.SetChildIndex(this.simpleButtonUseChannelPrecision, 0);
            this.Controls.SetChildIndex(this.spinEditX, 0);
            this.Controls.SetChildIndex(this.panelControlCustomGaugeProperties, 0);
            this.Controls.SetChildIndex(this.spinEditY, 0);
            this.Controls.SetChildIndex(this.checkEditPinMinMax, 0);
            this.Controls.SetChildIndex(this.textEditDangerValue, 0);
            this.Controls.SetChildIndex(this.labelControl10, 0);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditTicks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditGaugeTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPinMinMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDangerValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
