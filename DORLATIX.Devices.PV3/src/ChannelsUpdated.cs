/*
 * Delegate signature for notifying that channel data has changed.
 */
using System;

namespace DORLATIX.Devices.PV3
{

	public delegate void ChannelsUpdated(object sender, EventArgs e);

}
