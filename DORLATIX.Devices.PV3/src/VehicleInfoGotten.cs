/*
 * Callback signature raised with vehicle information in VehicleInfoEventArgs.
 */
namespace DORLATIX.Devices.PV3
{
	public delegate void VehicleInfoGotten(object sender, VehicleInfoEventArgs args);

}
