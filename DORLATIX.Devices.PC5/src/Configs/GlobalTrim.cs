using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DORLATIX.Design;

using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// This configuration represents the global trim configuration for the PC5 device.
    /// </summary>
    [DisplayName("Global Trim"), ConfigurationDisplayPath("User\\Features")]
    public class GlobalTrim : BinaryConfiguration
    {
        // GLOBAL FUEL TRIM & AFR ADJUSTMENT
        // ------------------------------------------------------------------------------------
        // This configuration allows for a 3 stage adjustment of fuel to be applied globally to
        // all maps and setups.  The RPM can designate the different stages based on a low, mid,
        // and high point in the RPM RANGE.   A width is associated to that range for smoothing
        // the transition across one fuel adjustment to the next.


        // GLOBAL FUEL DISABLE ZONE
        // ------------------------------------------------------------------------------------
        // This configuration also allows for a global fuel disable within a specific RPM and
        // TPS range.


        /// <summary>
        /// Gets or sets the size of the configuration.
        /// </summary>
        [Category("Version"), DisplayName("Size"), Description("The size in bytes of the global trims configuration.")]
        public uint Size { get; set; }
        /// <summary>
        /// Gets or sets the mode of operation of the global trims
        /// </summary>
        [Category("Mode"), DisplayName("Mode"), Description("The mode of operation for the global trims configuration.")]
        public GlobalTrimMode Mode { set; get; }
        /// <summary>
        /// Gets or sets the low RPM designator.
        /// </summary>
        [Category("RPM Ranges"), DisplayName("RPM Low"), Description("The RPM point that separates the lower to mid adjustment ranges.")]
        public UInt16 RPMLow { get; set; }
        /// <summary>
        /// Gets or sets the high RPM designator.
        /// </summary>
        [Category("RPM Ranges"), DisplayName("RPM High"), Description("The RPM point that separates the mid to high adjustment ranges.")]
        public UInt16 RPMHigh { get; set; }
        /// <summary>
        /// Gets or sets the RPM range to cover while transitioning across adjustments.
        /// </summary>
        [Category("RPM Ranges"), DisplayName("RPM Width"), Description("The RPM range to cover while transitioning across adjustments.")]
        public UInt16 RPMWidth { get; set; }
        /// <summary>
        /// Gets or sets the fuel adjustment for the low RPM range.
        /// </summary>
        [Category("Adjustments"), DisplayName("Adjustment Low"), Description("The fuel adjustment applied while in the low RPM range.")]
        public Single AdjustmentLow { get; set; }
        /// <summary>
        /// Gets or sets the fuel adjustment for the mid RPM range.
        /// </summary>
        [Category("Adjustments"), DisplayName("Adjustment Mid"), Description("The fuel adjustment applied while in the middle RPM range.")]
        public Single AdjustmentMid { get; set; }
        /// <summary>
        /// Gets or sets the fuel adjustment for the high RPM range.
        /// </summary>
        [Category("Adjustments"), DisplayName("Adjustment High"), Description("The fuel adjustment applied while in the upper RPM range.")]
        public Single AdjustmentHigh { get; set; }
        /// <summary>
        /// Gets or sets the no trim lower RPM bounds.
        /// </summary>
        [Category("No Trim Zone"), DisplayName("Don't Trim RPM Low"), Description("The lower RPM bound to the non-trimmed area.")]
        public UInt16 DontTrimRPMLow { get; set; }
        /// <summary>
        /// Gets or sets the no trim upper RPM bounds.
        /// </summary>
        [Category("No Trim Zone"), DisplayName("Don't Trim RPM High"), Description("The upper RPM bound to the non-trimmed area.")]
        public UInt16 DontTrimRPMHigh { get; set; }
        /// <summary>
        /// Gets or sets the no trim lower TPS bounds.
        /// </summary>
        [Category("No Trim Zone"), DisplayName("Don't Trim TPS Low"), Description("The lower TPS bound to the non-trimmed area.")]
        public Single DontTrimTPSLow { get; set; }
        /// <summary>
        /// Gets or sets the no trim upper TPS bounds.
        /// </summary>
        [Category("No Trim Zone"), DisplayName("Don't Trim TPS High"), Description("The upper TPS bound to the non-trimmed area.")]
        public Single DontTrimTPSHigh { get; set; }

        /// <summary>
        /// Gets or sets the default action expectation of the user page
        /// </summary>
        public override void Default()
        {
            // Only Size is set here. The trims, RPM points and no-trim bounds keep their current
            // values.
            this.Size               = GlobalTrim.DefaultSize;
        }
        /// <summary>
        /// Converts the binary representation to this configuration.
        /// This is called for each data page that is read.
        /// It is ordered LSB.
        /// This is primarily derived from the binary configuration where the device address is the beginning of the configuration.
        /// </summary>
        /// <param name="data"></param>
        public override void DeserializeBinary(byte[] data)
        {
            // ignore the size
            this.RPMLow             = data.Length >= 6 ? BitConverter.ToUInt16(data, 4) : (ushort)0;
            // The gates here use data.Length rather than Size, so a short page zeroes only the
            // fields past its end. The Size bytes at offset 0 are skipped. RPMWidth sits at offset
            // 6, between RPMLow and RPMHigh, even though the properties are declared in a
            // different order.
            this.RPMWidth           = data.Length >= 8 ? BitConverter.ToUInt16(data, 6) : (ushort)0;
            this.RPMHigh            = data.Length >= 10 ? BitConverter.ToUInt16(data, 8) : (ushort)0;
            // Adjustments are stored as signed hundredths. For example, a raw value of 125 reads
            // as 1.25 and -350 reads as -3.5, and the range is -327.68 to 327.67.
            this.AdjustmentLow      = data.Length >= 12 ? (float)Math.Round(BitConverter.ToInt16(data, 10) / 100f, 2) : 0f;
            this.AdjustmentMid      = data.Length >= 14 ? (float)Math.Round(BitConverter.ToInt16(data, 12) / 100f, 2) : 0f;
            this.AdjustmentHigh     = data.Length >= 16 ? (float)Math.Round(BitConverter.ToInt16(data, 14) / 100f, 2) : 0f;
            this.DontTrimRPMLow     = data.Length >= 18 ? BitConverter.ToUInt16(data, 16) : (ushort)0;
            this.DontTrimRPMHigh    = data.Length >= 20 ? BitConverter.ToUInt16(data, 18) : (ushort)0;
            // TPS bounds are stored as unsigned tenths. For example, a raw value of 455 reads as
            // 45.5, with a range of 0 to 6553.5.
            this.DontTrimTPSLow     = data.Length >= 22 ? (float)Math.Round(BitConverter.ToUInt16(data, 20) / 10f, 1) : 0f;
            this.DontTrimTPSHigh    = data.Length >= 24 ? (float)Math.Round(BitConverter.ToUInt16(data, 22) / 10f, 1) : 0f;
            // The single mode byte at offset 24 is the last field. A page shorter than 25 bytes
            // falls back to Disabled.
            this.Mode               = data.Length >= 25 ?  (GlobalTrimMode)data[24] : GlobalTrimMode.Disabled;
        }
        /// <summary>
        /// Converts this configuration to a binary representation.
        /// This is called for each data page that is compiled.
        /// It is ordered LSB.
        /// This is primarily derived from the binary configuration where the device address is the beginning of the configuration.
        /// </summary>
        /// <returns>An array of bytes.</returns>
        public override byte[] SerializeBinary()
        {
            // DefaultSize is 25 (0x19), which covers offset 24 for the mode byte. The buffer
            // length does not follow Size.
            byte[] binary = new byte[GlobalTrim.DefaultSize];

            BitConverter.GetBytes(this.Size).CopyTo(binary, 0);
            BitConverter.GetBytes(this.RPMLow).CopyTo(binary, 4);
            BitConverter.GetBytes(this.RPMWidth).CopyTo(binary, 6);
            BitConverter.GetBytes(this.RPMHigh).CopyTo(binary, 8);
            // The value is scaled to hundredths before it is cast. For example, 1.25 becomes 125
            // and -3.5 becomes -350. Only results from -32768 to 32767 survive the round trip.
            BitConverter.GetBytes(((Int16)Math.Round(this.AdjustmentLow*100f, 2))).CopyTo(binary, 10);
            BitConverter.GetBytes(((Int16)Math.Round(this.AdjustmentMid*100f, 2))).CopyTo(binary, 12);
            BitConverter.GetBytes(((Int16)Math.Round(this.AdjustmentHigh*100f, 2))).CopyTo(binary, 14);
            BitConverter.GetBytes(this.DontTrimRPMLow).CopyTo(binary, 16);
            BitConverter.GetBytes(this.DontTrimRPMHigh).CopyTo(binary, 18);
            // The value is scaled to tenths before it is cast. For example, 45.5 becomes 455. Only
            // results from 0 to 65535 survive the round trip.
            BitConverter.GetBytes(((UInt16)Math.Round(this.DontTrimTPSLow*10f, 1))).CopyTo(binary, 20);
            BitConverter.GetBytes(((UInt16)Math.Round(this.DontTrimTPSHigh*10f, 1))).CopyTo(binary, 22);
            // The enum is written as one byte, so only values 0 to 255 keep their meaning when
            // read back.
            binary[24]      = (byte)this.Mode;

            // The result is 25 bytes. Offsets must stay in step with DeserializeBinary.
            return binary;
        }

        /// <summary>
        /// The default size.
        /// </summary>
        public const UInt32                 DefaultSize     = 0x00000019U;
    }
}
