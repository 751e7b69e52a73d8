/*
 * Converts the CAN receive settings to and from a fixed 745-byte block made of a 4-byte size, a
 * 4-byte event flag word, a channel-count byte, and then sixteen 46-byte channel records starting
 * at byte 9. The constructor builds the event flags and all sixteen channel objects once. Both
 * binary methods then work on those same instances, handing each channel its own 46-byte slice.
 * Reading never replaces a channel object and only overwrites its fields, so a slice the input is
 * too short to hold leaves that channel's previous values in place.
 */
namespace DORLATIX.Devices.PC5.Configs
{
    using DORLATIX;
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.Configs.Design;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    [DisplayName("CAN Receive")]
    [ConfigurationDisplayPath("System\\Inputs")]
    public sealed partial class CanRx : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// Equals 9 header bytes plus 16 channels of CanRxChannelConfig.DefaultSize (46): 9 + 16 ×
        /// 46 = 745, which is also the length SerializeBinary produces.
        /// </summary>
        public const UInt32 DefaultSize = 745;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates every nested object up front so that DeserializeBinary and SerializeBinary can
        /// call into them without null checks.
        /// </summary>
        public CanRx()
        {
            this.CanEvents = new CanRxEvents();
            this.Channel1 = new CanRxChannelConfig();
            this.Channel2 = new CanRxChannelConfig();
            this.Channel3 = new CanRxChannelConfig();
            this.Channel4 = new CanRxChannelConfig();
            this.Channel5 = new CanRxChannelConfig();
            this.Channel6 = new CanRxChannelConfig();
            this.Channel7 = new CanRxChannelConfig();
            this.Channel8 = new CanRxChannelConfig();
            this.Channel9 = new CanRxChannelConfig();
            this.Channel10 = new CanRxChannelConfig();
            this.Channel11 = new CanRxChannelConfig();
            this.Channel12 = new CanRxChannelConfig();
            this.Channel13 = new CanRxChannelConfig();
            this.Channel14 = new CanRxChannelConfig();
            this.Channel15 = new CanRxChannelConfig();
            this.Channel16 = new CanRxChannelConfig();

            // Adds CanEvents to the base class's ReadOnlyProperties list by name, so this string
            // must match the property name if either is renamed.
            this.ReadOnlyProperties.Add("CanEvents");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only Size is reset here; the events, channel count and channel records keep their
        /// current values.
        /// </summary>
        public override void Default()
        {
            this.Size = DefaultSize;
        }

        public override void DeserializeBinary(Byte[] data)
        {
            // A buffer shorter than 8 bytes sets the event flags to zero, and one shorter than 9
            // sets the channel count to zero.
            this.CanEvents.Value = (data.Length >= 8) ? BitConverter.ToUInt32(data, 4) : 0;
            this.NumberOfChannels = (data.Length >= 9) ? (Byte)data[8] : (Byte)0;

            // One scratch buffer serves all sixteen channels; each copy fills all 46 bytes, so
            // nothing from the previous channel carries into the next.
            var channelData = new Byte[46];
            // Channel n starts at 9 + (n - 1) × 46 and is read only when its whole record fits,
            // that is when Length >= 9 + n × 46. Channel 1 needs 55 bytes, and channel 2 needs 101
            // for its slice 55-100. NumberOfChannels does not limit which channels are read.
            if (data.Length >= 55)
            {
                Array.Copy(data, 9, channelData, 0, 46);
                this.Channel1.DeserializeBinary(channelData);
            }
            if (data.Length >= 101)
            {
                Array.Copy(data, 55, channelData, 0, 46);
                this.Channel2.DeserializeBinary(channelData);
            }
            if (data.Length >= 147)
            {
                Array.Copy(data, 101, channelData, 0, 46);
                this.Channel3.DeserializeBinary(channelData);
            }
            if (data.Length >= 193)
            {
                Array.Copy(data, 147, channelData, 0, 46);
                this.Channel4.DeserializeBinary(channelData);
            }
            if (data.Length >= 239)
            {
                Array.Copy(data, 193, channelData, 0, 46);
                this.Channel5.DeserializeBinary(channelData);
            }
            if (data.Length >= 285)
            {
                Array.Copy(data, 239, channelData, 0, 46);
                this.Channel6.DeserializeBinary(channelData);
            }
            if (data.Length >= 331)
            {
                Array.Copy(data, 285, channelData, 0, 46);
                this.Channel7.DeserializeBinary(channelData);
            }
            if (data.Length >= 377)
            {
                Array.Copy(data, 331, channelData, 0, 46);
                this.Channel8.DeserializeBinary(channelData);
            }
            if (data.Length >= 423)
            {
                Array.Copy(data, 377, channelData, 0, 46);
                this.Channel9.DeserializeBinary(channelData);
            }
            if (data.Length >= 469)
            {
                Array.Copy(data, 423, channelData, 0, 46);
                this.Channel10.DeserializeBinary(channelData);
            }
            if (data.Length >= 515)
            {
                Array.Copy(data, 469, channelData, 0, 46);
                this.Channel11.DeserializeBinary(channelData);
            }
            if (data.Length >= 561)
            {
                Array.Copy(data, 515, channelData, 0, 46);
                this.Channel12.DeserializeBinary(channelData);
            }
            if (data.Length >= 607)
            {
                Array.Copy(data, 561, channelData, 0, 46);
                this.Channel13.DeserializeBinary(channelData);
            }
            if (data.Length >= 653)
            {
                Array.Copy(data, 607, channelData, 0, 46);
                this.Channel14.DeserializeBinary(channelData);
            }
            if (data.Length >= 699)
            {
                Array.Copy(data, 653, channelData, 0, 46);
                this.Channel15.DeserializeBinary(channelData);
            }
            // The last record ends exactly at DefaultSize, so a full 745-byte buffer fills every
            // channel, while a 744-byte one leaves Channel16 unchanged.
            if (data.Length >= 745)
            {
                Array.Copy(data, 699, channelData, 0, 46);
                this.Channel16.DeserializeBinary(channelData);
            }
        }

        public override Byte[] SerializeBinary()
        {
            // The output is always DefaultSize bytes, with the events, channel count and channels
            // at the offsets DeserializeBinary reads.
            var data = new Byte[DefaultSize];

            BitConverter.GetBytes(this.Size).CopyTo(data, 0);
            BitConverter.GetBytes(this.CanEvents.Value).CopyTo(data, 4);
            data[8] = this.NumberOfChannels;

            // All sixteen channels are written whatever NumberOfChannels holds. Each returns 46
            // bytes, which fill the range up to the next channel's offset; for example, Channel1
            // covers bytes 9-54.
            this.Channel1.SerializeBinary().CopyTo(data, 9);
            this.Channel2.SerializeBinary().CopyTo(data, 55);
            this.Channel3.SerializeBinary().CopyTo(data, 101);
            this.Channel4.SerializeBinary().CopyTo(data, 147);
            this.Channel5.SerializeBinary().CopyTo(data, 193);
            this.Channel6.SerializeBinary().CopyTo(data, 239);
            this.Channel7.SerializeBinary().CopyTo(data, 285);
            this.Channel8.SerializeBinary().CopyTo(data, 331);
            this.Channel9.SerializeBinary().CopyTo(data, 377);
            this.Channel10.SerializeBinary().CopyTo(data, 423);
            this.Channel11.SerializeBinary().CopyTo(data, 469);
            this.Channel12.SerializeBinary().CopyTo(data, 515);
            this.Channel13.SerializeBinary().CopyTo(data, 561);
            this.Channel14.SerializeBinary().CopyTo(data, 607);
            this.Channel15.SerializeBinary().CopyTo(data, 653);
            this.Channel16.SerializeBinary().CopyTo(data, 699);

            return data;
        }

        #endregion
    }
}
