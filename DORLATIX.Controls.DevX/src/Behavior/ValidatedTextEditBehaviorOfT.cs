/*
 * Binds a DevExpress TextEdit to one named property of a target object through reflection. It
 * copies the property's current value into the editor as text and revalidates on every
 * EditValueChanged. Invalid text gets dark red or crimson borders, and valid text gets gray or
 * cadet blue. The constructor assigns Edit before BindTo because BindTo writes Edit.Text. Dispose
 * detaches the handler.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Reflection;

namespace DORLATIX.Controls.DevX.Behavior
{
    public class ValidatedTextEditBehavior<T> : ValidatedTextEditBehavior
    {
        protected PropertyInfo propertyInfo;
        protected object targetObj;

        public Func<string, bool> DoValidate { get; set; }
        public TextEdit Edit { get; private set; }

        private void BindTo(object o, string propName)
        {
            targetObj = o;
            // GetProperty returns null when no public property has this name, so the following
            // GetValue call would then throw; a null value leaves the editor text null.
            propertyInfo = o.GetType().GetProperty(propName);
            var val = propertyInfo.GetValue(o);

            Edit.Text = val != null ? val.ToString() : null;
        }

        public bool AllowNullValue { get; set; }

        public ValidatedTextEditBehavior(TextEdit edit, object target, string propertyName)
        {
            Edit = edit;
            Edit.EditValueChanged += Edit_EditValueChanged;
            BindTo(target, propertyName);

            // The default validator accepts any text until a caller assigns a real check.
            DoValidate = (text) =>
            {
                return true;
            };

            Edit.Properties.AppearanceFocused.BorderColor = Color.CadetBlue;
            Edit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;

            // Runs once so the border colors match the initial bound text before any edit happens.
            UpdateValidation();
        }

        public override bool UpdateValidation()
        {
            bool valid = true;

            // DoValidate is publicly settable and may be null, in which case the text counts as
            // valid.
            if (DoValidate != null)
            {
                valid = DoValidate(Edit.Text);
            }

            if (!valid)
            {
                Edit.Properties.Appearance.BorderColor = Color.DarkRed;
                Edit.Properties.AppearanceFocused.BorderColor = Color.Crimson;
            }
            else
            {
                Edit.Properties.Appearance.BorderColor = Color.DarkGray;
                Edit.Properties.AppearanceFocused.BorderColor = Color.CadetBlue;
            }

            return valid;
        }

        private void Edit_EditValueChanged(object sender, EventArgs e)
        {
            UpdateValidation();
        }

        public override void Dispose()
        {
            // Unsubscribing stops the editor from calling back into this behavior after disposal.
            Edit.EditValueChanged -= Edit_EditValueChanged;
        }
    }
}
