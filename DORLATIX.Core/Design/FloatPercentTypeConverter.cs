using System;
using System.ComponentModel;
using System.Globalization;

namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a float with a percent sign ("12.5 %") and reads the number back, sign or not. The
    /// other unit converters (degrees, other number types) are this with another type and unit.
    /// </summary>
    public class FloatPercentTypeConverter : TypeConverter
    {
        private readonly Type valueType;
        private readonly string unit;

        public FloatPercentTypeConverter()
            : this(typeof(float), "%")
        {
        }

        protected FloatPercentTypeConverter(Type valueType, string unit)
        {
            this.valueType = valueType;
            this.unit = unit;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return Convert.ChangeType(text.Replace(unit, string.Empty).Trim(), valueType, culture ?? CultureInfo.CurrentCulture);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == valueType)
                return string.Format(culture ?? CultureInfo.CurrentCulture, "{0} {1}", value, unit);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
