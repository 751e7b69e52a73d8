using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Represents the driver of the C3 device.
	/// </summary>
	public class C3Driver : DeviceDriver
    {
		/// <summary>
		/// The device is passed to the base class as an IDevice together with the path.
		/// </summary>
		public C3Driver(C3Device device, string path) : base(device as IDevice, path) { }
    }
}
