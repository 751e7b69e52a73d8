namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// Named by the PC5 family devices' DeviceDataFileValidator attribute. DataFileWriter itself
	/// checks the addresses of a file before it is written.
	/// </summary>
	public class PC5DataFileValidator
	{
	}
}
