/*
 * Parses the device's channel info reply bytes with the generated protobuf parser and keeps the
 * parsed list as the wrapper's only state.
 */
namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The device's channel info reply (a PVChannelInfoList message).
    /// </summary>
    public class PVChannelInfoWrapper
    {
        private PVChannelInfoWrapper(PVChannelInfoList structure)
        {
            ProtoStructure = structure;
        }

        public PVChannelInfoList ProtoStructure { get; }

        /// <summary>
        /// The constructor is private, so this is the only way to get a wrapper; nothing here
        /// catches a parse failure.
        /// </summary>
        public static PVChannelInfoWrapper DeserializeChannelInfo(byte[] data)
        {
            return new PVChannelInfoWrapper(PVChannelInfoList.Parser.ParseFrom(data));
        }
    }
}
