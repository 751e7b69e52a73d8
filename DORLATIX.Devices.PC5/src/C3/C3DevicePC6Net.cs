using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Defines the Power Commander 6 device.
	/// </summary>
	[ConfigurationProvider("Power Commander 6")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Power Commander 6", "C3 PC6")]
	[DeviceDescription("The PC6 C3 device")]
	[DeviceTypeID(980)]
	public class C3DevicePC6Net : C3Device
	{
		/// <summary>
		/// This is the shared resource image. It is kept static and never given out, because
		/// GetInfo copies it instead.
		/// </summary>
		private static readonly Image IMAGE = Properties.Resources.PC6_Icon;

		public C3DevicePC6Net(byte index, DeviceID[] devices) : base(index, devices) {}
		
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
				(deviceInfo as DeviceInfo).Image = new Bitmap(Properties.Resources.PC6_Icon);
			}
			return deviceInfo;
		}
	}
}
