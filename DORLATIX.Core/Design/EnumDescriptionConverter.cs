/*
 * Converts enum values to and from display text for property editors, using each field's
 * Description attribute or, without one, its name. Both directions go through Describe, so the
 * text written out is the text read back; text or values it cannot map fall to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace DORLATIX.Design
{
    /// <summary>
    /// Shows each enum value by its Description attribute (its name when it has none) and reads
    /// either back.
    /// </summary>
    public class EnumDescriptionConverter : EnumConverter
    {
        public EnumDescriptionConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // Comparison is exact and case-sensitive, and the first field whose text matches
                // wins if two fields share a description.
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    // A described field no longer matches its bare name here; such text falls to
                    // the base converter, which parses enum names.
                    if (text == Describe(field))
                        return field.GetValue(null);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The value's type must be exactly the enum, not merely convertible to it.
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                // Enum.GetName returns null for a value with no named field, such as a combination
                // of flags; the empty name then finds no field and the base converter formats it.
                FieldInfo field = EnumType.GetField(Enum.GetName(EnumType, value) ?? string.Empty);
                if (field != null)
                    return Describe(field);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static string Describe(FieldInfo field)
        {
            return field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name;
        }
    }
}
