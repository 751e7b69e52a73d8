// Stands in for the EFILive FlashScan serial-port unit library (DORLATIX.Devices.ThirdParty.EFILiveFlashScan), which cannot be had here.
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Channels;

namespace DORLATIX.Devices.ThirdParty.EFILiveFlashScan
{
    /// <summary>
    /// The channels of a connected FlashScan unit. Its string channels are made available (numbered
    /// from 1 in the order the unit gave them) and their texts recorded in FlashScanComms.
    /// </summary>
    public class FlashScanChannelValueProvider
    {
        private readonly List<ChannelID> stringChannels = new List<ChannelID>();

        internal FlashScanChannelValueProvider(FlashScanDevice device, FlashScanDriver driver)
        {
            uint number = 1;
            foreach (KeyValuePair<string, string[]> channel in driver.StringChannels)
            {
                var id = new ChannelID((SourceTypeID)FlashScanDevice.TypeNumber, device.ID.Index, number++, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
                ChannelManager.AddAvailableChannel(id, new ChannelInfo { Name = channel.Key });
                FlashScanComms.SetStringsForStringChannel(channel.Key, channel.Value);
                stringChannels.Add(id);
            }
        }

        /// <summary>The string channels that are available now.</summary>
        public List<ChannelID> GetChannelStringValuesEnabled()
        {
            return stringChannels.Where(ChannelManager.IsAvailable).ToList();
        }

        internal void RemoveChannels()
        {
            ChannelManager.RemoveAvailable(stringChannels.ToArray());
        }
    }
}
