using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using System.Drawing;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Defines the Power Commander 5 network device.
	/// </summary>
	[ConfigurationProvider("Power Commander 5 Network")]
	[DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
	[DeviceDataFileValidator(typeof(PC5DataFileValidator))]
	[DeviceDisplayName("Power Commander 5 Network", "C3 PC5 Net")]
	[DeviceDescription("The PC5 NET C3 device")]
	[DeviceTypeID(999)]
	public class C3DevicePC5Net : C3Device
	{
		/// <summary>
		/// This is the shared resource image. It is never handed out directly, because callers
		/// dispose what GetInfo returns.
		/// </summary>
		private static readonly System.Drawing.Image IMAGE = Properties.Resources.pc5;

		public C3DevicePC5Net(byte index, DeviceID[] devices) : base(index, devices) {}
		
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
				(deviceInfo as DeviceInfo).Image = new Bitmap(Properties.Resources.pc5);
			}
			return deviceInfo;
		}
	}
}
