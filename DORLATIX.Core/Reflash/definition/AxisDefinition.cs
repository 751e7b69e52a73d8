using System.Collections.Generic;

namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// An axis of a table definition: Length break points stored from an address of the image in
    /// its Datatype, or, for a virtual axis, just the indexes 0 to Length - 1.
    /// </summary>
    public class AxisDefinition
    {
        public string IDName { get; set; }

        public string Name { get; set; }

        public List<string> Flags { get; private set; } = new List<string>();

        /// <summary>Where the break points start, before FinalAddressOffset is added.</summary>
        public int StaticAddress { get; set; }

        /// <summary>Added to StaticAddress (e.g. the image offset of the module the axis is in).</summary>
        public int FinalAddressOffset { get; set; }

        public int Length { get; set; } = 1;

        public Datatype Datatype { get; set; } = new Datatype();

        /// <summary>The live value that gives the current position on the axis.</summary>
        public ChannelMonitor Monitor { get; set; }

        public bool VirtualAxis { get; set; }

        /// <summary>The axis' break points are not saved within the ECU, so they cannot be edited.</summary>
        public bool ReadOnly { get; set; }

        public double GetValue(int index, ECUDefinition def, IList<byte> image)
        {
            return VirtualAxis ? index : Datatype.Convert(Datatype.Read(image, StaticAddress + FinalAddressOffset + index * (int)Datatype.Width));
        }

        public void SetValue(int index, double value, ECUDefinition def, IList<byte> image)
        {
            if (!VirtualAxis)
                Datatype.Write(image, StaticAddress + FinalAddressOffset + index * (int)Datatype.Width, Datatype.Unconvert(value));
        }

        public AxisDefinition Clone()
        {
            var copy = (AxisDefinition)MemberwiseClone();
            copy.Flags = new List<string>(Flags);
            return copy;
        }
    }
}
