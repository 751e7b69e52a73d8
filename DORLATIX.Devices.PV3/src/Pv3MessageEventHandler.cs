/*
 * Event signature for PV3 messages, carried in PV3MessageEventArgs.
 */
namespace DORLATIX.Devices.PV3
{
	public delegate void Pv3MessageEventHandler(object sender, PV3MessageEventArgs e);

}
