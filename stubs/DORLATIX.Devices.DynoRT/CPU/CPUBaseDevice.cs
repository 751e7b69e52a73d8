// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System;

namespace DORLATIX.Devices.DynoRT.CPU
{
    /// <summary>
    /// The dyno CPU unit, in its main application (CPUDevice) or its bootloader (CPUBootDevice).
    /// </summary>
    public abstract class CPUBaseDevice : Device
    {
        protected CPUBaseDevice(byte index, Guid guid)
            : base(index)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public override IDeviceInfo GetInfo()
        {
            var info = new CPUDeviceInfo { Guid = Guid };
            GetDeviceInfo(info);
            return info;
        }
    }
}
