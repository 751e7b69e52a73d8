/*
 * Edits a linear gauge's color breakpoints. There is one start color and up to three optional
 * breakpoints, and each optional one has an enable check, a color and a threshold value. The
 * constructor loads the gauge's existing breakpoints into these editors by index. After that, each
 * editor change runs ValidateValues and, if it passes, calls ApplyProperties on a fresh empty
 * range from CreateRange. Thresholds are parsed as doubles and tagged with the unit returned by
 * GetSelectedUnit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DORLATIX.Devices;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Utils;
using DORLATIX.Localization;
using DORLATIX.Settings;
using DevExpress.XtraEditors;
namespace DORLATIX.Controls.Gauges.CLGauges
{
    public partial class FormLinearRangeGaugeProperties : FormGaugeProperties
	{
		private FormLinearRangeGaugeProperties(_CLLinearRangedGauge gauge)
			: base(gauge)
		{
			InitializeComponent();
			// Breakpoint 0 feeds only the start color, and indices 1 to 3 feed rows 2 to 4. Any
			// breakpoint past index 3 is not shown. A row is checked exactly when its breakpoint
			// exists, so a two-breakpoint range leaves rows 3 and 4 unchecked and their fields at
			// designer defaults.
			DisplayRange range = gauge.Range;			
			if (range.Breakpoints.Count > 0)
			{
				colorPickEdit1.Color = range.Breakpoints[0].Color;
			}
			if (range.Breakpoints.Count > 1)
			{
				colorPickEdit2.Color = range.Breakpoints[1].Color;
				textEditRangeValue2.Text = range.Breakpoints[1].Value.AsSelectedUnit.ToString();
				checkEditEnable2.Checked = true;
			}
			else
			{
				checkEditEnable2.Checked = false;
			}
			if (range.Breakpoints.Count > 2)
			{
				colorPickEdit3.Color = range.Breakpoints[2].Color;
				textEditRangeValue3.Text = range.Breakpoints[2].Value.AsSelectedUnit.ToString();
				checkEditEnable3.Checked = true;
			}
			else
			{
				checkEditEnable3.Checked = false;
			}
			if (range.Breakpoints.Count > 3)
			{
				colorPickEdit4.Color = range.Breakpoints[3].Color;
				textEditRangeValue4.Text = range.Breakpoints[3].Value.AsSelectedUnit.ToString();
				checkEditEnable4.Checked = true;
			}
			else
			{
				checkEditEnable4.Checked = false;
			}
			this.simpleButtonAutoTicks.Enabled = true;
		}

		public FormLinearRangeGaugeProperties(CLDigitalGauge gauge) 
			: this((_CLLinearRangedGauge)gauge)
		{
			// Digital gauges get the same breakpoint editing, but their tick count, min/max and
			// auto-tick button are disabled.
			this.spinEditTicks.Enabled = false;
			this.textEditMinValue.Enabled = false;
			this.textEditMaxValue.Enabled = false;
			this.simpleButtonAutoTicks.Enabled = false;
		}

        public FormLinearRangeGaugeProperties(CLLinearGauge gauge)
			: this((_CLLinearRangedGauge)gauge)
        {
        }
      
		/// <summary>
		/// Returns true for an unchecked row and for a checked row with blank text, which
		/// ApplyProperties later skips. It fails only when checked text does not parse as a double,
		/// such as a lone "-" that the edit mask accepts. Parsing follows the current culture.
		/// </summary>
		private bool ValidateBreakpoint(DevExpress.XtraEditors.CheckEdit checkEdit, DevExpress.XtraEditors.TextEdit textEdit, out string errorMessage)
		{
			bool validBreakpoint = false;
			errorMessage = null;
			if (checkEdit.Checked)
			{
				if (!String.IsNullOrEmpty(textEdit.Text) && !String.IsNullOrWhiteSpace(textEdit.Text))
				{
					double value;
					if (Double.TryParse(textEdit.Text, out value))
					{
						validBreakpoint = true;
					}
					else
					{
						errorMessage = "Invalid decimal.";
					}
				}
				else
				{
					validBreakpoint = true;
				}
			}
			else
			{
				validBreakpoint = true;
			}
			return validBreakpoint;
		}

		/// <summary>
		/// Stops at the first failing row and reports it in one message box. rangeId counts the
		/// optional rows from 1, so a bad value in textEditRangeValue3 reports "range 2". If the
		/// base validation fails, no message is shown here.
		/// </summary>
		protected override bool ValidateValues()
		{
			bool validValues = false;
			if (base.ValidateValues())
			{
				string errorMessage = null;
				int rangeId = 1;
				if (ValidateBreakpoint(checkEditEnable2, textEditRangeValue2, out errorMessage))
				{
					rangeId++;
					if (ValidateBreakpoint(checkEditEnable3, textEditRangeValue3, out errorMessage))
					{
						rangeId++;
						if (ValidateBreakpoint(checkEditEnable4, textEditRangeValue4, out errorMessage))
						{
							validValues = true;
						}
					}
				}
				if (!validValues)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, String.Format("Error validating range {0}: {1}", rangeId, errorMessage), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return validValues;
		}

       
		/// <summary>
		/// The new range starts empty, and ApplyProperties fills its breakpoints.
		/// </summary>
		public override DisplayRange CreateRange()
		{
			return new DisplayRange(null);
		}


		/// <summary>
		/// Returns null for blank or unparseable text, so callers add nothing for that row.
		/// </summary>
		private Breakpoint ParseBreakpoint(Color color, string valueText, Unit unit)
		{
			Breakpoint breakpoint = null;
			double value;
			if (!String.IsNullOrEmpty(valueText) && !String.IsNullOrWhiteSpace(valueText) && 
				Double.TryParse(valueText, out value))
			{
				breakpoint = new Breakpoint(new DimensionedQuantity(value, unit), color);
			}
			return breakpoint;
		}

		/// <summary>
		/// The start breakpoint is always added first at value 0 in the selected unit. Checked rows
		/// follow in row order, not sorted by value. For example, if all rows are checked with
		/// texts "50", "" and "80", the range gets 0, 50 and 80, and row 3 is dropped. Breakpoints
		/// are added to the given range before the base call.
		/// </summary>
		public override bool ApplyProperties(DisplayRange range)
		{
			Unit unit = this.GetSelectedUnit();
			Breakpoint startBreakpoint = new Breakpoint(new DimensionedQuantity(0, unit), colorPickEdit1.Color);
			range.Breakpoints.Add(startBreakpoint);
			if (checkEditEnable2.Checked)
			{
				Breakpoint breakpoint = ParseBreakpoint(colorPickEdit2.Color, textEditRangeValue2.Text, unit);
				if (breakpoint != null)
				{
					range.Breakpoints.Add(breakpoint);
				}
			}
			if (checkEditEnable3.Checked)
			{
				Breakpoint breakpoint = ParseBreakpoint(colorPickEdit3.Color, textEditRangeValue3.Text, unit);
				if (breakpoint != null)
				{
					range.Breakpoints.Add(breakpoint);
				}
			}
			if (checkEditEnable4.Checked)
			{
				Breakpoint breakpoint = ParseBreakpoint(colorPickEdit4.Color, textEditRangeValue4.Text, unit);
				if (breakpoint != null)
				{
					range.Breakpoints.Add(breakpoint);
				}
			}
			return base.ApplyProperties(range);
		}
        /// <summary>
        /// Every change handler below follows the same pattern. While IsInitializing is true,
        /// nothing happens. Otherwise the whole form is revalidated and, on success, applied to a
        /// new range, so one invalid row blocks updates from every other editor.
        /// </summary>
        private void simpleButtonAutoTicks_Click(object sender, EventArgs e)
        {
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
        }

		private void colorPickEdit1_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void checkEditEnable2_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void checkEditEnable3_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void checkEditEnable4_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void colorPickEdit2_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void colorPickEdit3_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void colorPickEdit4_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}
		}

		private void textEditRangeValue2_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}		
		}

		private void textEditRangeValue3_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}		
		}

		private void textEditRangeValue4_EditValueChanged(object sender, EventArgs e)
		{
			if (!this.IsInitializing)
			{
				if (ValidateValues())
				{
					ApplyProperties(CreateRange());
				}
			}		
		}

		private void panelControlCustomGaugeProperties_Paint(object sender, PaintEventArgs e)
		{

		}

    }
}
