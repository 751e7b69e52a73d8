using System;
using System.Collections.Generic;

namespace DORLATIX.Reflash.definition
{
    /// <summary>The size of a raw value in bytes.</summary>
    public enum FieldWidth
    {
        BYTE = 1,
        WORD = 2,
        DWORD = 4,
        /// <summary>No fixed size: the length is given by ManualByteLength / ManualSkipByteLength.</summary>
        VARIABLE_BYTE_LENGTH = 0,
    }

    /// <summary>
    /// How a raw value is stored and scaled: an unsigned big-endian number of Width bytes, whose
    /// value is raw * Factor + Addend.
    /// </summary>
    public class Datatype
    {
        public FieldWidth Width { get; set; } = FieldWidth.BYTE;

        public double Factor { get; set; } = 1;

        public double Addend { get; set; }

        /// <summary>The name a definition knows the datatype by.</summary>
        public string IDName { get; set; }

        /// <summary>Two's complement rather than unsigned.</summary>
        public bool Signed { get; set; }

        /// <summary>Lowest byte first (PC5-family images) rather than big-endian.</summary>
        public bool LittleEndian { get; set; }

        /// <summary>An IEEE single (Width DWORD) rather than an integer.</summary>
        public bool Float { get; set; }

        /// <summary>The bits of the stored number that hold the value (0: all), e.g. 0x04 for one flag.</summary>
        public uint Mask { get; set; }

        /// <summary>The smallest and largest raw values allowed.</summary>
        public double MinValue { get; set; }
        public double MaxValue { get; set; }

        /// <summary>Decimal places a converted value is shown and entered with (-1: unbounded).</summary>
        public int Precision { get; set; } = -1;

        /// <summary>The unit of the converted value, e.g. "rpm".</summary>
        public string UnitName { get; set; }

        /// <summary>The byte length of a value when Width is VARIABLE_BYTE_LENGTH (-1: Width is fixed).</summary>
        public int ManualByteLength { get; set; } = -1;

        /// <summary>The bytes skipped after each value: SkipWidth, or ManualSkipByteLength when that is VARIABLE_BYTE_LENGTH.</summary>
        public FieldWidth SkipWidth { get; set; } = FieldWidth.VARIABLE_BYTE_LENGTH;
        public int ManualSkipByteLength { get; set; }

        public double MinValueConverted => Convert(MinValue);
        public double MaxValueConverted => Convert(MaxValue);

        internal double Convert(double raw) => raw * Factor + Addend;

        internal double Unconvert(double value) => (value - Addend) / Factor;

        private int Shift => Mask == 0 ? 0 : (int)Math.Log(Mask & (~Mask + 1), 2);

        private ulong Load(IList<byte> image, int address)
        {
            ulong bits = 0;
            for (int i = 0, n = (int)Width; i < n; i++)
                bits = (bits << 8) | image[address + (LittleEndian ? n - 1 - i : i)];
            return bits;
        }

        /// <summary>The raw value stored at an address of an image.</summary>
        internal double Read(IList<byte> image, int address)
        {
            ulong bits = Load(image, address);
            if (Float)
                return BitConverter.ToSingle(BitConverter.GetBytes((uint)bits), 0);
            if (Mask != 0)
                return (bits & Mask) >> Shift;
            int unused = 64 - 8 * (int)Width;
            return Signed ? (double)((long)(bits << unused) >> unused) : bits;
        }

        /// <summary>Stores a raw value at an address of an image (only the Mask bits, if any).</summary>
        internal void Write(IList<byte> image, int address, double raw)
        {
            ulong bits = Float ? BitConverter.ToUInt32(BitConverter.GetBytes((float)raw), 0) : (ulong)(long)Math.Round(raw);
            if (Mask != 0)
                bits = (Load(image, address) & ~(ulong)Mask) | ((bits << Shift) & Mask);
            for (int i = 0, n = (int)Width; i < n; i++)
                image[address + (LittleEndian ? i : n - 1 - i)] = (byte)(bits >> (8 * i));
        }

    }
}
