/*
 * Declares fixed channel IDs for the device's own readings and builds the Channel list, with
 * display info, for them. The IDs are static fields shared by every caller, while
 * CreateSupportedChannels makes new Channel and ChannelInfo objects on each call.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The device's own channels (beside the ECU's): the two wideband air/fuel inputs, their
    /// sensor-ready states and the belt temperature, numbered as PV3ChannelID.
    /// </summary>
    public static class PV3ChannelProvider
    {
        /// <summary>
        /// All five IDs use source PV, index 0 and the live file index. They differ only in their
        /// PV3ChannelID number and in being scalar or boolean.
        /// </summary>
        public static readonly ChannelID WidebandAFROneID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.AFR1, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
        public static readonly ChannelID WidebandAFRTwoID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.AFR2, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
        public static readonly ChannelID SensorOneReadyID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.Sensor1Ready, ChannelTypeID.Boolean, ChannelID.LiveFileIndex);
        public static readonly ChannelID SensorTwoReadyID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.Sensor2Ready, ChannelTypeID.Boolean, ChannelID.LiveFileIndex);
        public static readonly ChannelID BeltTemperatureID = new ChannelID(SourceTypeID.PV, 0, (uint)PV3ChannelID.BeltTemperature, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);

        /// <summary>The channels above with their infos, for ChannelManager.AddSupported (PV3Provider does it once).</summary>
        public static Channel[] CreateSupportedChannels()
        {
            // Both air/fuel channels share this unit; the other three pass a null unit.
            var afr = new UnitID((byte)UnitTypeID.AirFuelRatio, (byte)AirFuelRatio.AFRUnitID.AFR);
            // Every channel gets the same group names, is visible and is always logged. Only the
            // name, decimal places and unit vary: two places for air/fuel, one for belt
            // temperature and none for the ready flags.
            ChannelInfo Info(string name, int precision, UnitID unit) => new ChannelInfo("Power Vision", "PV", name, "Power Vision", precision, false, unit, ChannelVisibility.Visible) { AlwaysLogged = true };
            return new[]
            {
                new Channel(WidebandAFROneID, Info("Air Fuel Ratio 1", 2, afr)),
                new Channel(WidebandAFRTwoID, Info("Air Fuel Ratio 2", 2, afr)),
                new Channel(SensorOneReadyID, Info("Sensor 1 Ready", 0, null)),
                new Channel(SensorTwoReadyID, Info("Sensor 2 Ready", 0, null)),
                new Channel(BeltTemperatureID, Info("Belt Temperature", 1, null)),
            };
        }
    }
}
