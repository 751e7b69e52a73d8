/*
 * Memory kinds, int-backed: Flash is 0, Fram is 1.
 */
namespace DORLATIX.Devices.PC5.Drivers
{
    public enum MemoryType
    {
        Flash,
        Fram
    }
}
