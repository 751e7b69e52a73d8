namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// Possible PV3 channels
    /// </summary>
    public enum PV3ChannelID : uint
    {
        /// <summary>
        /// Air Fuel Ratio 1
        /// </summary>
        AFR1 = 1,
			
        /// <summary>
        /// Air Fuel Ratio 2
        /// </summary>
        AFR2 = 2,

        /// <summary>
        /// Wideband Oxygen Sensor 1 Ready LED
        /// </summary>
        Sensor1Ready = 3,

        /// <summary>
        /// Wideband Oxygen Sensor 2 Ready LED
        /// </summary>
        Sensor2Ready = 4,

        /// <summary>
        /// Belt Temperature
        /// </summary>
        BeltTemperature = 5,
    }

}
