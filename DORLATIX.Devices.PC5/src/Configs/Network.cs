/*
 * Maps a fixed 23-byte network block to typed properties and back: bytes 0-3 hold Size, bytes 4-7
 * and 8-11 hold the two SFM mode words, byte 12 holds the device count, and bytes 13-22 hold one
 * identifier byte per device slot. DeserializeBinary fills each field only when the array is long
 * enough to contain it and uses zero otherwise. SerializeBinary always emits exactly DefaultSize
 * bytes using the same offsets. The SFM words live in the NetworkSFMMode instance created once by
 * the constructor, which both the binary methods and the MapPosition properties index into.
 * getDevicesAsArray and isPoisitionAdvanced read that state back as a device list and as a
 * per-position bit test.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// The single devices with which the PC5 can communicate.
    /// </summary>
    [DisplayName("Network")]
    [DORLATIX.Devices.Configs.Design.ConfigurationDisplayPath("System\\Setup")]
	public sealed class Network : DORLATIX.Devices.Configs.BinaryConfiguration
	{
        #region Properties

        /// <summary>
        /// The default value for the 'Size' setting.
        /// </summary>
        public const uint DefaultSize = 23;

        /// <summary>
        /// The size in bytes of the network configuration.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the network configuration.")]
        public uint Size { get; set; }

        /// <summary>
        /// Holds the number of devices that are contained in the network.
        /// </summary>
        [Category("Devices")]
        [DisplayName("Number of Devices")]
        [Description("The number of devices contained within the network.")]
        public byte NumberOfDevices { get; set; }

        /// <summary>
        /// Holds the sfm mode for map position 0-63
        /// </summary>
        [Category("Mode")]
        [DisplayName("SFM Mode")]
        [Description("The mapping mode for SFM (advanced/basic) for the 0-63 map positions.")]
        [ReadOnly(true)]
        [TypeConverter(typeof(BlankExpandableObjectConverter))]
        public NetworkSFMMode SFMMode { get; private set; }

        /// <summary>
        /// Device1 to Device10 are fixed slots at bytes 13 to 22; NumberOfDevices, not these
        /// values, decides how many slots getDevicesAsArray returns.
        /// </summary>
        [Category("Devices")]
        [DisplayName("Device 1")]
        [Description("The first device contained within the network.")]
        public NetworkDeviceId Device1 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 2")]
        [Description("The second device contained within the network.")]
        public NetworkDeviceId Device2 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 3")]
        [Description("The third device contained within the network.")]
        public NetworkDeviceId Device3 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 4")]
        [Description("The fourth device contained within the network.")]
        public NetworkDeviceId Device4 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 5")]
        [Description("The fifth device contained within the network.")]
        public NetworkDeviceId Device5 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 6")]
        [Description("The sixth device contained within the network.")]
        public NetworkDeviceId Device6 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 7")]
        [Description("The seventh device contained within the network.")]
        public NetworkDeviceId Device7 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 8")]
        [Description("The eighth device contained within the network.")]
        public NetworkDeviceId Device8 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 9")]
        [Description("The ninth device contained within the network.")]
        public NetworkDeviceId Device9 { get; set; }

        [Category("Devices")]
        [DisplayName("Device 10")]
        [Description("The tenth device contained within the network.")]
        public NetworkDeviceId Device10 { get; set; }

        #endregion Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Network"/> class.
        /// </summary>
        public Network()
		{
            // SFMMode has a private setter, so this is its only instance; DeserializeBinary writes
            // into its Values rather than replacing it, so anything already holding the object
            // sees the loaded words.
            this.SFMMode = new NetworkSFMMode();

            // Every slot starts as None, so a fresh instance serializes None into all ten device
            // bytes until devices are assigned.
            this.Device1 = NetworkDeviceId.None;
            this.Device2 = NetworkDeviceId.None;
            this.Device3 = NetworkDeviceId.None;
            this.Device4 = NetworkDeviceId.None;
            this.Device5 = NetworkDeviceId.None;
            this.Device6 = NetworkDeviceId.None;
            this.Device7 = NetworkDeviceId.None;
            this.Device8 = NetworkDeviceId.None;
            this.Device9 = NetworkDeviceId.None;
            this.Device10 = NetworkDeviceId.None;
        }

        #endregion Public Constructors

        #region Methods

        /// <summary>
        /// Resets this instance to its default state.
        /// </summary>
        public override void Default()
		{
            // Only Size is reset here; the SFM words, the device count and the device slots keep
            // whatever values they already held.
            this.Size = Network.DefaultSize;
		}

		/// <summary>
		/// Deserializes the specified data arrary to the properties of this instance.
		/// </summary>
		/// <param name="data">The array to deserialize.</param>
		public override void DeserializeBinary(byte[] data)
		{
			// Size at bytes 0-3 is not read here and keeps its current value. Each field is read
			// only if data reaches its last byte; for example, a 10-byte array gives the first SFM
			// word from bytes 4-7 but zero for the second word, since 10 < 12.
			this.SFMMode.Values[(int)SFMMode0To31Index.Values] = data.Length >= 8 ? BitConverter.ToUInt32(data, 4) : 0;
			this.SFMMode.Values[(int)SFMMode32To63Index.Values] = data.Length >= 12 ? BitConverter.ToUInt32(data, 8) : 0;
			// The count is stored as read and is not compared with the number of filled device
			// slots.
			this.NumberOfDevices = data.Length >= 13 ? data[12] : (byte)0;

            // Slot k comes from byte 12+k when the array has at least 13+k bytes; shorter input
            // yields the enum value 0 for that slot rather than keeping its previous value.
            this.Device1 = (NetworkDeviceId)(data.Length >= 14 ? data[13] : (byte)0);
            this.Device2 = (NetworkDeviceId)(data.Length >= 15 ? data[14] : (byte)0);
            this.Device3 = (NetworkDeviceId)(data.Length >= 16 ? data[15] : (byte)0);
            this.Device4 = (NetworkDeviceId)(data.Length >= 17 ? data[16] : (byte)0);
            this.Device5 = (NetworkDeviceId)(data.Length >= 18 ? data[17] : (byte)0);
            this.Device6 = (NetworkDeviceId)(data.Length >= 19 ? data[18] : (byte)0);
            this.Device7 = (NetworkDeviceId)(data.Length >= 20 ? data[19] : (byte)0);
            this.Device8 = (NetworkDeviceId)(data.Length >= 21 ? data[20] : (byte)0);
            this.Device9 = (NetworkDeviceId)(data.Length >= 22 ? data[21] : (byte)0);
            this.Device10 = (NetworkDeviceId)(data.Length >= 23 ? data[22] : (byte)0);
        }

        /// <summary>
        /// Serializes the properites of this instance to an array.
        /// </summary>
        public override byte[] SerializeBinary()
		{
			// The buffer length comes from DefaultSize, not from the Size property, so the output
			// is always 23 bytes even when Size holds another number.
			Byte[] result = new Byte[(int)Network.DefaultSize];

			// BitConverter uses the machine's byte order, which matches the reads in
			// DeserializeBinary on the same platform.
			BitConverter.GetBytes(this.Size).CopyTo(result, 0);
			BitConverter.GetBytes(this.SFMMode.Values[(int)SFMMode0To31Index.Values]).CopyTo(result, 4);
			BitConverter.GetBytes(this.SFMMode.Values[(int)SFMMode32To63Index.Values]).CopyTo(result, 8);

			// The count is written unchanged; nothing here keeps it consistent with how many
			// device slots are filled.
			result[12] = this.NumberOfDevices;

			// Each identifier is narrowed to one byte by the cast, mirroring the single byte read
			// per slot in DeserializeBinary.
			result[13] = (byte)this.Device1;
			result[14] = (byte)this.Device2;
			result[15] = (byte)this.Device3;
			result[16] = (byte)this.Device4;
			result[17] = (byte)this.Device5;
			result[18] = (byte)this.Device6;
			result[19] = (byte)this.Device7;
			result[20] = (byte)this.Device8;
			result[21] = (byte)this.Device9;
			result[22] = (byte)this.Device10;

			return result;
		}

        #endregion Methods

        #region Public Methods

        /// <summary>
        /// Returns an array containing all configured devices.
        /// <para>So if there are 3 devices: Device1, Device2 and Device3, the array is as follows:</para>
        /// <para>returnValue[0] = Device1</para>
        /// <para>returnValue[1] = Device2</para>
        /// <para>returnValue[2] = Device3</para>
        /// </summary>
        /// <param name="network">The network configuration with the number devices and device types populated.</param>
        /// <returns>An array containing all configured devices.</returns>
        public static NetworkDeviceId[] getDevicesAsArray(Network network)
        {
            // The result stays null when network is null or has no devices, so callers must check
            // for null rather than for an empty array.
            NetworkDeviceId[] deviceArray = null;

            if (network != null && network.NumberOfDevices > 0)
            {
                // The array length is NumberOfDevices itself, so a count above 10 leaves the extra
                // entries at the enum's zero value. For a count of 3, the checks below fill
                // indices 0-2 from Device1 to Device3 and skip the rest.
                deviceArray = new NetworkDeviceId[network.NumberOfDevices];

                deviceArray[0] = network.Device1;
                if (network.NumberOfDevices > 1) { deviceArray[1] = network.Device2; }
                if (network.NumberOfDevices > 2) { deviceArray[2] = network.Device3; }
                if (network.NumberOfDevices > 3) { deviceArray[3] = network.Device4; }
                if (network.NumberOfDevices > 4) { deviceArray[4] = network.Device5; }
                if (network.NumberOfDevices > 5) { deviceArray[5] = network.Device6; }
                if (network.NumberOfDevices > 6) { deviceArray[6] = network.Device7; }
                if (network.NumberOfDevices > 7) { deviceArray[7] = network.Device8; }
                if (network.NumberOfDevices > 8) { deviceArray[8] = network.Device9; }
                if (network.NumberOfDevices > 9) { deviceArray[9] = network.Device10; }
            }

            return deviceArray;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Holds the two 32-bit SFM mask words in the base class's Values array; Network serializes
    /// these words, and the MapPosition properties expose them for editing.
    /// </summary>
    public class NetworkSFMMode : DORLATIX.Devices.Configs.ConfigurationFlagGroupArrayU32
    {
        /// <summary>
        /// Passes SFMModeId.Count to the base class; this is the constructor that Network uses.
        /// </summary>
        public NetworkSFMMode() : base((int)SFMModeId.Count) { }

        public NetworkSFMMode(byte value) : base(value) { }

        #region Properties

        /// <summary>
        /// Reads and writes the same Values slot that Network stores at bytes 4-7.
        /// </summary>
        [DisplayName("Map Position 0 to 31")]
        [Description("Enables/Disables the sfm advanced mode for map position 0-31.")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public UInt32 MapPosition0to31
        {
            get { return this.Values[(int)SFMMode0To31Index.Values]; }
            set { this.Values[(int)SFMMode0To31Index.Values] = value; }
        }

        /// <summary>
        /// Backed by the Values slot that Network stores at bytes 8-11.
        /// </summary>
        [DisplayName("Map Position 31 to 63")]
        [Description("Enables/Disables the sfm advanced mode for map position 31-63.")]
        [TypeConverter(typeof(UInt32HexTypeConverter))]
        public UInt32 MapPosition31to63
        {
            get { return this.Values[(int)SFMMode32To63Index.Values]; }
            set { this.Values[(int)SFMMode32To63Index.Values] = value; }
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns true if the current position is in sfm advanced mode, otherwise false.
        /// </summary>
        public static bool isPoisitionAdvanced(NetworkSFMMode mode, int position)
        {
            bool isAdvanced = false;

            // Positions below SFMModeId.FlagCount test bit 'position' of the first word. For
            // example, position 3, when below FlagCount and with MapPosition0to31 = 0x8, gives 0x8
            // & (1 << 3) = 0x8, which is nonzero, so the result is true.
            if (position < (int)SFMModeId.FlagCount && (mode.MapPosition0to31 & (1 << position)) != 0)
            {
                isAdvanced = true;
            }

            // Positions from FlagCount up to, but not including, Count subtract FlagCount to find
            // the bit in the second word. Positions at or beyond Count match neither test, so the
            // method returns false.
            if (position >= (int)SFMModeId.FlagCount && position < (int)SFMModeId.Count && (mode.MapPosition31to63 & (1 << (position - (int)SFMModeId.FlagCount))) != 0)
            {
                isAdvanced = true;
            }

            return isAdvanced;
        }

        #endregion
    }
}
