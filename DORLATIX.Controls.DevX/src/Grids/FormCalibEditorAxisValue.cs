/*
 * Dialog that edits one or more values of a calibration map axis, either setting every value to
 * one number or filling them with an evenly spaced ramp between a start and an end value. The
 * caller sets MapData, SelectedAxis, Values and Precision before showing the form. The Shown
 * handler then fills the editors from Values and reads the chosen axis's limits from MapData. A
 * timer repeatedly checks the typed numbers against those limits, colours the lamp panel and
 * enables OK only while they pass. OK writes results into the caller's Values array in place,
 * while Restore only sets RestoreStock and closes with OK.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Linq;
using DORLATIX.Reflash.definition;

namespace DORLATIX.Controls.DevX.Grids
{
    public partial class FormCalibEditorAxisValue : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Must be set before the form is shown when SelectedAxis is X or Y, because the Shown
        /// handler dereferences it for the axis name and limits.
        /// </summary>
        public TableDefinitionAdapter MapData { get; set; }
        public eAxisType SelectedAxis { get; set; }
        /// <summary>
        /// Serves as both input and output: btnOk_Click overwrites the elements but never replaces
        /// the array or changes its length, so the caller sees the results through its own
        /// reference.
        /// </summary>
        public float[] Values { set { mValues = value; } get { return mValues; } }
        private float[] mValues = new float[1];
        private int mPrecision;
        /// <summary>
        /// Setting this also rebuilds mFormat, so it must be assigned before Shown; for example, 2
        /// gives the format "0.00".
        /// </summary>
        public int Precision { set { mPrecision = value; mFormat = SetFormatString(mPrecision); } get { return mPrecision; } }
        private string mFormat = string.Empty;
        private float mAverage;
        /// <summary>
        /// Both limits stay 0 until Shown fills them, and the timer is only started after that.
        /// </summary>
        private float mMaxValue;
        private float mMinValue;
        /// <summary>
        /// Stops a tick from running its checks while an earlier tick is still in progress.
        /// </summary>
        private bool mAlreadyInPeriodicTimer;
        private bool mCanApplyChanges;
        /// <summary>
        /// Only the Restore Stock button sets this, so the caller must check it to tell a restore
        /// apart from an ordinary OK.
        /// </summary>
        public bool RestoreStock { get; private set; }

        public FormCalibEditorAxisValue()
        {
            InitializeComponent();
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // Starts disabled to match the unchecked range box, leaving single-value entry as the
            // default.
            panRangeOfValues.Enabled = false;
        }

        private void FormCalibEditorAxisValue_Shown(object sender, EventArgs e)
        {
            // Apply the requested edit mask to the controls
            txtNewValue.Properties.Mask.EditMask = SetPrecisionMask(mPrecision);
            txtValueStartOfRange.Properties.Mask.EditMask = SetPrecisionMask(mPrecision);
            txtValueEndOfRange.Properties.Mask.EditMask = SetPrecisionMask(mPrecision);
            // Set the controls to the appropriate values depending on what was provided
            if (Values.Length > 1)
            {
                // With several values, the average is shown as the single value and the first and
                // last values become the range ends; for example, {10, 20, 40} at precision 2
                // gives "23.33", "10.00" and "40.00".
                mAverage = Values.Average();
                txtNewValue.EditValue = mAverage.ToString(mFormat);
                txtValueStartOfRange.EditValue = Values[0].ToString(mFormat);
                txtValueEndOfRange.EditValue = Values[Values.Length - 1].ToString(mFormat);
                panRangeValueControls.Visible = true;
                Height = 280;
            }
            else if(Values.Length == 1)
            {
                // A lone value is assigned as a float rather than a formatted string. The range
                // panel is hidden and the form is shortened to match.
                txtNewValue.EditValue = Values[0];
                panRangeValueControls.Visible = false;
                Height = 170;
            }
            else
            {
                // With no values at all, OK starts disabled.
                btnOk.Enabled = false;
            }

            SelectAllText(txtNewValue);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;

            // Set the max/min values
            int tDecimalPlacesMax = 0;
            // A Precision of -1 is replaced by 15, the largest digit count Math.Round accepts, so
            // the limits are rounded as little as possible.
            switch (SelectedAxis)
            {
                case eAxisType.X:
                    Name += MapData.X_Axis.Name;
                    tDecimalPlacesMax = MapData.X_Axis.Datatype.Precision;
                    if(tDecimalPlacesMax == -1)
                    {
                        tDecimalPlacesMax = 15;
                    }
                    mMaxValue = Convert.ToSingle(Math.Round(MapData.X_Axis.Datatype.MaxValueConverted, tDecimalPlacesMax));
                    mMinValue = Convert.ToSingle(Math.Round(MapData.X_Axis.Datatype.MinValueConverted, tDecimalPlacesMax));
                    break;
                case eAxisType.Y:
                    Name += MapData.Y_Axis.Name;
                    tDecimalPlacesMax = MapData.Y_Axis.Datatype.Precision;
                    if (tDecimalPlacesMax == -1)
                    {
                        tDecimalPlacesMax = 15;
                    }
                    mMaxValue = Convert.ToSingle(Math.Round(MapData.Y_Axis.Datatype.MaxValueConverted, tDecimalPlacesMax));
                    mMinValue = Convert.ToSingle(Math.Round(MapData.Y_Axis.Datatype.MinValueConverted, tDecimalPlacesMax));
                    break;
            }

            // The timer starts only after the limits are known, so validation never compares
            // against the initial zeros.
            tmrPeriodic.Enabled = true;
            // The limits are displayed as whole numbers right-aligned in 10 characters; only the
            // display drops the fraction, and validation uses the unrounded floats.
            lblMinValue.Text = String.Format("{0,10:#####0}", mMinValue);
            lblMaxValue.Text = String.Format("{0,10:#####0}", mMaxValue);

        }
        private string SetPrecisionMask(int _precision)
        {
            // For example, precision 3 gives "#####0.000": at least one integer digit, up to six
            // in total, and exactly three decimals.
            string tRetVal = "#####0.";
            for(int i = 0; i < _precision; i++)
            {
                tRetVal += "0";
            }
            return tRetVal;
        }
        private string SetFormatString(int _precision)
        {
            string tRetVal = "0.";
            for (int i = 0; i < _precision; i++)
            {
                tRetVal += "0";
            }
            return tRetVal;
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                float tCellValue;
                // Range mode is only reachable when the range panel is visible, which requires
                // more than one value, so the step divisor below is at least 1.
                if (chkUseRange.Checked)
                {
                    float[] tTextValues = new float[2];

                    // Parse out the start/end values.
                    if (float.TryParse(txtValueStartOfRange.EditValue.ToString(), out tCellValue))
                    {
                        tTextValues[0] = tCellValue;
                    }
                    if (float.TryParse(txtValueEndOfRange.EditValue.ToString(), out tCellValue))
                    {
                        tTextValues[1] = tCellValue;
                    }

                    // Determine if Descending/Ascending + calculate step size and starting value
                    int tDescending = tTextValues[0] > tTextValues[1] ? -1 : 1;
                    float tStep = ((tTextValues.Max() - tTextValues.Min()) / (Values.Length - 1));
                    float tStartingValue = tTextValues[0];

                    // Load the new values into the map.
                    for (int i = 0; i < Values.Length; i++)
                    {
                        // Start with the starting value and infuse the step value * index to calculate new value. (Also add/subtract for descending axis)
                        Values[i] = tStartingValue + (i * tStep * tDescending);
                    }
                }
                else //Changing single value for all cells.
                {
                    // If parsing fails, Values is left unchanged, but the dialog still returns OK.
                    if (float.TryParse(txtNewValue.EditValue.ToString(), out tCellValue))
                    {
                        // Load the new value into all the selected cells
                        for (int i = 0; i < Values.Length; i++)
                        {
                            Values[i] = tCellValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept. DialogResult is not set in this case, so the form
                // stays open.
                throw new InvalidOperationException(ex.Message);
            }
            // Setting DialogResult closes the modal form.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void chkUseRange_CheckedChanged(object sender, EventArgs e)
        {
            // Enables exactly one input group at a time, which matches the mode that both the
            // timer check and btnOk_Click read from chkUseRange.
            if (chkUseRange.Checked)
            {
                panRangeOfValues.Enabled = true;
                panSingleValue.Enabled = false;
            }
            else
            {
                panSingleValue.Enabled = true;
                panRangeOfValues.Enabled = false;
            }
        }
        private void txtCellValue_SelectAll(object sender, EventArgs e)
        {
            if (sender is TextEdit)
            {
                // Selects the whole text of whichever TextEdit raised the event.
                SelectAllText(sender as TextEdit);
            }
        }
        private void SelectAllText(TextEdit textEdit)
        {
            textEdit.SelectionStart = 0;
            textEdit.SelectionLength = textEdit.Text.Length;
        }
        private void txtValue_FormatEditValue(object sender, ConvertEditValueEventArgs e)
        {
            // Reapplies the precision mask to the editor that is being formatted.
            if(sender is TextEdit)
            {
                (sender as TextEdit).Properties.Mask.EditMask = SetPrecisionMask(mPrecision);
            }
        }
        private void tmrPeriodic_Tick(object sender, EventArgs e)
        {
            if (mAlreadyInPeriodicTimer)
            {
                return;
            }
            mAlreadyInPeriodicTimer = true;
            mCanApplyChanges = false;
            bool tOutOfRange = false;
            try
            {
                // In single mode, text that fails to parse is not flagged; only a parsed number
                // outside the limits turns the lamp red.
                if (!chkUseRange.Checked)
                {
                    float tTextValue;
                    if (float.TryParse(txtNewValue.EditValue.ToString(), out tTextValue))
                    {
                        if(tTextValue > mMaxValue || tTextValue < mMinValue)
                        {
                            tOutOfRange = true;
                        }
                    }
                }
                else
                {
                    float tTextValue;
                    // In range mode, both ends must parse and fall within the limits.
                    if (float.TryParse(txtValueStartOfRange.EditValue.ToString(), out tTextValue))
                    {
                        if (tTextValue > mMaxValue || tTextValue < mMinValue)
                        {
                            tOutOfRange = true;
                        }
                    }
                    else
                    {
                        tOutOfRange = true;
                    }
                    if (float.TryParse(txtValueEndOfRange.EditValue.ToString(), out tTextValue))
                    {
                        if (tTextValue > mMaxValue || tTextValue < mMinValue)
                        {
                            tOutOfRange = true;
                        }
                    }
                    else
                    {
                        tOutOfRange = true;
                    }
                }
                if (tOutOfRange)
                {
                    panValuesValidationLamp.BackColor = System.Drawing.Color.Red;
                }
                else
                {
                    panValuesValidationLamp.BackColor = System.Drawing.Color.LimeGreen;
                    mCanApplyChanges = true;
                }
            }
            catch (Exception)
            {
                // Any exception turns the lamp red, and mCanApplyChanges stays false from the
                // start of the tick.
                panValuesValidationLamp.BackColor = System.Drawing.Color.Red;
            }
            finally
            {
                mAlreadyInPeriodicTimer = false;
                // OK tracks every check, so it is enabled exactly while the last check passed.
                if(mCanApplyChanges)
                {
                    btnOk.Enabled = true;
                }
                else
                {
                    btnOk.Enabled = false;
                }
            }
        }

        private void btnRestoreStockValues_Click(object sender, EventArgs e)
        {
            // On Yes, the form closes with OK and RestoreStock set, without touching Values.
            if (XtraMessageBox.Show(this, "Are you sure you wish to restore the selected cells to stock?\r\nThis operation cannot be undone.", "Restore Stock", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                RestoreStock = true;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
