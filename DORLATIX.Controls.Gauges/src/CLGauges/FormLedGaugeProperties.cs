/*
 * Edits an LED gauge's colour thresholds: four rows, each pairing a colour combo box with a value
 * text box. The constructor fills the combos and copies up to four existing breakpoints into the
 * rows in order. Every change to a row reruns ValidateValues. If validation passes, a new empty
 * DisplayRange from CreateRange is filled by ApplyProperties and then handed to the base form. A
 * row counts only when it has both a colour and a number that parses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public partial class FormLedGaugeProperties : FormGaugeProperties
    {
        public FormLedGaugeProperties(CLLedGauge gauge)
            : base(gauge)
        {
            InitializeComponent();

            // The scale fields inherited from the base form (ticks, precision, min and max) and
            // the buttons that would change them stay disabled, so only the LED rows and the
            // remaining base fields can be edited.
            spinEditTicks.Enabled = false;
            spinEditPrecision.Enabled = false;
            textEditMinValue.Enabled = false;
            textEditMaxValue.Enabled = false;

            //Disable buttons which change the editing state.
            simpleButtonUseUnitPrecision.Enabled = false;
            simpleButtonUseChannelPrecision.Enabled = false;
            simpleButtonAutoTicks.Enabled = false;

            // Combos must be filled before LoadRange runs. Otherwise the Color values it assigns
            // would have no matching list item.
            PopulateColors(comboBoxEditRangeColor1);
            PopulateColors(comboBoxEditRangeColor2);
            PopulateColors(comboBoxEditRangeColor3);
            PopulateColors(comboBoxEditRangeColor4);

            // Breakpoints[i] goes into row i+1. A gauge with more than four breakpoints shows only
            // the first four, and any fewer leave the later rows blank.
            if (gauge.Range != null)
            {
                if (gauge.Range.Breakpoints.Count > 0)
                {
                    LoadRange(comboBoxEditRangeColor1, textEditRangeValue1, gauge.Range.Breakpoints[0]);
                }

                if (gauge.Range.Breakpoints.Count > 1)
                {
                    LoadRange(comboBoxEditRangeColor2, textEditRangeValue2, gauge.Range.Breakpoints[1]);
                }

                if (gauge.Range.Breakpoints.Count > 2)
                {
                    LoadRange(comboBoxEditRangeColor3, textEditRangeValue3, gauge.Range.Breakpoints[2]);
                }

                if (gauge.Range.Breakpoints.Count > 3)
                {
                    LoadRange(comboBoxEditRangeColor4, textEditRangeValue4, gauge.Range.Breakpoints[3]);
                }
            }
        }

        /// <summary>
        /// Item 0 is the string "DISABLED", which is never a Color. CreateBreakpoint therefore
        /// drops the row, and the display handler shows it as "[Disabled]". The colour items follow
        /// the enumeration order of CLLedGauge.LedImages.Values.
        /// </summary>
        void PopulateColors(ComboBoxEdit edit)
        {
            edit.Properties.Items.Add("DISABLED");
            edit.Properties.Items.AddRange(CLLedGauge.LedImages.Values.Select(v => v.Color).ToArray());
        }


        /// <summary>
        /// The value is shown in the selected unit through ToString, so the current culture decides
        /// the decimal separator.
        /// </summary>
        void LoadRange(ComboBoxEdit comboEdit, TextEdit textEdit, Breakpoint breakpoint)
        {
            comboEdit.EditValue = breakpoint.Color;
            textEdit.Text = breakpoint.Value.AsSelectedUnit.ToString();
        }

        /// <summary>
        /// Returns null when the combo holds no Color (null or "DISABLED") or the text is blank or
        /// does not parse. A null result is simply skipped by ApplyProperties.
        /// </summary>
        Breakpoint CreateBreakpoint(ComboBoxEdit comboEdit, TextEdit textEdit, Unit unit)
        {
            Breakpoint result = null;
            Color color;

            object comboValue = comboEdit.EditValue;

            if (comboValue is Color)
            {
                color = (Color)comboValue;
                double val;

                if (!string.IsNullOrEmpty(textEdit.Text) && !string.IsNullOrWhiteSpace(textEdit.Text) && double.TryParse(textEdit.Text, out val))
                {
                    result = new Breakpoint(new DimensionedQuantity(val, unit), color);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true without parsing when the text is blank or the row has no Color, because
        /// such rows are ignored later. The text mask still lets through partial input such as "-"
        /// or ".", and with a colour chosen that input fails here with the error message.
        /// </summary>
        bool ValidateRange(ComboBoxEdit comboEdit, TextEdit textEdit, out string errorMessage)
        {
            errorMessage = null;
            bool result = false;

            //A blank field is acceptable (unused breakpoints)
            if (string.IsNullOrEmpty(textEdit.Text) || string.IsNullOrWhiteSpace(textEdit.Text))
            {
                result = true;
            }
            else if (comboEdit.EditValue is string || comboEdit.EditValue == null)
            {
                result = true;
            }
            else
            {
                double test;
                if (double.TryParse(textEdit.Text, out test))
                {
                    result = true;
                }
                else
                {
                    errorMessage = "Invalid decimal value.";
                }
            }

            return result;
        }

        /// <summary>
        /// The base checks run first. If they fail, this method returns false without showing the
        /// LED message.
        /// </summary>
        protected override bool ValidateValues()
        {
            bool result = false;
            
            if (base.ValidateValues())
            {
                // Counts up with each row that passes, so it names the first failing row. For
                // example, rows 1 and 2 pass and row 3 holds "-" with Red chosen: rangeIndex is 3
                // and the box reads "Error validating LED range 3: Invalid decimal value."
                int rangeIndex = 1;

                string errMessage;
                if (ValidateRange(comboBoxEditRangeColor1, textEditRangeValue1, out errMessage))
                {
                    rangeIndex++;

                    if (ValidateRange(comboBoxEditRangeColor2, textEditRangeValue2, out errMessage))
                    {
                        rangeIndex++;

                        if (ValidateRange(comboBoxEditRangeColor3, textEditRangeValue3, out errMessage))
                        {
                            rangeIndex++;

                            if (ValidateRange(comboBoxEditRangeColor4, textEditRangeValue4, out errMessage))
                            {
                                result = true;
                            }
                        }
                    }
                }

                if (!result)
                {
                    XtraMessageBox.Show(this, string.Format("Error validating LED range {0}: {1}", rangeIndex, errMessage), "",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty range each time, so ApplyProperties rebuilds the breakpoints from the
        /// rows instead of adding to old ones.
        /// </summary>
        public override DisplayRange CreateRange()
        {
            return new DisplayRange();
        }

        /// <summary>
        /// Breakpoints are added in row order and skipped rows leave no gap. If row 2 is disabled,
        /// row 3 becomes Breakpoints[1] and appears in row 2 the next time the form opens.
        /// </summary>
        public override bool ApplyProperties(DisplayRange range)
        {
            bool result = false;

            // One unit read from the form applies to all four values, matching the unit LoadRange
            // displayed them in.
            Unit unit = GetSelectedUnit();

            Breakpoint breakpoint = CreateBreakpoint(comboBoxEditRangeColor1, textEditRangeValue1, unit);
            if (breakpoint != null) range.Breakpoints.Add(breakpoint);

            breakpoint = CreateBreakpoint(comboBoxEditRangeColor2, textEditRangeValue2, unit);
            if (breakpoint != null) range.Breakpoints.Add(breakpoint);

            breakpoint = CreateBreakpoint(comboBoxEditRangeColor3, textEditRangeValue3, unit);
            if (breakpoint != null) range.Breakpoints.Add(breakpoint);

            breakpoint = CreateBreakpoint(comboBoxEditRangeColor4, textEditRangeValue4, unit);
            if (breakpoint != null) range.Breakpoints.Add(breakpoint);

            result = true;

            if (result)
            {
                // The filled range is passed to the base only after all four rows have been read.
                // The base result becomes this method's result.
                result = base.ApplyProperties(range);
            }

            return result;
        }

        /// <summary>
        /// Shared by all four combos. A Color found in CLLedGauge.LedImages shows that LED's Name,
        /// and any other Color falls back to Color.Name.
        /// </summary>
        private void comboBoxEditRangeColorN_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            Color color;
            object temp = e.Value;

            if (temp is Color)
            {
                color = (Color)temp;
                LedImage led;
                if (CLLedGauge.LedImages.TryGetValue(color, out led))
                {
                    e.DisplayText = led.Name;
                }
                else
                {
                    e.DisplayText = color.Name;
                }
            }
            else
            {
                // Covers the "DISABLED" item and a null EditValue.
                e.DisplayText = "[Disabled]";
            }
        }

        /// <summary>
        /// The eight change handlers share this body: they skip while IsInitializing is set,
        /// otherwise they validate and rebuild the whole range after each single edit.
        /// </summary>
        private void comboBoxEditRangeColor1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void comboBoxEditRangeColor2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void comboBoxEditRangeColor3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void comboBoxEditRangeColor4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void textEditRangeValue1_EditValueChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void textEditRangeValue2_EditValueChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void textEditRangeValue3_EditValueChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }

        private void textEditRangeValue4_EditValueChanged(object sender, EventArgs e)
        {
            if (!IsInitializing && ValidateValues())
            {
                ApplyProperties(CreateRange());
            }
        }
    }
}
