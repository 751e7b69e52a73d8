using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Defines the Brirolio Fuel Controller 6 device.
	/// </summary>
	[ConfigurationProvider("Power Commander 5 Network")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Brirolio Fuel Controller", "C3 DFC6")]
	[DeviceDescription("The DFC6 C3 device")]
	[DeviceTypeID(981)]
	public class C3DeviceDFC6 : C3Device
	{
		/// <summary>
		/// This uses the same dfc5 resource as C3DeviceDFC5, and both copy it per call. Disposing
		/// one copy leaves the other intact.
		/// </summary>
		private static readonly System.Drawing.Image IMAGE = Properties.Resources.dfc5;

		public C3DeviceDFC6(byte index, DeviceID[] devices) : base(index, devices) {}
		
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
