using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{

	/// <summary>
	/// Defines the Fuel Moto Micro EFI Tuner device.
	/// </summary>
	[ConfigurationProvider("Power Commander 5 Network")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Fuel Moto Micro EFI Tuner", "C3 FM")]
	[DeviceDescription("The FM C3 device")]
	[DeviceTypeID(992)]
	public class C3DeviceFM : C3Device
	{
		/// <summary>
		/// This is the shared fm resource, also used by C3DeviceFM6. GetInfo copies it, so
		/// disposing one device's copy leaves the other intact.
		/// </summary>
		private static readonly System.Drawing.Image IMAGE = Properties.Resources.fm;

		public C3DeviceFM(byte index, DeviceID[] devices) : base(index, devices) {}
		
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
