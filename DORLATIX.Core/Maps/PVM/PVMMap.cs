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
    }
}
