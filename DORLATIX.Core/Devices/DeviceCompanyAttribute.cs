using System;

namespace DORLATIX.Devices
{
    /// <summary>
    /// The company that makes a device class's product.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DeviceCompanyAttribute : Attribute
    {
        public DeviceCompanyAttribute(string company)
        {
            Company = company;
        }

        public string Company { get; }
    }
}
