namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The message's fields under the names the driver reads them by (protoc names them ChannelID, ...).
    /// </summary>
    public sealed partial class PVChannelInfo
    {
        public uint channelID => ChannelID;

        public string channelName => ChannelName;

        public uint genericUnitType => GenericUnitType;

        public uint specificUnitType => SpecificUnitType;

        public uint permissionLevel => PermissionLevel;
    }
}
