using System.Text;
using System.Windows.Forms;

namespace DORLATIX.Localization
{
    /// <summary>
    /// Text lookup for the user interface. No translation table ships with the suite, so every
    /// key falls back to its readable form ("ErrorSavingFile" becomes "Error Saving File") and
    /// text that already has spaces is returned as written.
    /// </summary>
    public static class Extensions
    {
        /// <param name="ignoreMissing">True where a missing translation is expected and not worth
        /// reporting; with no table there is nothing to report, so both forms give the same text.</param>
        public static string Localize(this string key, bool ignoreMissing = false)
        {
            if (string.IsNullOrEmpty(key) || key.Contains(" "))
                return key;

            // A word starts at an upper-case letter that follows a lower-case letter or digit, or
            // that ends a run of capitals before a lower-case letter ("MissingDLLFile").
            var sb = new StringBuilder(key.Length + 8);
            for (int i = 0; i < key.Length; i++)
            {
                char c = key[i];
                if (i > 0 && char.IsUpper(c) &&
                    (char.IsLower(key[i - 1]) || char.IsDigit(key[i - 1]) ||
                     (char.IsUpper(key[i - 1]) && i + 1 < key.Length && char.IsLower(key[i + 1]))))
                    sb.Append(' ');
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Localizes the Text of the control and of every control inside it, leaving text boxes
        /// and combo boxes, whose text is the user's, as they are.
        /// </summary>
        public static Control Autolocalize(this Control control, bool ignoreMissing = false)
        {
            if (!(control is TextBoxBase) && !(control is ComboBox))
                control.Text = control.Text.Localize(ignoreMissing);
            foreach (Control child in control.Controls)
                child.Autolocalize(ignoreMissing);
            return control;
        }

        /// <summary>
        /// Grows the control's client area so every undocked child fits, with the same margin at
        /// the right and bottom as the leftmost and topmost child has, e.g. after localized texts
        /// made controls larger.
        /// </summary>
        public static Control Autosize(this Control control)
        {
            int right = 0, bottom = 0, left = int.MaxValue, top = int.MaxValue;
            foreach (Control child in control.Controls)
            {
                if (child.Dock != DockStyle.None)
                    continue;
                right = System.Math.Max(right, child.Right);
                bottom = System.Math.Max(bottom, child.Bottom);
                left = System.Math.Min(left, child.Left);
                top = System.Math.Min(top, child.Top);
            }
            if (right > 0)
            {
                var size = control.ClientSize;
                control.ClientSize = new System.Drawing.Size(
                    System.Math.Max(size.Width, right + System.Math.Max(left, 0)),
                    System.Math.Max(size.Height, bottom + System.Math.Max(top, 0)));
            }
            return control;
        }
    }
}
