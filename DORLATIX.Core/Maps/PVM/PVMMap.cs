using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A whole tune in stored form: one (possibly empty) device map for every kind of unit.
    /// </summary>
    public class PVMMap
    {
        public List<PVMDevice> Devices { get; } = Enum.GetValues(typeof(PVMDeviceType)).Cast<PVMDeviceType>().Select(t => new PVMDevice(t)).ToList();

        /// <summary>Puts a unit's map in place of the map of its kind.</summary>
        public void SetDevice(PVMDevice device)
        {
            Devices[Devices.FindIndex(d => d.Type == device.Type)] = device;
        }
    }
}
