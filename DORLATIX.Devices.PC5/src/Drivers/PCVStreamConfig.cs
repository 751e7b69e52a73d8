/*
 * Holds a streaming setup of up to 32 channel IDs plus period, repeat count and state, and packs
 * it into the fixed 40-byte block that ToBytes returns.
 */
using System;
using System.Linq;

using DORLATIX.Devices.PC5.Channels;


namespace DORLATIX.Devices.PC5.Drivers
{
    public class PCVStreamConfig                   
    {

        public DeviceChannelID[] Channels { get; private set; } = new DeviceChannelID[MaxChannels];

        public byte Period;
        public uint RepeatCount;
        public StreamStatus Active = StreamStatus.USB_STREAM_IS_SUSPENDED;
        public bool Timestamp = true;         

        public const int MaxChannels = 32;

        public byte[] ToBytes()
        {
            // The block is 8 header bytes plus one byte per slot for the 32 slots.
            var bytes = new byte[40];   
                                         
            bytes[0] = (byte) Active;
            bytes[1] = 0;
            bytes[2] = Period;
            

            // Only nonzero slots are counted, but all 32 are written below, so slot positions are
            // kept; three IDs, for example, give bytes[3] = 0x03 | 0x80 = 0x83.
            int channelCount = Channels.Where(c => c != 0).Count();
            bytes[3] = (byte)(channelCount & 0x3F);
            bytes[3] |= (1 << 7); 


            BitConverter.GetBytes(RepeatCount).CopyTo(bytes, 4);

            for (int i = 0; i < Channels.Length; i++)
            {
                if ((uint)Channels[i] > 0xFF) throw new ArgumentException("Streamed Device Channel ID's must be less than or equal to 0xFF!");
                bytes[8 + i] = (byte)Channels[i];
            }

            return (bytes);
        }

    }
}
