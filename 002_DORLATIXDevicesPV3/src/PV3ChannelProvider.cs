using DORLATIX.Channels;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The device's own channels (beside the ECU's): the two wideband air/fuel inputs, their
    /// sensor-ready states and the belt temperature, numbered as PV3ChannelID.
    /// </summary>
    public static class PV3ChannelProvider
    {
        public static readonly ChannelID WidebandAFROneID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.AFR1, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
        public static readonly ChannelID WidebandAFRTwoID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.AFR2, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
        public static readonly ChannelID SensorOneReadyID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.Sensor1Ready, ChannelTypeID.Boolean, ChannelID.LiveFileIndex);
        public static readonly ChannelID SensorTwoReadyID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.Sensor2Ready, ChannelTypeID.Boolean, ChannelID.LiveFileIndex);
        public static readonly ChannelID BeltTemperatureID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.BeltTemperature, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
    }
}
