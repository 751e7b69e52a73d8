/*
 * Converts between bool and a pair of words for property editors; writing gives the true or false
 * word, reading matches either word after trimming, ignoring case, and passes any other text to
 * BooleanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a bool as "Yes"/"No" and reads those words (or True/False) back. The On/Off and
    /// Enabled/Disabled converters are this with other words.
    /// </summary>
    public class BoolYesNoTypeConverter : BooleanConverter
    {
        private readonly string trueText;
        private readonly string falseText;

        public BoolYesNoTypeConverter()
            : this("Yes", "No")
        {
        }

        /// <summary>
        /// Protected, so only derived converters pick other words.
        /// </summary>
        protected BoolYesNoTypeConverter(string trueText, string falseText)
        {
            this.trueText = trueText;
            this.falseText = falseText;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // " yes " and "YES" both read as true; text matching neither word, such as "True",
                // falls through to the base converter.
                if (string.Equals(text.Trim(), trueText, StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(text.Trim(), falseText, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only bool values get the words; anything else goes to the base conversion.
            if (destinationType == typeof(string) && value is bool flag)
                return flag ? trueText : falseText;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
