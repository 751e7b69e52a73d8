namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// The channel numbers of an oxygen sensor input: its linearized signal and its heater
    /// resistance, each as measured and as calibrated at the factory.
    /// </summary>
    public enum DJSensorChannelID : uint
    {
        LinearizedO2 = 1,
        WBOHeaterResistance = 2,
        LinearizedO2Factory = 3,
        WBOHeaterResistanceFactory = 4,
    }

    /// <summary>The kind of value an oxygen sensor channel carries (as a ChannelTypeID number).</summary>
    public enum DJSensorChannelType
    {
        /// <summary>Volts, with decimals.</summary>
        DecimalVoltsValue = 9,
    }
}
