using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// A extra start fuel configuration.
    /// </summary>
    [DisplayName("Start Fuel")]
    [ConfigurationDisplayPath("User\\Features")]
    public sealed class StartFuel : BinaryConfiguration
    {
        #region Constants

        /// <summary>
        /// 4 bytes of Size, Mode, 4 bytes of Time, Adjustment, NumTranslations, then ten 3-byte
        /// entries: 11 + 30 = 41.
        /// </summary>
        public const uint DefaultSize = 41;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the size of the binary data.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the start fuel configuration.")]
        public uint Size { get; set; }

        /// <summary>
        /// Gets and sets the mode that determines the method of operation.
        /// </summary>
        [Category("Mode")]
        [DisplayName("Mode")]
        [Description("The mode to determine the method of operation.")]
        public StartFuelMode Mode { get; set; }

        /// <summary>
        /// Gets and sets the time in seconds after a start to apply the fuel adjustment.
        /// </summary>
        [Category("Runtime")]
        [DisplayName("Time")]
        [Description("The time in seconds after a start to apply the specified fuel adjustment.")]
        public float Time { get; set; }

        /// <summary>
        /// Gets and sets the fuel adjustment applied until run time exceeds the time setting.
        /// </summary>
        [Category("Runtime")]
        [DisplayName("Adjustment")]
        [Description("The fuel adjustment to apply until run time exceeds the Time setting.")]
        public sbyte Adjustment { get; set; }

        /// <summary>
        /// Gets and sets the number of valid translations in the translation table.  Only this
        /// number of translations will be caclucated/used, additional translations in that table
        /// will not overwrite previous or invalid ones but will be ignored.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Number of Translations")]
        [Description("The number of translations used to translate engine temperature into a specified fuel adjustment.")]
        public byte NumTranslations{ get; set; }

        /// <summary>
        /// Gets and sets the first translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 1")]
        [Description("The first translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature1 { get; private set; }

        /// <summary>
        /// Gets and sets the second translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 2")]
        [Description("The second translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature2 { get; private set; }

        /// <summary>
        /// Gets and sets the third translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 3")]
        [Description("The third translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature3 { get; private set; }

        /// <summary>
        /// Gets and sets the fourth translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 4")]
        [Description("The fourth translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature4 { get; private set; }

        /// <summary>
        /// Gets and sets the fifth translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 5")]
        [Description("The fifth translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature5 { get; private set; }

        /// <summary>
        /// Gets and sets the sixth translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 6")]
        [Description("The sixth translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature6 { get; private set; }

        /// <summary>
        /// Gets and sets the seventh translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 7")]
        [Description("The seventh translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature7 { get; private set; }

        /// <summary>
        /// Gets and sets the eighth translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 8")]
        [Description("The eighth translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature8 { get; private set; }

        /// <summary>
        /// Gets and sets the ninth translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 9")]
        [Description("The ninth translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature9 { get; private set; }

        /// <summary>
        /// Gets and sets the tenth translation fuel and temp set.
        /// </summary>
        [Category("Start Fuel Engine Temperature Translation Table")]
        [DisplayName("Translation 10")]
        [Description("The tenth translation fuel adjustment and temperature set.")]
        [ReadOnly(true)]
        public StartFuelTableEntry EngineTemperature10 { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a start fuel configuration object.
        /// </summary>
        public StartFuel()
        {
            EngineTemperature1 = new StartFuelTableEntry();
            EngineTemperature2 = new StartFuelTableEntry();
            EngineTemperature3 = new StartFuelTableEntry();
            EngineTemperature4 = new StartFuelTableEntry();
            EngineTemperature5 = new StartFuelTableEntry();
            EngineTemperature6 = new StartFuelTableEntry();
            EngineTemperature7 = new StartFuelTableEntry();
            EngineTemperature8 = new StartFuelTableEntry();
            EngineTemperature9 = new StartFuelTableEntry();
            EngineTemperature10 = new StartFuelTableEntry();
        }

        #endregion
                     
        #region Configuration Methods

        /// <summary>
        /// Sets the configuration instance to use default values.
        /// </summary>
        public override void Default()
        {
            // Only Size is reset. Mode, Time and the table entries are left as they are.
            Size = DefaultSize;
        }

        #endregion

        #region Serializing Methods

        /// <summary>
        /// Deserializes into this configuration from binary into the nested properties of instance.
        /// </summary>
        /// <param name="data">The binary data that contains the data used to deserialize.</param>
        public override void DeserializeBinary(byte[] data)
        {
            // Bytes 0-3 hold Size, which is not read back. A field read from a buffer too short to
            // hold it stays at zero.
            Mode = (StartFuelMode)(data.Length >= 5 ? data[4] : 0);
            // Time is stored in milliseconds, so a raw 2500 becomes 2.5 seconds.
            Time = data.Length >= 9 ? (float)Math.Round(BitConverter.ToUInt32(data, 5) / 1000f, 3) : 0;
            // Reinterprets the byte as signed, so 0xF6 becomes -10.
            Adjustment = data.Length >= 10 ? (sbyte)data[9] : (sbyte)0;
            NumTranslations = data.Length >= 11 ? data[10] : (byte)0;

            // This one scratch buffer is reused for every entry. That works only as long as each
            // entry reads its values during DeserializeBinary and keeps no reference to the array.
            byte[] entry = new byte[3];

            // Each entry is read only when all 3 of its bytes are present. Entries beyond the end
            // of the buffer keep their earlier values rather than being cleared, unlike the scalar
            // fields above.
            if (data.Length >= 14)
            {
                Array.Copy(data, 11, entry, 0, 3);
                EngineTemperature1.DeserializeBinary(entry);
            }

            if (data.Length >= 17)
            {
                Array.Copy(data, 14, entry, 0, 3);
                EngineTemperature2.DeserializeBinary(entry);
            }

            if (data.Length >= 20)
            {
                Array.Copy(data, 17, entry, 0, 3);
                EngineTemperature3.DeserializeBinary(entry);
            }

            if (data.Length >= 23)
            {
                Array.Copy(data, 20, entry, 0, 3);
                EngineTemperature4.DeserializeBinary(entry);
            }

            if (data.Length >= 26)
            {
                Array.Copy(data, 23, entry, 0, 3);
                EngineTemperature5.DeserializeBinary(entry);
            }

            if (data.Length >= 29)
            {
                Array.Copy(data, 26, entry, 0, 3);
                EngineTemperature6.DeserializeBinary(entry);
            }

            if (data.Length >= 32)
            {
                Array.Copy(data, 29, entry, 0, 3);
                EngineTemperature7.DeserializeBinary(entry);
            }

            if (data.Length >= 35)
            {
                Array.Copy(data, 32, entry, 0, 3);
                EngineTemperature8.DeserializeBinary(entry);
            }

            if (data.Length >= 38)
            {
                Array.Copy(data, 35, entry, 0, 3);
                EngineTemperature9.DeserializeBinary(entry);
            }

            if (data.Length >= 41)
            {
                Array.Copy(data, 38, entry, 0, 3);
                EngineTemperature10.DeserializeBinary(entry);
            }
        }
        
        /// <summary>
        /// Serializes the class instance and all nest configuration objects into binary.
        /// </summary>
        /// <returns>The serialized binary data of this instance.</returns>
        public override byte[] SerializeBinary()
        {
            // Always 41 bytes, with all ten entries written whatever NumTranslations says.
            byte[] data = new byte[DefaultSize];

            BitConverter.GetBytes(Size).CopyTo(data, 0);
            data[4] = (byte)Mode;
            // Adding 0.0005 before the truncating cast rounds to the nearest millisecond, so
            // 2.4996 s packs as 2500. A negative Time gives an undefined value when it is cast to
            // uint.
            BitConverter.GetBytes((uint)((Time + 0.0005f) * 1000.0f)).CopyTo(data, 5);
            data[9] = (byte)Adjustment;
            data[10] = NumTranslations;
            // Each entry must serialize to exactly 3 bytes. A longer one would overrun into the
            // next slot or past the end, and CopyTo would throw at the last slot.
            EngineTemperature1.SerializeBinary().CopyTo(data, 11);
            EngineTemperature2.SerializeBinary().CopyTo(data, 14);
            EngineTemperature3.SerializeBinary().CopyTo(data, 17);
            EngineTemperature4.SerializeBinary().CopyTo(data, 20);
            EngineTemperature5.SerializeBinary().CopyTo(data, 23);
            EngineTemperature6.SerializeBinary().CopyTo(data, 26);
            EngineTemperature7.SerializeBinary().CopyTo(data, 29);
            EngineTemperature8.SerializeBinary().CopyTo(data, 32);
            EngineTemperature9.SerializeBinary().CopyTo(data, 35);
            EngineTemperature10.SerializeBinary().CopyTo(data, 38);

            return (data);
        }

        #endregion
    }
}
