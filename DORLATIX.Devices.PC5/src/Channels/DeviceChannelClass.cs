/*
 * Device channel classes, numbered implicitly from DefaultVehicle at 0 to Adjustment at 14, so
 * inserting a member renumbers every member after it.
 */
namespace DORLATIX.Devices.PC5.Channels
{
    public enum DeviceChannelClass
    {
        DefaultVehicle,
        RPM,
        PulseWidthIn,
        PulseWidthOut,
        PeriodIn,
        PeriodOut,
        NumberOfEventsIn,
        NumberOfEventsOut,
        FilteredInputCount,
        PercentAccel,
        DutyCycleIn,
        DutyCycleOut,
        DegreeIn,
        DegreeOut,
        Adjustment
    }
}
