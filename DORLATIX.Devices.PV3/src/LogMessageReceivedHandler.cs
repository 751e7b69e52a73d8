/*
 * Event signature for log messages, delivered through LogMessageEventArgs.
 */
namespace DORLATIX.Devices.PV3
{
	public delegate void LogMessageReceivedHandler(object sender, LogMessageEventArgs e);

}
