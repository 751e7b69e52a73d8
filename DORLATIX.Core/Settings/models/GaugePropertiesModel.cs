using System.Collections.Generic;

namespace DORLATIX.Settings.models
{
    /// <summary>
    /// The display properties stored for one gauge type on one channel; a row of GaugeProperties,
    /// keyed by gauge type, channel source type and channel number, in that order. The value and
    /// breakpoint navigations are virtual so that they load when first read.
    /// </summary>
    public class GaugePropertiesModel
    {
        public int GaugeType { get; set; }

        public int ChannelSourceType { get; set; }

        public int ChannelSourceIndex { get; set; }

        public string Name { get; set; }

        public int Precision { get; set; }

        public int Ticks { get; set; }

        public bool PinMinMax { get; set; }

        public virtual DimensionedQuantityModel MinValue { get; set; }

        public virtual DimensionedQuantityModel MaxValue { get; set; }

        public virtual DimensionedQuantityModel ReferenceValue { get; set; }

        public virtual ICollection<BreakpointModel> Breakpoints { get; set; }
    }
}
