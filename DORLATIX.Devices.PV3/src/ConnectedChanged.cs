/*
 * Delegate signature for connection-state changes, carrying plain EventArgs.
 */
using System;

namespace DORLATIX.Devices.PV3
{

	public delegate void ConnectedChanged(object sender, EventArgs e);

}
