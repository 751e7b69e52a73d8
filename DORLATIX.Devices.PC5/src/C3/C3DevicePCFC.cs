using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Defines the Power Commander Fuel Controller device for PC5.
	/// </summary>
	[ConfigurationProvider("Power Commander 5 Network")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Power Commander Fuel Controller", "C3 PCFC")]
	[DeviceDescription("The PCFC C3 device")]
	[DeviceTypeID(991)]
	public class C3DevicePCFC : C3Device
	{
		/// <summary>
		/// This is the shared pcfc resource, also used by C3DevicePCFC6. GetInfo copies it, so a
		/// caller can dispose its copy without affecting the other device.
		/// </summary>
		private static readonly System.Drawing.Image IMAGE = Properties.Resources.pcfc;

		public C3DevicePCFC(byte index, DeviceID[] devices) : base(index, devices) {}
		
		/// <summary>
		/// Each call returns a DeviceInfo whose Image is a new Bitmap that the caller owns. The
		/// cast assumes base.GetInfo returns a DeviceInfo. Any other type makes the cast yield
		/// null.
		/// </summary>
		public override IDeviceInfo GetInfo()
		{
			IDeviceInfo deviceInfo = base.GetInfo();
			lock (ImageLock)
			{
				//As we call to Dispose in the image --> FormMain, we must replace the image with a new Bitmap wich we can safely Dispose without sideffects on other instance's image.
				(deviceInfo as DeviceInfo).Image = new Bitmap(IMAGE);
			}
			return deviceInfo;
		}
	}
}
