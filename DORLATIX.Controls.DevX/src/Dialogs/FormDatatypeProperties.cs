/*
 * Edits a Datatype through the dialog's controls. Setting EditValue binds one validator behavior
 * per text box to the given object and selects its two widths in the combo boxes. The combo
 * handlers write the chosen width to the object straight away and allow typing a manual byte
 * length only for VARIABLE_BYTE_LENGTH. Closing runs every validator and asks before discarding
 * fields that fail.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Controls.DevX.Behavior;
using DORLATIX.Reflash.definition;

namespace DORLATIX.Controls.DevX.Dialogs {
    public partial class FormDatatypeProperties:Form {
        List<ValidatedTextEditBehavior> validators = new List<ValidatedTextEditBehavior>();
	    static Rectangle _LastBounds = Rectangle.Empty;

        public FormDatatypeProperties() {
            InitializeComponent();
            // Both combo boxes get the same list: every FieldWidth value in declaration order,
            // stored as the enum values themselves so SelectedItem can be cast back.
            FieldWidths = (FieldWidth[])Enum.GetValues(typeof(FieldWidth));
            comboBoxEditFieldWidth.Properties.Items.AddRange(FieldWidths.Cast<object>().ToArray());
            comboBoxEditSkipWidth.Properties.Items.AddRange(FieldWidths.Cast<object>().ToArray());
        }

        public Datatype EditValue {
            get { return _Datatype; }
            set {
                // Behaviors for the previous Datatype are disposed and removed before new ones are
                // bound, so the list only holds those for the current value.
                foreach (ValidatedTextEditBehavior v in validators) {
                    v.Dispose();
                }
                validators.Clear();
                _Datatype = value;

                validators.Add(new DoubleTextEditBehavior(textEditFactor,_Datatype,nameof(Datatype.Factor)));
                validators.Add(new DoubleTextEditBehavior(textEditOffset, _Datatype,nameof(Datatype.Addend)));
                validators.Add(new StringTextEditBehavior(textEditIdName, _Datatype,nameof(Datatype.IDName)));
                validators.Add(new DoubleTextEditBehavior(textEditMin, _Datatype,nameof(Datatype.MinValue)));
                validators.Add(new DoubleTextEditBehavior(textEditMax, _Datatype,nameof(Datatype.MaxValue)));
                // Precision must lie between -1 and 15, so 16 or -2 fails validation.
                validators.Add(new IntTextEditBehavior(textEditPrecision, _Datatype,nameof(Datatype.Precision)) { MinValue = -1, MaxValue = 15 });
                validators.Add(new StringTextEditBehavior(textEditUnit,_Datatype,nameof(Datatype.UnitName)));
                validators.Add(new IntTextEditBehavior(textEditManualByteLength,_Datatype,nameof(Datatype.ManualByteLength)) { MinValue = -1 });
                validators.Add(new IntTextEditBehavior(textEditManualSkipBytesLength,_Datatype,nameof(Datatype.ManualSkipByteLength)) { MinValue = -1 });
                // Assigning the enum value selects the matching item in the combo list.
                comboBoxEditFieldWidth.EditValue = _Datatype.Width;
                comboBoxEditSkipWidth.EditValue = _Datatype.SkipWidth;
            }
        }

        private Datatype _Datatype;
        FieldWidth[] FieldWidths;

	    bool CheckValidation() {
		    bool success = false;
		    // All stops at the first validator returning false, so later validators are not
		    // updated. Lengths are reset to -1 only after every field passes, and only when their
		    // width is not variable.
		    if (validators.All(v => v.UpdateValidation())) {
			    if (_Datatype.Width != FieldWidth.VARIABLE_BYTE_LENGTH) {
				    _Datatype.ManualByteLength = -1;
			    }
			    if (_Datatype.SkipWidth != FieldWidth.VARIABLE_BYTE_LENGTH) {
				    _Datatype.ManualSkipByteLength = -1;
			    }

			    success = true;
		    }

		    return success;
	    }

	    private void FormDatatypeProperties_FormClosing(object sender, FormClosingEventArgs e) {
		    // The position and size are saved in a static field, so they are shared by all
		    // instances of the dialog.
		    _LastBounds = new Rectangle(Location, Size);
		    // Choosing OK closes with DialogResult.OK despite invalid fields. Cancel keeps the
		    // form open.
		    if (!CheckValidation()) {
			    var res = XtraMessageBox.Show(this,
				    "Warning: Not all fields are valid, closing will cause unvalidated changes to be lost. Close anyway?", "",MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
			    if (res == DialogResult.OK) {
				    DialogResult = DialogResult.OK;
			    } else {
				    e.Cancel = true;
			    }
		    }
	    }

	    private void comboBoxEditFieldWidth_SelectedIndexChanged(object sender, EventArgs e) {
		    FieldWidth width = (FieldWidth) comboBoxEditFieldWidth.SelectedItem;
		    _Datatype.Width = width;
		    if (width == FieldWidth.VARIABLE_BYTE_LENGTH) {
			    textEditManualByteLength.ReadOnly = false;
		    } else {
			    // A fixed width resets the shown length to -1 and locks the box. CheckValidation
			    // also writes -1 to the Datatype.
			    textEditManualByteLength.Text = "-1";
			    textEditManualByteLength.ReadOnly = true;
		    }
	    }

	    private void comboBoxEditSkipWidth_SelectedIndexChanged(object sender, EventArgs e) {
		    FieldWidth width = (FieldWidth) comboBoxEditSkipWidth.SelectedItem;
		    _Datatype.SkipWidth = width;
		    if (width == FieldWidth.VARIABLE_BYTE_LENGTH) {
			    textEditManualSkipBytesLength.ReadOnly = false;
		    } else {
			    textEditManualSkipBytesLength.Text = "-1";
			    textEditManualSkipBytesLength.ReadOnly = true;
		    }
	    }
    }

}
