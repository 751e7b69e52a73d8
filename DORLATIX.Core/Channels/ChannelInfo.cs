using DORLATIX.Channels.Units;

namespace DORLATIX.Channels
{
    /// <summary>
    /// What a channel is: its name and the unit its samples are given in.
    /// </summary>
    public class ChannelInfo
    {
        public ChannelInfo()
        {
        }

        /// <summary>A copy of another channel's info, to change without changing that one.</summary>
        public ChannelInfo(ChannelInfo other)
        {
            Name = other.Name;
            UnitId = other.UnitId;
            SourceName = other.SourceName;
            AbreviatedSourceName = other.AbreviatedSourceName;
            Category = other.Category;
            Precision = other.Precision;
            FromFile = other.FromFile;
            AlwaysLogged = other.AlwaysLogged;
            Visibility = other.Visibility;
            MinAllowed = other.MinAllowed;
            MaxAllowed = other.MaxAllowed;
            PreferredMin = other.PreferredMin;
            PreferredMax = other.PreferredMax;
            SupportsMultiples = other.SupportsMultiples;
            SupportsSingleValue = other.SupportsSingleValue;
            Description = other.Description;
        }

        public ChannelInfo(string sourceName, string abreviatedSourceName, string name, string category, int precision, bool fromFile, UnitID unitId, ChannelVisibility visibility)
        {
            SourceName = sourceName;
            AbreviatedSourceName = abreviatedSourceName;
            Name = name;
            Category = category;
            Precision = precision;
            FromFile = fromFile;
            UnitId = unitId;
            Visibility = visibility;
        }

        public string Name { get; set; }

        public UnitID UnitId { get; set; }

        /// <summary>The device the channel comes from, and its short form.</summary>
        public string SourceName { get; set; }

        public string AbreviatedSourceName { get; set; }

        public string Category { get; set; }

        /// <summary>Decimal places shown.</summary>
        public int Precision { get; set; }

        /// <summary>True when the info came from a definition file rather than the device.</summary>
        public bool FromFile { get; set; }

        /// <summary>True when the channel is logged whether or not anything shows it.</summary>
        public bool AlwaysLogged { get; set; }

        public ChannelVisibility Visibility { get; set; }

        /// <summary>The range of values the channel may take.</summary>
        public double MinAllowed { get; set; }

        public double MaxAllowed { get; set; }

        /// <summary>The range the channel is preferably shown over (e.g. a gauge's scale).</summary>
        public double PreferredMin { get; set; }

        public double PreferredMax { get; set; }

        /// <summary>Whether the channel may be shown several times at once, and alone as one value.</summary>
        public bool SupportsMultiples { get; set; }

        public bool SupportsSingleValue { get; set; }

        public string Description { get; set; }
    }
}
