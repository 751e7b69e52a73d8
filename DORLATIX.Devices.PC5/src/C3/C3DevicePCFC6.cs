using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Defines the Power Commander Fuel Controller device for PC6.
	/// </summary>
	[ConfigurationProvider("Power Commander 5 Network")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Power Commander Fuel Controller", "C3 PCFC")]
	[DeviceDescription("The PCFC C3 device")]
	[DeviceTypeID(983)]
	public class C3DevicePCFC6 : C3Device
	{
		/// <summary>
		/// This shares the pcfc resource with C3DevicePCFC. Only the type number 983 tells the two
		/// classes apart, since their display names are the same.
		/// </summary>
		private static readonly System.Drawing.Image IMAGE = Properties.Resources.pcfc;

		public C3DevicePCFC6(byte index, DeviceID[] devices) : base(index, devices) {}
		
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
