/*
 * Shows a graph gauge's properties dialog, adding a reference-value text box to the inherited
 * gauge property form. The constructor fills the box from the gauge range's reference value in the
 * selected unit. Each edit is validated and, if valid and not initializing, applied to a newly
 * created range. A blank box clears the reference and a number sets it, after which the base form
 * applies its own settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Localization;
using DORLATIX.Utils;
using DevExpress.XtraGauges.Core.Model;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class FormGraphGaugeProperties : FormGaugeProperties
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        public DevExpress.XtraEditors.TextEdit textEditReferenceLineValue;

        #region Constructor
        public FormGraphGaugeProperties( CLGraphGauge gauge ) : base( gauge )
        {
            // Must run first, because it creates the text box that the lines below fill in.
            InitializeComponent();
            if (gauge.Range != null)
            {
                // An invalid reference value leaves the box blank, which clears it on the next
                // apply.
                if (gauge.Range.ReferenceValue.IsValid())
                {
                    this.textEditReferenceLineValue.Text = gauge.Range.ReferenceValue.AsSelectedUnit.ToString();
                }
            }

            this.simpleButtonAutoTicks.Enabled = true;
        }

        #endregion

        #region Validate values
        protected override bool ValidateValues()
        {
            // The base checks run first. If they fail, the method returns false without looking at
            // the reference text.
            bool validationPassed = base.ValidateValues();

            if (validationPassed)
            {
                // Reset so that non-blank text passes only if it parses as a double.
                validationPassed = false;
                string referenceValue = this.textEditReferenceLineValue.Text;
                // Blank or whitespace-only text is valid and means no reference line.
                if(string.IsNullOrEmpty(referenceValue) || string.IsNullOrWhiteSpace(referenceValue))
                {
                    validationPassed = true;
                }
                else
                {
                    double value;
                    // The single-argument TryParse uses the current culture, so whether "1,5" or
                    // "1.5" parses depends on that culture.
                    if(double.TryParse(referenceValue, out value))
                    {
                        validationPassed = true;
                    }
                }
            }
            return validationPassed;
        }
        #endregion

        #region Apply properties
        /// <summary>
        /// Writes the reference value into the given range before the base method applies the
        /// remaining settings. The return value is the base method's result.
        /// </summary>
        public override bool ApplyProperties( DisplayRange range )
        {

            string referenceValue = this.textEditReferenceLineValue.Text;
            if (string.IsNullOrEmpty(referenceValue) || string.IsNullOrWhiteSpace(referenceValue))
            {
                range.ReferenceValue = DimensionedQuantity.Empty;
            }
            else
            {
                double value;
                // Unparsable text leaves the existing reference value as is, and the base settings
                // are still applied.
                if( double.TryParse( referenceValue, out value ) )
                {
                    // The number is stored in whichever unit is selected when applying; typing 2.5
                    // stores 2.5 of that unit.
                    range.ReferenceValue = new DimensionedQuantity( value, GetSelectedUnit() );
                }
            }
            return base.ApplyProperties( range );
        }
        #endregion

        #region Events

        private void simpleButtonAutoTicks_Click( object sender, EventArgs e )
        {

        }


        // Reference line value
        private void textEditReferenceLineValue_EditValueChanged( object sender, EventArgs e )
        {
            // Changes are applied only when not initializing and every field validates, so a
            // partial entry such as "-" or "." leaves the gauge as it was until the text parses.
            if( !IsInitializing && ValidateValues() )
            {
                // CreateRange supplies a new range, which ApplyProperties fills from the form's
                // fields.
                ApplyProperties( CreateRange() );
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Disposes the designer-owned components and then lets the base form release its own.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Places the label and the text box inside the inherited custom-properties panel and
        /// adjusts the inherited editors' masks and tab order. Each BeginInit has a matching
        /// EndInit, and layout is suspended until the end. The reference box's regex mask allows a
        /// leading minus, digits, and an optional '.' or ',' separator.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.textEditReferenceLineValue = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).BeginInit();
            this.panelControlCustomGaugeProperties.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.textEditReferenceLineValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlCustomGaugeProperties
            // 
            this.panelControlCustomGaugeProperties.Controls.Add( this.labelControl10 );
            this.panelControlCustomGaugeProperties.Controls.Add( this.textEditReferenceLineValue );
            this.panelControlCustomGaugeProperties.Location = new System.Drawing.Point( 0, 349 );
            this.panelControlCustomGaugeProperties.Size = new System.Drawing.Size( 470, 95 );
            this.panelControlCustomGaugeProperties.TabIndex = 13;
            // 
            // spinEditTicks
            // 
            this.spinEditTicks.Properties.Mask.EditMask = "N00";
            // 
            // textEditMinValue
            // 
            this.textEditMinValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMinValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditMinValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMinValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditMinValue.TabIndex = 6;
            // 
            // textEditMaxValue
            // 
            this.textEditMaxValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditMaxValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditMaxValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditMaxValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditMaxValue.TabIndex = 7;
            // 
            // simpleButtonAutoTicks
            // 
            this.simpleButtonAutoTicks.TabIndex = 5;
            this.simpleButtonAutoTicks.Click += new System.EventHandler( this.simpleButtonAutoTicks_Click );
            // 
            // spinEditPrecision
            // 
            this.spinEditPrecision.Properties.Mask.EditMask = "N00";
            // 
            // checkEditPinMinMax
            // 
            this.checkEditPinMinMax.TabIndex = 8;
            this.checkEditPinMinMax.Visible = false;
            // 
            // spinEditHeight
            // 
            this.spinEditHeight.Properties.Mask.EditMask = "N00";
            this.spinEditHeight.TabIndex = 12;
            // 
            // spinEditWidth
            // 
            this.spinEditWidth.Properties.Mask.EditMask = "N00";
            this.spinEditWidth.TabIndex = 11;
            // 
            // spinEditY
            // 
            this.spinEditY.Properties.Mask.EditMask = "N00";
            this.spinEditY.TabIndex = 10;
            // 
            // spinEditX
            // 
            this.spinEditX.Properties.Mask.EditMask = "N00";
            this.spinEditX.TabIndex = 9;
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point( 195, 29 );
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size( 83, 13 );
            this.labelControl10.TabIndex = 9;
            this.labelControl10.Text = "Reference Value:";
            // 
            // textEditReferenceLineValue
            // 
            this.textEditReferenceLineValue.Location = new System.Drawing.Point( 284, 26 );
            this.textEditReferenceLineValue.Name = "textEditReferenceLineValue";
            this.textEditReferenceLineValue.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditReferenceLineValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditReferenceLineValue.Properties.Mask.EditMask = "-?\\d*\\.?,?\\d*";
            this.textEditReferenceLineValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditReferenceLineValue.Size = new System.Drawing.Size( 112, 20 );
            this.textEditReferenceLineValue.TabIndex = 1;
            this.textEditReferenceLineValue.EditValueChanged += new System.EventHandler( this.textEditReferenceLineValue_EditValueChanged );
            // 
            // FormGraphGaugeProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 470, 494 );
            this.Name = "FormGraphGaugeProperties";
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCustomGaugeProperties)).EndInit();
            this.panelControlCustomGaugeProperties.ResumeLayout( false );
            this.panelControlCustomGaugeProperties.PerformLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.textEditReferenceLineValue.Properties)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion
    }
}
