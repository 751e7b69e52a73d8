using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A provider whose devices keep a configuration data file.
    /// </summary>
    public interface IDataFileProvider
    {
        DataFile ReadDataFile(IDevice device);

        void WriteDataFile(IDevice device, DataFile dataFile, ProgressDelegate progressDelegate);
    }
}
