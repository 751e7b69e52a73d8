using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Memory;

namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A provider that gives raw access to its devices' memory.
    /// </summary>
    public interface IMemoryProvider
    {
        MemoryGroup[] GetAvailableMemory(IDevice device);

        byte[] ReadMemory(IDevice device, uint address, uint count, ProgressDelegate progressDelegate);

        void WriteMemory(IDevice device, MemoryWrite[] writes, ProgressDelegate progressDelegate);

        void WriteMemoryImage(IDevice device, MemoryImage image, ProgressDelegate progressDelegate);
    }
}
