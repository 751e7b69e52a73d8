namespace DORLATIX.Devices.PV3
{
	/// <summary>
	/// Defines a Post Channel data request delegate.
	/// </summary>
	public delegate void PostChannels(object sender, PostChannelsEventArgs args);

}
