using System;
using System.ComponentModel;
using System.Globalization;

namespace DORLATIX.Devices.Configs.Design
{
    /// <summary>
    /// Shows a flag group in the editor as its packed value in hex, expandable to its flags.
    /// </summary>
    public class ConfigurationFlagGroupU32TypeConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Configuration flags)
                return string.Format(culture, "0x{0:X}", flags.GetValue("Value"));
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
