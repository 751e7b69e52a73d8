/*
 * Maps a fixed 0x17-byte record describing the device's channels onto editable properties and
 * back. SystemInfo holds three counts, four SystemInfoChannel objects and two module-flag groups.
 * Each channel's two bytes are split between a block of four cylinder bytes at 0x07–0x0A and a
 * block of four type bytes at 0x0B–0x0E, so the outer class gathers or scatters them around each
 * channel's own methods. Static helpers then look channels up by position (0–3 for SystemInfo1–4)
 * or by cylinder and type.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Diagnostics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Record layout: 0x00 Size (UInt32), 0x04 NumChannels, 0x05 NumCylinders, 0x06 NumGears, 0x07
    /// cylinder bytes, 0x0B type bytes, 0x0F ModuleFlagsA (UInt32), 0x13 ModuleFlagsB (UInt32).
    /// </summary>
    [DisplayName("System Info")]
    [ConfigurationDisplayPath(@"System\Setup")]
    public sealed class SystemInfo : BinaryConfiguration
    {
        /// <summary>
        /// 4 + 3 + 4 + 4 + 4 + 4 = 23 = 0x17, ending with ModuleFlagsB at 0x13–0x16;
        /// SerializeBinary also uses this value as its array length.
        /// </summary>
        public const UInt32 DefaultSize = 0x17;


        // System
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the system info configuration.")]
        public UInt32 Size { get; set; }



        // Values
        [Category("Value")]
        [DisplayName("Number of Channels")]
        [Description("The number of enabled I/O channels on the device.")]
        public Byte NumChannels { get; set; }

        [Category("Value")]
        [DisplayName("Number of Cylinders")]
        [Description("The number of cylinders of the target application.")]
        public Byte NumCylinders { get; set; }

        [Category("Value")]
        [DisplayName("Number of Gears")]
        [Description("The number of gears of the target application.")]
        public Byte NumGears { get; set; }



        // Data
        [Category("Channels")]
        [DisplayName("System Info 1")]
        [Description("The first channel configuration")]
        [ReadOnly(true)]
        public SystemInfoChannel SystemInfo1 { get; private set; }

        [Category("Channels")]
        [DisplayName("System Info 2")]
        [Description("The second channel configuration")]
        [ReadOnly(true)]
        public SystemInfoChannel SystemInfo2 { get; private set; }

        [Category("Channels")]
        [DisplayName("System Info 3")]
        [Description("The third channel configuration")]
        [ReadOnly(true)]
        public SystemInfoChannel SystemInfo3 { get; private set; }

        [Category("Channels")]
        [DisplayName("System Info 4")]
        [Description("The fourth channel configuration")]
        [ReadOnly(true)]
        public SystemInfoChannel SystemInfo4 { get; private set; }



        // Control
        [Category("Control")]
        [DisplayName("Module Flags A")]
        [Description("Enables/Disables various system modules.")]
        [TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        [ReadOnly(true)]
        public SystemInfoModuleFlagsA ModuleFlagsA { get; private set; }

        [Category("Control")]
        [DisplayName("Module Flags B")]
        [Description("Enables/Disables various system modules.")]
        [TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        [ReadOnly(true)]
        public SystemInfoModuleFlagsB ModuleFlagsB { get; private set; }



        /// <summary>
        /// Creates the four channels and both flag groups once; with private setters, later code
        /// changes only their contents. Both flag group names are also added to the base class's
        /// ReadOnlyProperties collection.
        /// </summary>
        public SystemInfo()
        {
            this.SystemInfo1 = new SystemInfoChannel();
            this.SystemInfo2 = new SystemInfoChannel();
            this.SystemInfo3 = new SystemInfoChannel();
            this.SystemInfo4 = new SystemInfoChannel();

            this.ModuleFlagsA = new SystemInfoModuleFlagsA();
            this.ModuleFlagsB = new SystemInfoModuleFlagsB();

            base.ReadOnlyProperties.Add(nameof(ModuleFlagsA));
            base.ReadOnlyProperties.Add(nameof(ModuleFlagsB));
        }



        /// <summary>
        /// Only Size is reset; the counts, channels and flags keep their current values.
        /// </summary>
        public override void Default()
        {
            this.Size = DefaultSize;
        }

        /// <summary>
        /// The three counts fall back to zero on a short buffer. The channel and flag reads that
        /// follow need at least 0x17 bytes, and on a shorter buffer Array.Copy or BitConverter
        /// throws. Bytes 0x00–0x03 are not read, so Size is left as it was.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            this.NumChannels = (data.Length >= 0x05) ? data[0x04] : (Byte)0x00;
            this.NumCylinders = (data.Length >= 0x06) ? data[0x05] : (Byte)0x00;
            this.NumGears = (data.Length >= 0x07) ? data[0x06] : (Byte)0x00;

            // The two-byte buffer is reused for every channel, with both bytes overwritten each
            // time: cylinder first, type second, the order SystemInfoChannel reads.
            var data1 = new Byte[2];


            // Channel n (1–4) takes its cylinder from 0x07 + (n−1) and its type from 0x0B + (n−1);
            // for channel 1 these are bytes 0x07 and 0x0B.
            Array.Copy(data, 0x07, data1, 0, 0x01);
            Array.Copy(data, 0x0B, data1, 1, 0x01);
            this.SystemInfo1.DeserializeBinary(data1);

            Array.Copy(data, 0x08, data1, 0, 0x01);
            Array.Copy(data, 0x0C, data1, 1, 0x01);
            this.SystemInfo2.DeserializeBinary(data1);

            Array.Copy(data, 0x09, data1, 0, 0x01);
            Array.Copy(data, 0x0D, data1, 1, 0x01);
            this.SystemInfo3.DeserializeBinary(data1);

            Array.Copy(data, 0x0A, data1, 0, 0x01);
            Array.Copy(data, 0x0E, data1, 1, 0x01);
            this.SystemInfo4.DeserializeBinary(data1);


            this.ModuleFlagsA.Value = BitConverter.ToUInt32(data, 0x0F);
            this.ModuleFlagsB.Value = BitConverter.ToUInt32(data, 0x13);
        }

        /// <summary>
        /// Each count is written as a two-byte Int16, so its high byte spills into the next offset.
        /// On a little-endian host that byte is zero, because the value came from a Byte. The next
        /// write then replaces it: NumCylinders at 0x05, NumGears at 0x06, and channel 1's cylinder
        /// at 0x07. Reordering these writes would leave a zero where a value belongs.
        /// </summary>
        public override Byte[] SerializeBinary()
        {
            Byte[] data = new Byte[DefaultSize];


            // Size
            BitConverter.GetBytes(this.Size).CopyTo(data, 0x00);

            // Values
            BitConverter.GetBytes((Int16)this.NumChannels).CopyTo(data, 0x04);
            BitConverter.GetBytes((Int16)this.NumCylinders).CopyTo(data, 0x05);
            BitConverter.GetBytes((Int16)this.NumGears).CopyTo(data, 0x06);

            var data1 = new Byte[2];

            // SystemInfoChannel returns cylinder then type, and they are scattered back to the
            // same offsets DeserializeBinary reads.
            data1 = this.SystemInfo1.SerializeBinary();
            Array.Copy(data1, 0x00, data, 0x07, 0x01);
            Array.Copy(data1, 0x01, data, 0x0B, 0x01);

            data1 = this.SystemInfo2.SerializeBinary();
            Array.Copy(data1, 0x00, data, 0x08, 0x01);
            Array.Copy(data1, 0x01, data, 0x0C, 0x01);

            data1 = this.SystemInfo3.SerializeBinary();
            Array.Copy(data1, 0x00, data, 0x09, 0x01);
            Array.Copy(data1, 0x01, data, 0x0D, 0x01);

            data1 = this.SystemInfo4.SerializeBinary();
            Array.Copy(data1, 0x00, data, 0x0A, 0x01);
            Array.Copy(data1, 0x01, data, 0x0E, 0x01);


            // Module Flags
            BitConverter.GetBytes(this.ModuleFlagsA.Value).CopyTo(data, 0x0F);
            BitConverter.GetBytes(this.ModuleFlagsB.Value).CopyTo(data, 0x13);

            return data;
        }



        /// <summary>
        /// Returns the channels whose cylinder equals the argument, in order from SystemInfo1 to
        /// SystemInfo4. The result is empty when none match and holds at most four entries.
        /// </summary>
        public static SystemInfoChannel[] GetCylinderInfo(SystemInfo info, ChannelCylinder cylinder)
        {
            var list = new List<SystemInfoChannel>();

            if (info.SystemInfo1.ChannelCylinderNumber == cylinder)
                list.Add(info.SystemInfo1);
            if (info.SystemInfo2.ChannelCylinderNumber == cylinder)
                list.Add(info.SystemInfo2);
            if (info.SystemInfo3.ChannelCylinderNumber == cylinder)
                list.Add(info.SystemInfo3);
            if (info.SystemInfo4.ChannelCylinderNumber == cylinder)
                list.Add(info.SystemInfo4);

            return list.ToArray();
        }

        /// <summary>
        /// Returns the zero-based position of the first channel matching both cylinder and type,
        /// checking SystemInfo1 first, so the lower index wins on duplicates. Throws
        /// ArgumentException when no channel matches.
        /// </summary>
        public static Int32 GetChannelForCylinderAndType(SystemInfo info, ChannelCylinder cylinder, ChannelType type)
        {
            if (info.SystemInfo1.ChannelCylinderNumber == cylinder && info.SystemInfo1.ChannelType == type)
                return 0;
            if (info.SystemInfo2.ChannelCylinderNumber == cylinder && info.SystemInfo2.ChannelType == type)
                return 1;
            if (info.SystemInfo3.ChannelCylinderNumber == cylinder && info.SystemInfo3.ChannelType == type)
                return 2;
            if (info.SystemInfo4.ChannelCylinderNumber == cylinder && info.SystemInfo4.ChannelType == type)
                return 3;

            throw new ArgumentException("Cylinder not present");
        }

        /// <summary>
        /// Maps a hardware channel index 0–3 to SystemInfo1–4 and returns that channel's cylinder;
        /// any other index throws ArgumentException. GetTypeForHWChannel uses the same mapping to
        /// return the type.
        /// </summary>
        public static ChannelCylinder GetCylinderForHWChannel(SystemInfo info, Int32 HWChannel)
        {
            if (HWChannel == 0)
                return info.SystemInfo1.ChannelCylinderNumber;
            if (HWChannel == 1)
                return info.SystemInfo2.ChannelCylinderNumber;
            if (HWChannel == 2)
                return info.SystemInfo3.ChannelCylinderNumber;
            if (HWChannel == 3)
                return info.SystemInfo4.ChannelCylinderNumber;
            else
                throw new ArgumentException("Invalid HW channel number");
        }

        public static ChannelType GetTypeForHWChannel(SystemInfo info, Int32 HWChannel)
        {
            if (HWChannel == 0)
                return info.SystemInfo1.ChannelType;
            if (HWChannel == 1)
                return info.SystemInfo2.ChannelType;
            if (HWChannel == 2)
                return info.SystemInfo3.ChannelType;
            if (HWChannel == 3)
                return info.SystemInfo4.ChannelType;
            else
                throw new ArgumentException("Invalid HW channel number");
        }
    }



    /// <summary>
    /// One channel's assignment: the cylinder it serves and its type, each stored as a single byte.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class SystemInfoChannel : BinaryConfiguration
    {
        [DisplayName("Cylinder Number")]
        [Description("The cylinder number for each respective channel (0-3).")]
        public ChannelCylinder ChannelCylinderNumber { get; set; }

        [DisplayName("Type")]
        [Description("The type for each respective channel (0-3).")]
        public ChannelType ChannelType { get; set; }



        public SystemInfoChannel()
        {
        }



        public override void DeserializeBinary(byte[] data)
        {
            // Bytes are cast straight to the enums, so a value with no named member is kept as is.
            // The data array must hold at least two bytes.
            this.ChannelCylinderNumber = (ChannelCylinder)data[0];
            this.ChannelType = (ChannelType)data[1];
        }

        /// <summary>
        /// Emits the same cylinder-then-type order that DeserializeBinary reads.
        /// </summary>
        public override Byte[] SerializeBinary()
        {
            return new Byte[] { (Byte)this.ChannelCylinderNumber, (Byte)this.ChannelType };
        }
    }
}
