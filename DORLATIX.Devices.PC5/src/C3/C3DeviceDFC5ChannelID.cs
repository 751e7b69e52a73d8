/*
 * Gives C3 DFC5 channels uint codes, which match PC5NetChannelID from None through
 * Cylinder4PrimaryInjectorFuelAdjust.
 */
namespace DORLATIX.Devices.PC5.C3
{
    public enum C3DeviceDFC5ChannelID : uint
    {
        None = 0,
        EngineRPM = 1,
        ThrottlePosition = 2,
        MapPosition = 8,
        Cylinder1PrimaryInjectorDuty = 11,
        Cylinder1PrimaryInjectorPulsewidth = 12,
        Cylinder1PrimaryInjectorFuelAdjust = 13,
        Cylinder2PrimaryInjectorDuty = 18,
        Cylinder2PrimaryInjectorPulsewidth = 19,
        Cylinder2PrimaryInjectorFuelAdjust = 20,
        Cylinder3PrimaryInjectorDuty = 25,
        Cylinder3PrimaryInjectorPulsewidth = 26,
        Cylinder3PrimaryInjectorFuelAdjust = 27,
        Cylinder4PrimaryInjectorDuty = 32,
        Cylinder4PrimaryInjectorPulsewidth = 33,
        Cylinder4PrimaryInjectorFuelAdjust = 34,
        /// <summary>
        /// Codes 39 and 40 mean TargetAfr1 and TargetAfr2 in PC5NetChannelID, so a cast between the
        /// two enums mislabels these.
        /// </summary>
        FuelTrim1 = 39,
        FuelTrim2 = 40,
        FuelTrim3 = 41,
        TargetAfr1 = 42,
        TargetAfr2 = 43
    }
}
