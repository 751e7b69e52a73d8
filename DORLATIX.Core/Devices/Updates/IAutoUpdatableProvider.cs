using System;
using System.Collections.Generic;

namespace DORLATIX.Devices.Updates
{
    /// <summary>
    /// A device provider whose devices the auto-updater keeps on the latest firmware.
    /// </summary>
    public interface IAutoUpdatableProvider
    {
        AutoUpdateDescriptor UpdateDescriptor { get; }

        Version GetDeviceFirmwareVersion(IDevice device);

        string GetStockCode();

        /// <summary>The devices that must be updated along with this one.</summary>
        IEnumerable<IDevice> GetDependencies(IDevice dev);
    }
}
