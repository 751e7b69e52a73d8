/*
 * Turns a CommandResult into display text by reading the DescriptionAttribute on the matching enum
 * field, falling back to the enum name.
 */
using System.ComponentModel;
using System.Reflection;

namespace DORLATIX.Devices.PV12
{
    public static class CommandResultExtensions
    {
        public static string GetDescription(this CommandResult source)
        {
            string description = source.ToString();
            // For a value with no single named field, such as an undefined number, GetField
            // returns null and the ToString text is returned.
            FieldInfo fieldInfo =  source.GetType().GetField(source.ToString());
            if (fieldInfo != null)
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(
                    typeof(DescriptionAttribute),
                    false);

                if (attributes != null && attributes.Length > 0)
                    description = attributes[0].Description;
            }

            return description;
        }
    }
}
