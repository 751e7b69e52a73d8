using System;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Describes the channel an enum member of a device's channel list stands for: its name, the
    /// decimal places its values carry, whether it is offered, and where it is shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public sealed class ChannelAttribute : Attribute
    {
        public ChannelAttribute(string name, int precision, bool available)
        {
            Name = name;
            Precision = precision;
            Available = available;
            Visibility = ChannelVisibility.Visible;
        }

        public ChannelAttribute(string name, bool available, ChannelVisibility visibility)
        {
            Name = name;
            Available = available;
            Visibility = visibility;
        }

        public string Name { get; }

        public int Precision { get; }

        public bool Available { get; }

        public ChannelVisibility Visibility { get; }
    }
}
