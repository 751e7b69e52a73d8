/*
 * Holds the settings for an engine temperature input and converts them to and from a fixed 50-byte
 * block. DeserializeBinary fills the scalar fields from the first ten bytes. It then hands each of
 * the ten 4-byte voltage/temperature pairs to an EngineTempTranslation, which turns the raw
 * integers into floats. SerializeBinary runs the same path in reverse: it collects each pair's 4
 * bytes and splits them back into the voltage and temperature areas. The ten translation objects
 * are created once in the constructor and updated in place, so a short buffer leaves the later
 * ones holding their earlier values.
 */
using System;
using System.ComponentModel;

using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
  #region Engine Temperature

  // configures the analog sensor
  [DisplayName("Engine Temperature")]
  [ConfigurationDisplayPath(@"User\Inputs")]
  public sealed class EngineTemperature : BinaryConfiguration
  {
    /// <summary>
    /// Length of the serialized block: 4 bytes of Size, 6 bytes of scalar settings, then 20 bytes
    /// of voltages and 20 of temperatures, 4+6+20+20 = 50. SerializeBinary always allocates this
    /// many bytes.
    /// </summary>
    public const uint DefaultSize = 50;

    #region Version

    /// <summary>
    /// SerializeBinary writes this at offset 0, but DeserializeBinary never reads it back, so it
    /// keeps whatever value it had before; Default sets it to DefaultSize.
    /// </summary>
    [Category("Version")]
    [DisplayName("Size")]
    [Description("The size in bytes of the engine temperature configuration.")]
    public uint Size
    {
      get;
      set;
    }

    #endregion

    /// <summary>
    /// Stored as the single byte at offset 4, so SerializeBinary keeps only the low 8 bits of the
    /// enum value.
    /// </summary>
    [Category("Mode")]
    [DisplayName("Mode")]
    [Description("The mode for the engine temperature input.")]
    public EngineTempMode Mode
    {
      get;
      set;
    }

    #region Analog

    // Specifies which analog channel to use for temperature calculation.
    [Category("Analog")]
    [DisplayName("Analog Channel")]
    [Description("The analog channel to use for the input source.")]
    public AnalogProcessorChannel ADCChannel
    {
      get;
      set;
    }

    #endregion

    #region Value

    /// <summary>
    /// Held as two bytes at offsets 6-7, in the machine's byte order through BitConverter; a buffer
    /// shorter than 8 bytes reads it as 0.
    /// </summary>
    [Category("Value")]
    [DisplayName("Sample Rate")]
    [Description("The sample rate for the analog measurement in milliseconds.")]
    public ushort SampleRate
    {
      get;
      set;
    }

    /// <summary>
    /// Nothing in this class holds it to the 1-20 range; any byte value round-trips through offset
    /// 8 unchanged.
    /// </summary>
    [Category("Analog")]
    [DisplayName("Analog Average Count")]
    [Description("The number of raw analog measurements averaged to produce final analog measurement. (1-20)")]
    public byte ADCAverageCount
    {
      get;
      set;
    }

    #endregion

    #region Engine Temperature Translation Table

    /// <summary>
    /// Only recorded at offset 9. SerializeBinary writes all ten translation slots whatever this
    /// count is, and DeserializeBinary picks which slots to read from the buffer length, not from
    /// this value.
    /// </summary>
    [Category("Engine Temperature Translation Table")]
    [DisplayName("Number of Translations")]
    [Description("The number of translation sets. (2-10)")]
    public byte NumTranslations
    {
      get;
      set;
    }

    /// <summary>
    /// Each TranslationN property points at one object for the life of the configuration. The
    /// setter is private and only the constructor assigns it, and deserializing changes the
    /// object's Voltage and Temp in place.
    /// </summary>
    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 1")]
    [Description("The first translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation1
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 2")]
    [Description("The second translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation2
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 3")]
    [Description("The third translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation3
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 4")]
    [Description("The fourth translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation4
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 5")]
    [Description("The fifth translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation5
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 6")]
    [Description("The sixth translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation6
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 7")]
    [Description("The seventh translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation7
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 8")]
    [Description("The eighth translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation8
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 9")]
    [Description("The ninth translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation9
    {
      get;
      private set;
    }

    [Category("Engine Temperature Translation Table")]
    [DisplayName("Translation 10")]
    [Description("The tenth translation voltage and temperature set.")]
    [ReadOnly(true)]
    public EngineTempTranslation Translation10
    {
      get;
      private set;
    }

    #endregion Engine Temperature Translation Table

    /// <summary>
    /// Creates all ten translation objects up front, so SerializeBinary can call each one without a
    /// null check even when nothing has been deserialized. Their values start at 0, which
    /// serializes to zero bytes: (0+0.0005)*1000 truncates to 0.
    /// </summary>
    public EngineTemperature()
      : base()
    {
      Translation1 = new EngineTempTranslation();
      Translation2 = new EngineTempTranslation();
      Translation3 = new EngineTempTranslation();
      Translation4 = new EngineTempTranslation();
      Translation5 = new EngineTempTranslation();
      Translation6 = new EngineTempTranslation();
      Translation7 = new EngineTempTranslation();
      Translation8 = new EngineTempTranslation();
      Translation9 = new EngineTempTranslation();
      Translation10 = new EngineTempTranslation();
    }

    /// <summary>
    /// Resets only Size; Mode, the channel, the rates and the translation table keep their current
    /// values.
    /// </summary>
    public override void Default()
    {
      Size = DefaultSize;
    }

    #region IBinarySerializable Members

    /// <summary>
    /// Each scalar is read only if the buffer reaches its offset and is otherwise set to 0. A
    /// 7-byte buffer yields Mode and channel from bytes 4 and 5 but sets SampleRate, the average
    /// count and the translation count to 0. Size is not taken from the buffer.
    /// </summary>
    public override void DeserializeBinary(byte[] data)
    {
      Mode = (EngineTempMode)(data.Length >= 5 ? data[4] : 0);
      ADCChannel = (AnalogProcessorChannel)(data.Length >= 6 ? data[5] : 0);
      SampleRate = (data.Length >= 8 ? BitConverter.ToUInt16(data, 6) : (ushort)0);
      ADCAverageCount = (data.Length >= 9 ? data[8] : (byte)0);
      NumTranslations = (data.Length >= 10 ? data[9] : (byte)0);
      // One 4-byte scratch array is reused for every pair. This works because
      // EngineTempTranslation.DeserializeBinary converts the bytes to floats at once and keeps no
      // reference to the array.
      byte[] transdata = new byte[4];

      // Voltages and temperatures are stored in two separate arrays, so translation n joins the 2
      // voltage bytes at 10+2(n-1) with the 2 temperature bytes at 30+2(n-1), and is read when the
      // buffer reaches the end of its temperature, 32+2(n-1) bytes.
      if (data.Length >= 32)
      {
        // For a full 50-byte buffer, translation 1 is bytes 10-11 plus bytes 30-31, and
        // translation 10 is bytes 28-29 plus 48-49. A 40-byte buffer updates translations 1 to 5
        // and leaves 6 to 10 untouched.
        Array.Copy(data, 10, transdata, 0, 2);
        Array.Copy(data, 30, transdata, 2, 2);
        Translation1.DeserializeBinary(transdata);
      }
      if (data.Length >= 34)
      {
        Array.Copy(data, 12, transdata, 0, 2);
        Array.Copy(data, 32, transdata, 2, 2);
        Translation2.DeserializeBinary(transdata);
      }
      if (data.Length >= 36)
      {
        Array.Copy(data, 14, transdata, 0, 2);
        Array.Copy(data, 34, transdata, 2, 2);
        Translation3.DeserializeBinary(transdata);
      }
      if (data.Length >= 38)
      {
        Array.Copy(data, 16, transdata, 0, 2);
        Array.Copy(data, 36, transdata, 2, 2);
        Translation4.DeserializeBinary(transdata);
      }
      if (data.Length >= 40)
      {
        Array.Copy(data, 18, transdata, 0, 2);
        Array.Copy(data, 38, transdata, 2, 2);
        Translation5.DeserializeBinary(transdata);
      }
      if (data.Length >= 42)
      {
        Array.Copy(data, 20, transdata, 0, 2);
        Array.Copy(data, 40, transdata, 2, 2);
        Translation6.DeserializeBinary(transdata);
      }
      if (data.Length >= 44)
      {
        Array.Copy(data, 22, transdata, 0, 2);
        Array.Copy(data, 42, transdata, 2, 2);
        Translation7.DeserializeBinary(transdata);
      }
      if (data.Length >= 46)
      {
        Array.Copy(data, 24, transdata, 0, 2);
        Array.Copy(data, 44, transdata, 2, 2);
        Translation8.DeserializeBinary(transdata);
      }
      if (data.Length >= 48)
      {
        Array.Copy(data, 26, transdata, 0, 2);
        Array.Copy(data, 46, transdata, 2, 2);
        Translation9.DeserializeBinary(transdata);
      }
      if (data.Length >= 50)
      {
        Array.Copy(data, 28, transdata, 0, 2);
        Array.Copy(data, 48, transdata, 2, 2);
        Translation10.DeserializeBinary(transdata);
      }
    }

    /// <summary>
    /// Always returns DefaultSize bytes with every slot filled, so the output has the fixed layout
    /// DeserializeBinary expects. The Size property is written as is at offset 0, even if it
    /// differs from the array length.
    /// </summary>
    public override byte[] SerializeBinary()
    {
      byte[] data = new byte[DefaultSize];
      byte[] temp;
      BitConverter.GetBytes(Size).CopyTo(data, 0);
      data[4] = (byte)Mode;
      data[5] = (byte)ADCChannel;
      BitConverter.GetBytes(SampleRate).CopyTo(data, 6);
      data[8] = ADCAverageCount;
      data[9] = NumTranslations;

      // Each translation returns its 4 bytes voltage first, then temperature; this mirrors the
      // split done in DeserializeBinary, with the first two bytes going to the voltage area and
      // the last two to the temperature area.
      temp = Translation1.SerializeBinary();
      Array.Copy(temp, 0, data, 10, 2);
      Array.Copy(temp, 2, data, 30, 2);
      temp = Translation2.SerializeBinary();
      Array.Copy(temp, 0, data, 12, 2);
      Array.Copy(temp, 2, data, 32, 2);
      temp = Translation3.SerializeBinary();
      Array.Copy(temp, 0, data, 14, 2);
      Array.Copy(temp, 2, data, 34, 2);
      temp = Translation4.SerializeBinary();
      Array.Copy(temp, 0, data, 16, 2);
      Array.Copy(temp, 2, data, 36, 2);
      temp = Translation5.SerializeBinary();
      Array.Copy(temp, 0, data, 18, 2);
      Array.Copy(temp, 2, data, 38, 2);
      temp = Translation6.SerializeBinary();
      Array.Copy(temp, 0, data, 20, 2);
      Array.Copy(temp, 2, data, 40, 2);
      temp = Translation7.SerializeBinary();
      Array.Copy(temp, 0, data, 22, 2);
      Array.Copy(temp, 2, data, 42, 2);
      temp = Translation8.SerializeBinary();
      Array.Copy(temp, 0, data, 24, 2);
      Array.Copy(temp, 2, data, 44, 2);
      temp = Translation9.SerializeBinary();
      Array.Copy(temp, 0, data, 26, 2);
      Array.Copy(temp, 2, data, 46, 2);
      temp = Translation10.SerializeBinary();
      Array.Copy(temp, 0, data, 28, 2);
      Array.Copy(temp, 2, data, 48, 2);

      return data;
    }

    #endregion

  }

  #endregion

  #region EngineTempTranslation

  // This class contains temperature and voltage.
  [TypeConverter(typeof(DORLATIX.Design.BlankExpandableObjectConverter))]
  public sealed class EngineTempTranslation : BinaryConfiguration
  {
    // Stored in tenths of a degree.
    [PC5UserConfigurationDisplayName("Temperature")]
    [PC5UserConfigurationDescription("The temperature used to translate voltage to temperature")]
    [TypeConverter(typeof(DORLATIX.Design.FloatDegreeTypeConverter))]
    public float Temp
    {
      get;
      set;
    }

    // Stored in millivolts.
    [PC5UserConfigurationDisplayName("Voltage")]
    [PC5UserConfigurationDescription("The voltage used to translate voltage to temperature")]
    public float Voltage
    {
      get;
      set;
    }
    #region IBinarySerializable Members

    /// <summary>
    /// Reads bytes 0-1 as unsigned and bytes 2-3 as signed, so a voltage cannot be negative but a
    /// temperature can. An array shorter than 4 bytes makes BitConverter throw.
    /// </summary>
    public override void DeserializeBinary(byte[] data)
    {
      // Raw 2500 becomes 2500/1000 = 2.5, and rounding to three places trims float noise from the
      // division. The range is 0 to 65.535.
      Voltage = (float)Math.Round((BitConverter.ToUInt16(data, 0) / 1000.0f), 3);
      // Raw -125 becomes -12.5; the range is -3276.8 to 3276.7.
      Temp = (float)Math.Round((BitConverter.ToInt16(data, 2) / 10.0f), 1);
    }

    /// <summary>
    /// The voltage gets half a unit added before the truncating cast, which rounds it to the
    /// nearest unit: 2.4996 becomes (2.5001*1000)=2500. The temperature is rounded half away from
    /// zero, so -12.5 becomes -125. Values outside the 16-bit ranges wrap in an unchecked cast.
    /// </summary>
    public override byte[] SerializeBinary()
    {
      // The layout matches what DeserializeBinary reads: voltage in bytes 0-1, temperature in
      // bytes 2-3.
      byte[] data = new byte[4];
      BitConverter.GetBytes((UInt16)((Voltage + 0.0005) * 1000)).CopyTo(data, 0);
      BitConverter.GetBytes((Int16)Math.Round(Temp * 10.0, MidpointRounding.AwayFromZero)).CopyTo(data, 2);
      return data;
    }

    #endregion
  }

  #endregion

}
