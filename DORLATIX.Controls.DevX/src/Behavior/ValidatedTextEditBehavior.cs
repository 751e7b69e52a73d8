using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace DORLATIX.Controls.DevX.Behavior
{
    /// <summary>
    /// Will attempt to cast the text from the text edit control.
    /// </summary>
    public class IntTextEditBehavior : ValidatedTextEditBehavior<int>
    {
        /// <summary>
        /// Inclusive bounds; a parsed value outside them is rejected.
        /// </summary>
        public int MinValue = Int32.MinValue;

        public int MaxValue = Int32.MaxValue;

        public IntTextEditBehavior(DevExpress.XtraEditors.TextEdit edit, object target, string propertyName)
            : base(edit, target, propertyName)
        {
            // The property is written only for text that parses and lies within the bounds; empty
            // text yields AllowNullValue and any other text yields false.
            this.DoValidate = (text) =>
            {
                var success = string.IsNullOrEmpty(text) && this.AllowNullValue;
                int result;
                if (text != null
                    && Int32.TryParse(text, out result)
                    && result <= this.MaxValue
                    && result >= this.MinValue)
                {
                    this.propertyInfo.SetValue(this.targetObj, result);
                    success = true;
                }
                return success;
            };
        }
    }

    public class DoubleTextEditBehavior : ValidatedTextEditBehavior<double>
    {
        public DoubleTextEditBehavior(DevExpress.XtraEditors.TextEdit edit, object target, string propertyName)
            : base(edit, target, propertyName)
        {
            // AllowNullValue decides only for null text; non-null text succeeds only if it parses.
            // Parsing uses the current culture's number format.
            this.DoValidate = (text) =>
            {
                var success = this.AllowNullValue;
                if (text != null)
                {
                    if (success = Double.TryParse(text, out double result))
                    {
                        this.propertyInfo.SetValue(this.targetObj, result);
                    }
                }
                return success;
            };
        }
    }

    public class StringTextEditBehavior : ValidatedTextEditBehavior<String>
    {
        public StringTextEditBehavior(DevExpress.XtraEditors.TextEdit edit, object target, string propertyName)
            : base(edit, target, propertyName)
        {
            // Any non-null text is accepted and written; null falls back to AllowNullValue.
            this.DoValidate = (text) =>
            {
                var success = this.AllowNullValue;
                if (text != null)
                {
                    success = true;
                    this.propertyInfo.SetValue(target, text);
                }
                return success;
            };
        }
    }

    /// <summary>
    /// Internal control for validating a text edit control's input and reflecting that state on the control's border color.
    /// </summary>
    public abstract class ValidatedTextEditBehavior : IDisposable
    {
        public abstract void Dispose();

        public abstract bool UpdateValidation();
    }
}
