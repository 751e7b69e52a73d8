using System;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Names one channel: its source, the source's index, the channel number and the file index
    /// (255 = live). Two IDs are equal when these four match; the channel type is not compared.
    /// </summary>
    [Serializable]
    public class ChannelID
    {
        public const byte LiveFileIndex = 255;

        public SourceTypeID SourceType { get; set; }
        public byte SourceIndex { get; set; }
        public uint SourceChannel { get; set; }
        public ChannelTypeID ChannelType { get; set; }
        public byte FileIndex { get; set; } = LiveFileIndex;

        public ChannelID()
        {
        }

        /// <summary>A copy of another ID, to change without changing that one.</summary>
        public ChannelID(ChannelID other)
            : this(other.SourceType, other.SourceIndex, other.SourceChannel, other.ChannelType, other.FileIndex)
        {
        }

        /// <summary>A live channel of the given type.</summary>
        public ChannelID(SourceTypeID sourceType, byte sourceIndex, uint sourceChannel, ChannelTypeID channelType)
            : this(sourceType, sourceIndex, sourceChannel, channelType, LiveFileIndex)
        {
        }

        /// <summary>A live scalar channel.</summary>
        public ChannelID(SourceTypeID sourceType, byte sourceIndex, uint sourceChannel)
            : this(sourceType, sourceIndex, sourceChannel, ChannelTypeID.Scalar, LiveFileIndex)
        {
        }

        public ChannelID(SourceTypeID sourceType, byte sourceIndex, uint sourceChannel, ChannelTypeID channelType, byte fileIndex)
        {
            SourceType = sourceType;
            SourceIndex = sourceIndex;
            SourceChannel = sourceChannel;
            ChannelType = channelType;
            FileIndex = fileIndex;
        }

        public override bool Equals(object obj)
        {
            return obj is ChannelID other && other.SourceType == SourceType && other.SourceIndex == SourceIndex
                && other.SourceChannel == SourceChannel && other.FileIndex == FileIndex;
        }

        public override int GetHashCode()
        {
            return ((int)SourceType * 397) ^ (SourceIndex << 24) ^ (int)SourceChannel ^ (FileIndex << 16);
        }

        public static bool operator ==(ChannelID a, ChannelID b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(ChannelID a, ChannelID b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}]:0x{2:X4}@{3}", SourceType, SourceIndex, SourceChannel, FileIndex);
        }
    }
}
