/*
 * Gear calibration modes with fixed codes, where Disabled is zero and so the default.
 */
namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    public enum GearCalibrationMode
    {
        Disabled = 0,
        Ratio = 1,
        Voltage = 2
    }
}
