using System;
using System.ComponentModel;
using System.Globalization;

namespace DORLATIX.Design
{
    /// <summary>
    /// An expandable object whose own row in the editor stays blank; its values show beneath it.
    /// </summary>
    public class BlankExpandableObjectConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
