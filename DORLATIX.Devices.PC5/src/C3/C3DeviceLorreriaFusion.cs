using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Defines the Lorreria Fusion EFI device.
	/// </summary>
	[ConfigurationProvider("Power Commander 5 Network")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Lorreria Fusion EFI", "C3 Fusion EFI")]
	[DeviceDescription("The Fusion EFI C3 device")]
	[DeviceTypeID(990)]
	public class C3DeviceLorreriaFusion : C3Device
	{
		/// <summary>
		/// This is the shared source image. GetInfo copies it and never hands it out, because
		/// callers dispose the image they receive.
		/// </summary>
		private static readonly System.Drawing.Image IMAGE = Properties.Resources.lorreriaFusion;

		public C3DeviceLorreriaFusion(byte index, DeviceID[] devices) : base(index, devices) {}
		
		/// <summary>
		/// Each call returns a DeviceInfo whose Image is a new Bitmap that the caller owns. The
		/// cast assumes base.GetInfo returns a DeviceInfo. Any other type makes the cast yield null
		/// and the assignment throw.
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
