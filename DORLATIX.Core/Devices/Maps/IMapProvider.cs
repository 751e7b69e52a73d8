using DORLATIX.Maps;

namespace DORLATIX.Devices.Maps
{
    /// <summary>
    /// A provider whose devices hold tuning maps.
    /// </summary>
    public interface IMapProvider
    {
        Map ReadMap(IDevice device);

        void WriteMap(IDevice device, MapCollection maps);
    }
}
