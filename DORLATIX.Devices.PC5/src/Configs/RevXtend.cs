/*
 * Maps the PC5 rev x-tend settings to and from a fixed 45-byte block and exposes them as editable
 * properties. SerializeBinary writes the fields at fixed offsets, with the ten fuel-correction
 * entries packed as consecutive 3-byte slices produced by RevXtendTableEntry. DeserializeBinary
 * reads the same offsets back and accepts buffers shorter than 45 bytes. The flag bits live in a
 * RevXtendFlags object whose Value travels as one 32-bit word. The constructor must run before
 * either method, because it creates the Flags and table-entry objects that both methods use.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// Configuration that specifies the flags and constants for the Rev x-tend feature.
	/// </summary>
	[DisplayName("Rev Xtend"), ConfigurationDisplayPath("User\\Features")]
	public sealed class RevXtend : BinaryConfiguration
	{
        /// <summary>
        /// Total length of the serialized block: 15 bytes of header and scalar fields plus ten
        /// 3-byte correction entries (15 + 10 × 3 = 45). SerializeBinary allocates exactly this
        /// many bytes.
        /// </summary>
        public const UInt32 DefaultSize = 45;

        #region Properties

        /// <summary>
        /// SerializeBinary writes it as four bytes at offset 0. DeserializeBinary starts at offset
        /// 4 and does not read it back, so it keeps the value it already had, such as the one set
        /// by Default.
        /// </summary>
        [Category("Version"), DisplayName("Size")]
        [Description("The size in bytes of the rev x-tend configuration.")]
        public UInt32 Size { get; set; }

        /// <summary>
        /// Only this class can assign it, and it does so once, in the constructor.
        /// DeserializeBinary writes into its Value rather than replacing the object, so a reference
        /// to it stays current after a load.
        /// </summary>
        [Category("Flags"), DisplayName("Flags")]
        [Description("The flags of various enables/disables for the rev x-tend configuration.")]
        [TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
        [ReadOnly(true)]
        public RevXtendFlags Flags { get; private set; }

        /// <summary>
        /// The two hysteresis values are stored as two bytes each, at offsets 8–9 and 10–11,
        /// followed by TakeoverRPM at 12–13.
        /// </summary>
        [Category("RPM"), DisplayName("Hysteresis RPM")]
        [Description("The amount of hysteresis in units of RPM between entering an exiting rev x-tend.")]
        public UInt16 HysteresisRPM { get; set; }
        
        [Category("RPM"), DisplayName("VR Hysteresis RPM")]
        [Description("The amount of hysteresis in units of RPM between entering an exiting the VR spoofing part of rev x-tend.")]
        public UInt16 VRHysteresisRPM { get; set; }

        [Category("RPM"), DisplayName("Takeover RPM")]
        [Description("The RPM to takeover and enter rev-xtend. (ExitRPM = TakeoverRPM - HysteresisRPM)")]
        public UInt16 TakeoverRPM { get; set; }

        /// <summary>
        /// Stored as one byte at offset 14. The signed value is reinterpreted bit for bit, so -5 is
        /// written as 251 and read back as -5.
        /// </summary>
        [Category("Fuel"), DisplayName("Fuel Scalar")]
        [Description("The percentage of fuel to add in rev x-tend for every 1000 rpm above TakeoverRPM.")]
        public SByte FuelScalar { get; set; }

        /// <summary>
        /// Each correction entry occupies three bytes. Entry n starts at offset 15 + 3 × (n − 1),
        /// so entry 1 fills 15–17 and entry 10 fills 42–44.
        /// </summary>
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 1")]
        [Description("The first fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection1 { get; private set; }

        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 2")]
        [Description("The second fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection2 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 3")]
        [Description("The third fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection3 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 4")]
        [Description("The fourth fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection4 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 5")]
        [Description("The fifth fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection5 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 6")]
        [Description("The sixth fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection6 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 7")]
        [Description("The seventh fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection7 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 8")]
        [Description("The eighth fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection8 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 9")]
        [Description("The ninth fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection9 { get; private set; }
        
        [Category("Fuel Correction Table"), DisplayName("Fuel Correction 10")]
        [Description("The tenth fuel correction to apply to correct for throttle position changes after takeover.")]
        [ReadOnly(true)]
        public RevXtendTableEntry FuelCorrection10 { get; private set; }

        [Category("Feature Key"), DisplayName("Feature Key")]
        [Description("The Feature Key enabling RevXtend.")]
        public String FeatureKey { get; set; }

        #endregion

        #region Constructors

	    /// <summary>
        /// Constructor: Creates a new default rev x-tend configuration.
        /// </summary>
        public RevXtend()
        {
            // All eleven nested objects are created here and never replaced. DeserializeBinary
            // only fills them, so an entry that a short buffer does not reach keeps the values it
            // started with here.
            Flags = new RevXtendFlags();
            FuelCorrection1 = new RevXtendTableEntry();
            FuelCorrection2 = new RevXtendTableEntry();
            FuelCorrection3 = new RevXtendTableEntry();
            FuelCorrection4 = new RevXtendTableEntry();
            FuelCorrection5 = new RevXtendTableEntry();
            FuelCorrection6 = new RevXtendTableEntry();
            FuelCorrection7 = new RevXtendTableEntry();
            FuelCorrection8 = new RevXtendTableEntry();
            FuelCorrection9 = new RevXtendTableEntry();
            FuelCorrection10 = new RevXtendTableEntry();

            // Registers the Flags property name in the ReadOnlyProperties collection inherited
            // from the base class.
            ReadOnlyProperties.Add("Flags");
        }
        #endregion

        #region Methods

        /// <summary>
        /// Resets this configuration to its default state.
        /// </summary>
        public override void Default()
        {
            // Only Size is reset. Flags, RPM values, the fuel scalar and the correction entries
            // keep their current values.
            this.Size = RevXtend.DefaultSize;
        }

        /// <summary>
        /// Deserializes the configuration from a binary data buffer.
        /// </summary>
        /// <param name="data">The byte buffer containing the binary data.</param>
        public override void DeserializeBinary(byte[] data)
        {
            // Each scalar is read only if the buffer reaches its last byte; otherwise it is set to
            // zero. For example, a 13-byte buffer gives TakeoverRPM = 0 and FuelScalar = 0, while
            // HysteresisRPM and VRHysteresisRPM still come from offsets 8 and 10. Multi-byte
            // values go through BitConverter, so the byte order follows the host.
            Flags.Value = data.Length >= 8 ? BitConverter.ToUInt32(data, 4) : 0;
            HysteresisRPM = data.Length >= 10 ? BitConverter.ToUInt16(data, 8) : (UInt16)0;
            VRHysteresisRPM = data.Length >= 12 ? BitConverter.ToUInt16(data, 10) : (UInt16)0;
            TakeoverRPM = data.Length >= 14 ? BitConverter.ToUInt16(data, 12) : (UInt16)0;
            FuelScalar = data.Length >= 15 ? (SByte)data[14] : (SByte)0;
            
            // One 3-byte scratch buffer is reused for all ten entries. Each entry parses it in its
            // DeserializeBinary call before the next Array.Copy overwrites it.
            var entryBuffer = new Byte[3];

            // Unlike the scalars, an entry whose three bytes are not all present is skipped rather
            // than zeroed, so it keeps its previous contents. Each threshold is the entry's end
            // offset plus one. For example, entry 3 needs bytes 21–23 and therefore a length of at
            // least 24.
            if (data.Length >= 18)
            {
                Array.Copy(data, 15, entryBuffer, 0, 3);
                FuelCorrection1.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 21)
            {
                Array.Copy(data, 18, entryBuffer, 0, 3);
                FuelCorrection2.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 24)
            {
                Array.Copy(data, 21, entryBuffer, 0, 3);
                FuelCorrection3.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 27)
            {
                Array.Copy(data, 24, entryBuffer, 0, 3);
                FuelCorrection4.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 30)
            {
                Array.Copy(data, 27, entryBuffer, 0, 3);
                FuelCorrection5.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 33)
            {
                Array.Copy(data, 30, entryBuffer, 0, 3);
                FuelCorrection6.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 36)
            {
                Array.Copy(data, 33, entryBuffer, 0, 3);
                FuelCorrection7.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 39)
            {
                Array.Copy(data, 36, entryBuffer, 0, 3);
                FuelCorrection8.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 42)
            {
                Array.Copy(data, 39, entryBuffer, 0, 3);
                FuelCorrection9.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 45)
            {
                Array.Copy(data, 42, entryBuffer, 0, 3);
                FuelCorrection10.DeserializeBinary(entryBuffer);
            }
        }

        /// <summary>
        /// Serializes the configuration to a binary data buffer.
        /// </summary>
        /// <returns>The binary data representation of the configuration.</returns>
        public override byte[] SerializeBinary()
        {
            // The length is fixed at DefaultSize and does not depend on the Size property, which
            // is only written as data at offset 0.
            var data = new Byte[RevXtend.DefaultSize];

            BitConverter.GetBytes(Size).CopyTo(data, 0);
            // These offsets must match the ones DeserializeBinary reads: flags at 4–7, hysteresis
            // at 8–9, VR hysteresis at 10–11, takeover at 12–13 and fuel scalar at 14.
            BitConverter.GetBytes(Flags.Value).CopyTo(data, 4);
            BitConverter.GetBytes(HysteresisRPM).CopyTo(data, 8);
            BitConverter.GetBytes(VRHysteresisRPM).CopyTo(data, 10);
            BitConverter.GetBytes(TakeoverRPM).CopyTo(data, 12);
            data[14] = (Byte)FuelScalar;

            // Each RevXtendTableEntry returns a 3-byte array, which lands at 15 + 3 × (n − 1).
            // This keeps the ten slots back to back, ending at byte 44.
            FuelCorrection1.SerializeBinary().CopyTo(data, 15);
            FuelCorrection2.SerializeBinary().CopyTo(data, 18);
            FuelCorrection3.SerializeBinary().CopyTo(data, 21);
            FuelCorrection4.SerializeBinary().CopyTo(data, 24);
            FuelCorrection5.SerializeBinary().CopyTo(data, 27);
            FuelCorrection6.SerializeBinary().CopyTo(data, 30);
            FuelCorrection7.SerializeBinary().CopyTo(data, 33);
            FuelCorrection8.SerializeBinary().CopyTo(data, 36);
            FuelCorrection9.SerializeBinary().CopyTo(data, 39);
            FuelCorrection10.SerializeBinary().CopyTo(data, 42);

            return data;
        }

        #endregion
    }

    /// <summary>
    /// Tiny wrapper on specifying a flag group for the PC-5 RevXtend
    /// </summary>
    public sealed class RevXtendFlags : ConfigurationFlagGroupU32
	{
		#region Constructors

		/// <summary>
		/// Constructor: Creates a rev x-tend flags object using no flags.
		/// </summary>
		public RevXtendFlags() : base()
		{
		}

		/// <summary>
		/// Constructor: Creates a rev x-tend flags object from a byte representation.
		/// </summary>
		/// <param name="value">The byte representation of the flags.</param>
		public RevXtendFlags(byte value)
			: base((UInt32)value)
		{
		}

        #endregion

        #region Properties

        /// <summary>
        /// Uses flag index 0 of the 32-bit word; FuelCorrection uses index 1. No other index is
        /// exposed by this class.
        /// </summary>
        [DisplayName("Fuel Scalar"),]
        [Description("Specifies whether the fuel scalar should be used during rex x-tend.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Boolean FuelScalar
        {
            get { return GetFlag(0); }
            set { SetFlag(0, value); }
        }

        [DisplayName("Fuel Correction")]
        [Description("Specifies whetehr the fuel correction table should be used during rex x-tend.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Boolean FuelCorrection
        {
            get { return GetFlag(1); }
            set { SetFlag(1, value); }
        }


        #endregion
    }

    /// <summary>
    /// Represents one fuel-correction row as three bytes: a 16-bit throttle position counted in
    /// tenths of a percent, followed by a one-byte factor. RevXtend owns ten of these and places
    /// each one at its own offset.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class RevXtendTableEntry : BinaryConfiguration
    {
        #region Properties

        /// <summary>
        /// Held as a float but stored with one decimal place. Because the stored form is an
        /// unsigned 16-bit count of tenths, the values that can be represented run from 0 to
        /// 6553.5.
        /// </summary>
        [DisplayName("Throttle Postion")]
        [Description("The throttle position percentage used for the correction.")]
        [TypeConverter(typeof(FloatPercentTypeConverter))]
        public Single ThrottlePosition { get; set; }

        /// <summary>
        /// Stored unchanged in byte 2 of the entry, so its range is 0–255.
        /// </summary>
        [DisplayName("Factor")]
        [Description("The percentage factor to adjust the fuel output.")]
        public Byte Factor { get; set; }

        #endregion

        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// Reads only the first three bytes, so the caller must pass at least three. For example, a
        /// stored count of 453 gives 453 / 10 = 45.3, and Math.Round to one decimal removes float
        /// noise such as 45.2999.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            ThrottlePosition = (Single)Math.Round((Single)BitConverter.ToUInt16(data, 0) / 10f, 1);
            Factor = data[2];
        }

        public override byte[] SerializeBinary()
        {
            var data = new Byte[3];

            // Adding 0.05 before the truncating cast rounds to the nearest tenth. For example,
            // 45.26 becomes (45.26 + 0.05) × 10 = 453.1, which truncates to 453 and reads back as
            // 45.3.
            BitConverter.GetBytes((UInt16)((ThrottlePosition + .05f) * 10f)).CopyTo(data, 0);

            data[2] = Factor;

            return data;
        }

        #endregion
    }
}
