/*
 * Formats a 32-bit integer as 0x followed by eight upper-case hex digits and parses hex text back,
 * with or without the 0x prefix. The signed flag only decides whether reading yields an Int32 or a
 * UInt32; writing treats both types alike.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a UInt32 as 0x-prefixed hex (0x00007000) and reads hex, with or without 0x, back.
    /// </summary>
    public class UInt32HexTypeConverter : TypeConverter
    {
        /// <summary>
        /// False for the parameterless constructor, so parsing yields UInt32 unless a derived class
        /// passes true.
        /// </summary>
        private readonly bool signed;

        public UInt32HexTypeConverter()
        {
        }

        /// <summary>For the Int32 form.</summary>
        protected UInt32HexTypeConverter(bool signed)
        {
            this.signed = signed;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return signed ? (object)Convert.ToInt32(text.Trim(), 16) : Convert.ToUInt32(text.Trim(), 16);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && (value is uint || value is int))
                return string.Format(CultureInfo.InvariantCulture, "0x{0:X8}", value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
