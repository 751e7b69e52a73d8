/*
 * Carries a single count of controlled cylinders, shown for display under the Vehicle path and
 * assigned only by the constructor.
 */
using DORLATIX.Devices.PC5.Configs.UserConfigs;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Devices.PC5.Solutions;

namespace DORLATIX.Devices.PC5.C3.Configs
{
    /// <summary>
    /// Read-only vehicle summary. The cylinder count is fixed at construction.
    /// </summary>
    [DisplayName("Vehicle Info")]
    [ConfigurationDisplayPath(@"Vehicle")]
    public class VehicleInfo : Configuration
    {
        public VehicleInfo(int numCylindrsControlled)
        {
            // The count is stored exactly as passed, so zero or a negative value is kept
            // unchanged.
            numberOfCylindersControlled = numCylindrsControlled;
        }

        /// <summary>
        /// ReadOnly(true) together with the private setter lets the property be shown but not
        /// edited.
        /// </summary>
        [Category("Vehicle Info"), DisplayName("Number of Cylinders in Control"), Description("How many cylinders does the PC5 Network control") , ReadOnly(true)]
        public int numberOfCylindersControlled { get; private set; }
    }
}
