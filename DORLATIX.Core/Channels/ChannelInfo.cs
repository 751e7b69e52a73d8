using DORLATIX.Channels.Units;

namespace DORLATIX.Channels
{
    /// <summary>
    /// What a channel is: its name and the unit its samples are given in.
    /// </summary>
    public class ChannelInfo
    {
        public string Name { get; set; }

        public UnitID UnitId { get; set; }
    }
}
