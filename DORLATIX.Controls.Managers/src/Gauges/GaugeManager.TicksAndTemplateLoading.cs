/*
 * Gauge configuration is read from and written to gauges through type-specific accessors for the
 * third range boundary, major tick count and tick label precision. An XML gauge template is loaded
 * by first validating it against an embedded schema and then deserializing it into a
 * GaugeTemplate. Each entry in the template becomes a new gauge placed at bounds relative to the
 * container, and is configured with the setters for its gauge type. The gauge's channel and unit
 * are stored at the same index as the entry. Channels are activated on the shared lease when the
 * template loads, and can be activated again later with EnableChannelsAfterConnect.
 */
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>
    /// The GaugeManager class manages the creation and configuration of gauges for a CustomDevExGaugeContainer. 
    /// </summary>
    public partial class GaugeManager : IDisposable
    {
        #region Private Methods
        #region Get/Set
        /// <summary>
        /// Returns the third range boundary in whatever form the gauge stores it, or null for
        /// circular and other gauge types. A linear gauge uses the anchor value of its fourth range
        /// bar. A digital gauge uses the text of its fifth label, parsed with the current culture.
        /// A state indicator uses the name of the third state of its first indicator, also parsed
        /// as a number.
        /// </summary>
        private float? GetRange3(BaseGauge gauge)
        {
            float? range = null;

            if (gauge is LinearGauge linear)
            {
                if (linear.RangeBars.Count > 0)
                {
                    range = linear.RangeBars[3].AnchorValue;
                }
            }
            else if (gauge is DigitalGauge digital)
            {
                LabelComponentCollection labels = digital.Labels;

                if (labels.Count > 4)
                {
                    // A label text that is not a number makes Convert.ToSingle throw a
                    // FormatException, so this label is expected to hold only the number written
                    // by SetRange3.
                    range = Convert.ToSingle(labels[4].Text, CultureInfo.CurrentCulture);
                }
            }
            else if (gauge is StateIndicatorGauge state)
            {
                range = Convert.ToSingle(state.Indicators[0].States[2].Name, CultureInfo.CurrentCulture);
            }

            return range;
        }
        /// <summary>
        /// Writes the boundary back to the same places GetRange3 reads from. Text and names use
        /// Convert.ToString with the current culture, so a value written here reads back as the
        /// same number. A null value leaves the gauge unchanged.
        /// </summary>
        private void SetRange3(BaseGauge gauge, float? topOfRange)
        {
            if (topOfRange != null)
            {
                if (gauge is LinearGauge linear)
                {
                    if (linear.RangeBars.Count > 0)
                        linear.RangeBars[3].AnchorValue = (float)topOfRange;
                }
                else if (gauge is DigitalGauge digital)
                {
                    LabelComponentCollection labels = digital.Labels;

                    if (labels.Count > 4)
                    {
                        labels[4].Text = Convert.ToString(topOfRange);
                    }
                }
                else if (gauge is StateIndicatorGauge state)
                {
                    state.Indicators[0].States[2].Name = Convert.ToString(topOfRange);
                }
            }
        }
        /// <summary>
        /// Only circular and linear gauges have tick scales. The first scale is read as the value
        /// for the whole gauge, and other gauge types return null.
        /// </summary>
        private int? GetTickCount(BaseGauge gauge)
        {
            int? tickCount = null;

            if (gauge is CircularGauge circular)
            {
                tickCount = circular.Scales[0].MajorTickCount;
            }
            else if (gauge is LinearGauge linear)
            {
                tickCount = linear.Scales[0].MajorTickCount;
            }

            return tickCount;
        }
        /// <summary>
        /// The tickCount argument must not be null for circular or linear gauges, because the cast
        /// from int? throws InvalidOperationException on null. Linear gauges keep four scales in
        /// step, so all four receive the same count.
        /// </summary>
        private void SetTickCount(BaseGauge gauge, int? tickCount)
        {
            if (gauge is CircularGauge circular)
            {
                circular.Scales[0].MajorTickCount = (int)tickCount;
            }
            else if (gauge is LinearGauge linear)
            {
                linear.Scales[0].MajorTickCount = (int)tickCount;
                linear.Scales[1].MajorTickCount = (int)tickCount;
                linear.Scales[2].MajorTickCount = (int)tickCount;
                linear.Scales[3].MajorTickCount = (int)tickCount;
            }
        }
        /// <summary>
        /// Turns the tick label format string back into a number of decimals, for example "{0:F2}"
        /// gives 2. Only F0 to F3 are recognized, so any other format on a circular or linear gauge
        /// returns null. Gauges of other types keep the "{0:F0}" default and report 0.
        /// </summary>
        private int? GetTickPrecision(BaseGauge gauge)
        {
            int? precision = null;
            string format = "{0:F0}";

            if (gauge is CircularGauge circular)
            {
                format = circular.Scales[0].MajorTickmark.FormatString;
            }
            else if (gauge is LinearGauge linear)
            {
                format = linear.Scales[0].MajorTickmark.FormatString;
            }

            switch (format)
            {
                case "{0:F0}":
                    precision = 0;
                    break;
                case "{0:F1}":
                    precision = 1;
                    break;
                case "{0:F2}":
                    precision = 2;
                    break;
                case "{0:F3}":
                    precision = 3;
                    break;
            }

            return precision;
        }
        /// <summary>
        /// The reverse of GetTickPrecision. A null precision, or any value outside 0 to 3, falls
        /// back to "{0:F0}". As with the tick count, a linear gauge gets the same format on all
        /// four of its scales.
        /// </summary>
        private void SetTickPrecision(BaseGauge gauge, int? precision)
        {
            string format = "{0:F0}";

            switch (precision)
            {
                case 0:
                    format = "{0:F0}";
                    break;
                case 1:
                    format = "{0:F1}";
                    break;
                case 2:
                    format = "{0:F2}";
                    break;
                case 3:
                    format = "{0:F3}";
                    break;
            }

            if (gauge is CircularGauge circular)
            {
                circular.Scales[0].MajorTickmark.FormatString = format;
            }
            else if (gauge is LinearGauge linear)
            {
                linear.Scales[0].MajorTickmark.FormatString = format;
                linear.Scales[1].MajorTickmark.FormatString = format;
                linear.Scales[2].MajorTickmark.FormatString = format;
                linear.Scales[3].MajorTickmark.FormatString = format;

            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Repairs circular gauge limits in place so the later setters get a usable range. NaN or
        /// infinite limits become 0. A maximum that is not above the minimum becomes minimum plus
        /// 1, for example min 50 and max 20 become max 51.
        /// </summary>
        private void ValidateCircularGaugeSettings(GaugeSettingsType settings)
        {
            if (float.IsNaN(settings.MinValue) || float.IsInfinity(settings.MinValue))
            {
                settings.MinValue = 0;
            }
            if (float.IsNaN(settings.MaxValue) || float.IsInfinity(settings.MaxValue))
            {
                settings.MaxValue = 0;
            }

            if (settings.MaxValue <= settings.MinValue)
            {
                settings.MaxValue = settings.MinValue + 1; // Set max to be greater than min
            }

            // A caution or danger start outside [min, max] is moved to max. LoadGaugeTemplate
            // hides any range whose start equals max, so an invalid range ends up hidden rather
            // than drawn.
            if (settings.CautionRangeStart < settings.MinValue || settings.CautionRangeStart > settings.MaxValue)
            {
                settings.CautionRangeStart = settings.MaxValue;
            }

            if (settings.DangerRangeStart < settings.MinValue || settings.DangerRangeStart > settings.MaxValue)
            {
                settings.DangerRangeStart = settings.MaxValue;
            }
        }
        /// <summary>
        /// Only the three circular gauge types are checked. Settings for every other type pass
        /// through unchanged.
        /// </summary>
        private void ValidateGaugeSettings(GaugeSettingsType settings)
        {
            switch ((GaugeAddType)settings.GaugeType)
            {
                case GaugeAddType.GaugeA0:
                case GaugeAddType.GaugeA90:
                case GaugeAddType.GaugeA180:
                    ValidateCircularGaugeSettings(settings);
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Loads Gauge XML template file and sets channels on gauges.
        /// </summary>
        /// <param name="fileName">The filename of the gauge template</param>
        /// <returns>The value of the CustomC3Template element.</returns>
        public bool LoadGaugeTemplate(string fileName)
        {
            // Stays false unless deserialization succeeds, and then takes the template's
            // CustomC3Template value.
            bool customTemplate = false;
            XmlReaderSettings settings = new XmlReaderSettings
            {
                // Set the validation settings.
                ValidationType = ValidationType.Schema
            };
            // The schema is an embedded resource of this assembly, so the XSD must be compiled in
            // under exactly this resource name.
            System.IO.Stream schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DORLATIX.Controls.Managers.GaugeTemplateSchema.xsd");
            settings.Schemas.Add(null, XmlReader.Create(schemaStream));
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

            // reads the template into an xml document
            XmlDocument xtemplate = new XmlDocument();
            // Load the file.
            xtemplate.Load(fileName);

            // Validation runs on the loaded document's markup through a schema-validating reader.
            // Schema problems are reported to ValidationCallBack while the empty loop below reads
            // to the end.
            XmlReader xReader = XmlReader.Create(new System.IO.StringReader(xtemplate.InnerXml), settings);

            // Read through the file to validate it against the schema.
            while (xReader.Read())
            {
            }

            // The file is opened a second time here for deserialization, separately from the
            // validation pass above.
            GaugeTemplate gTemplate = new GaugeTemplate();
            XmlSerializer serializer = new XmlSerializer(typeof(GaugeTemplate));


            using (System.IO.TextReader textReader = new System.IO.StreamReader(fileName))
            {
                try
                {
                    gTemplate = ((GaugeTemplate)serializer.Deserialize(textReader));
                    customTemplate = gTemplate.CustomC3Template;

                    if (gTemplate.LogoSettings != null)
                    {
                        // Logo bounds in the template are fractions of the container size, for
                        // example Left 0.25 in an 800-pixel-wide container gives x = 200.
                        Rectangle imageBounds = new Rectangle(Convert.ToInt32(gTemplate.LogoSettings.Left * GaugeContainer.Width), Convert.ToInt32(gTemplate.LogoSettings.Top * GaugeContainer.Height),
                            Convert.ToInt32(gTemplate.LogoSettings.Width * GaugeContainer.Width), Convert.ToInt32(gTemplate.LogoSettings.Height * GaugeContainer.Height));
                        GaugeContainer.logoImageBounds = imageBounds;
                        GaugeContainer.UpdateLogoRelativeBounds();
                    }
                    if (gTemplate.GaugeSettings != null)
                    {
                        // The loop index i is also the slot used in GaugeChannels and GaugeUnits,
                        // so each of these must have a slot for every template entry, or the
                        // indexer throws.
                        for (int i = 0; i < gTemplate.GaugeSettings.Length; i++)
                        {
                            GaugeSettingsType gaugeSettings = gTemplate.GaugeSettings[i];
                            // The settings are repaired before anything reads them, so the limits
                            // used below are already corrected.
                            ValidateGaugeSettings(gaugeSettings);
                            // The container's add type is set to this entry's type just before
                            // CreateNewGauge, which is passed only the bounds.
                            GaugeContainer.GaugeAddType = (GaugeAddType)gaugeSettings.GaugeType;
                            // These are pixel bounds, scaled from the fractional template values
                            // in the same way as the logo.
                            Rectangle bounds = new Rectangle(Convert.ToInt32(gaugeSettings.GaugeBounds.Left * GaugeContainer.Width), Convert.ToInt32(gaugeSettings.GaugeBounds.Top * GaugeContainer.Height),
                                Convert.ToInt32(gaugeSettings.GaugeBounds.Width * GaugeContainer.Width), Convert.ToInt32(gaugeSettings.GaugeBounds.Height * GaugeContainer.Height));
                            BaseGauge gauge = GaugeContainer.CreateNewGauge(bounds);

                            // The fractional bounds are also stored on the container, alongside
                            // the pixel bounds used to create the gauge.
                            GaugeContainer.SetRelativeBounds(gauge, new RectangleF(gaugeSettings.GaugeBounds.Left, gaugeSettings.GaugeBounds.Top, gaugeSettings.GaugeBounds.Width, gaugeSettings.GaugeBounds.Height));
                            // Changes are batched between BeginUpdate and EndUpdate. Pixel bounds
                            // are assigned again after EndUpdate.
                            gauge.BeginUpdate();
                            if (gauge is CircularGauge c)
                            {
                                SetTitle1(gauge, gaugeSettings.Title1);
                                SetTitle2(gauge, gaugeSettings.Title2);
                                SetScaleMin(gauge, gaugeSettings.MinValue);
                                SetScaleMax(gauge, gaugeSettings.MaxValue);
                                // A caution start equal to the maximum means there is no caution
                                // band, which includes any start that validation moved to max. The
                                // band is hidden, but its start value is still written.
                                if (gaugeSettings.MaxValue == gaugeSettings.CautionRangeStart)
                                    SetCautionHidden(gauge, true);
                                else
                                    SetCautionHidden(gauge, false);
                                SetCautionRange(gauge, gaugeSettings.CautionRangeStart);
                                if (gaugeSettings.MaxValue == gaugeSettings.DangerRangeStart)
                                    SetDangerHidden(gauge, true);
                                else
                                    SetDangerHidden(gauge, false);
                                SetDangerRange(gauge, gaugeSettings.DangerRangeStart);
                                // For circular and linear gauges, TickCount must have a value
                                // because SetTickCount casts it to int.
                                SetTickCount(gauge, gaugeSettings.TickCount);
                                SetTickPrecision(gauge, gaugeSettings.TickPrecision);
                                GaugeContainer.SetMarkerVisibility(gauge, false);
                            }
                            else if (gauge is LinearGauge l)
                            {
                                SetTitle1(gauge, gaugeSettings.Title1);
                                SetTitle2(gauge, gaugeSettings.Title2);
                                SetTickCount(gauge, gaugeSettings.TickCount);
                                SetTickPrecision(gauge, gaugeSettings.TickPrecision);
                                SetScaleMin(gauge, gaugeSettings.MinValue);
                                SetScaleMax(gauge, gaugeSettings.MaxValue);
                                SetColor1(gauge, gaugeSettings.Color1);
                                SetColor2(gauge, gaugeSettings.Color2);
                                SetColor3(gauge, gaugeSettings.Color3);
                                SetColor4(gauge, gaugeSettings.Color4);
                                SetRange1(gauge, gaugeSettings.Range1);
                                SetRange2(gauge, gaugeSettings.Range2);
                                SetRange3(gauge, gaugeSettings.Range3);
                                GaugeContainer.SetMarkerVisibility(gauge, false);
                            }
                            else if (gauge is DigitalGauge d)
                            {
                                // Digital gauges set only a minimum and no maximum or tick
                                // settings. Their three range boundaries are kept in label text.
                                SetScaleMin(gauge, gaugeSettings.MinValue);
                                SetPrecision(gauge, gaugeSettings.Precision);
                                SetDigits(gauge, gaugeSettings.Digits);
                                SetColor1(gauge, gaugeSettings.Color1);
                                SetColor2(gauge, gaugeSettings.Color2);
                                SetColor3(gauge, gaugeSettings.Color3);
                                SetColor4(gauge, gaugeSettings.Color4);
                                SetRange1(gauge, gaugeSettings.Range1);
                                SetRange2(gauge, gaugeSettings.Range2);
                                SetRange3(gauge, gaugeSettings.Range3);
                                SetTitle1(gauge, gaugeSettings.Title1);
                                SetTitle2(gauge, gaugeSettings.Title2);
                            }
                            else if (gauge is StateIndicatorGauge s)
                            {
                                // State indicators use only the first title, the minimum and the
                                // three range boundaries. The third boundary is stored as a state
                                // name.
                                SetTitle1(gauge, gaugeSettings.Title1);
                                SetScaleMin(gauge, gaugeSettings.MinValue);

                                SetRange1(gauge, gaugeSettings.Range1);
                                SetRange2(gauge, gaugeSettings.Range2);
                                SetRange3(gauge, gaugeSettings.Range3);
                            }
                            gauge.EndUpdate();
                            gauge.Bounds = bounds;
                            // An entry with no ChannelID leaves the gauge's channel slot
                            // unchanged.
                            if (gaugeSettings.ChannelID != null)
                            {
                                GaugeChannels[i] = new ChannelID();
                                // The template's numeric IDs are cast directly to the channel
                                // enums and byte. A value larger than 255 for Index is truncated
                                // by the unchecked byte cast.
                                GaugeChannels[i].SourceType = (SourceTypeID)gaugeSettings.ChannelID.DeviceType;
                                GaugeChannels[i].SourceIndex = (byte)gaugeSettings.ChannelID.Index;
                                GaugeChannels[i].ChannelType = (ChannelTypeID)gaugeSettings.ChannelID.ChannelType;
                                GaugeChannels[i].SourceChannel = gaugeSettings.ChannelID.DeviceChannel;
                                GaugeChannels[i].FileIndex = 255; //MaxFileIndex
                                // For device sources, the index from the template is replaced with
                                // that of the first available matching channel. If none is
                                // available, the template's index is kept.
                                if (GaugeChannels[i].SourceType == SourceTypeID.Device)
                                {
                                    List<ChannelID> chIDList = DORLATIX.Channels.ChannelManager.GetAvailibleChannelIDs(GaugeChannels[i]);
                                    if (chIDList.Count > 0)
                                    {
                                        GaugeChannels[i].SourceIndex = chIDList[0].SourceIndex;
                                    }

                                }
                                // Activation happens only if the channel is available now. An
                                // ArgumentException is ignored, which leaves the channel inactive
                                // and lets loading continue with the next gauge.
                                try
                                {
                                    if (DORLATIX.Channels.ChannelManager.IsAvailable(GaugeChannels[i]))
                                        DORLATIX.Channels.ChannelManager.Activate(LeaseID, GaugeChannels[i]);
                                }
                                catch (System.ArgumentException) { }

                            }
                            if (gaugeSettings.UnitID != null)
                            {
                                // The unit is stored per gauge in the same slot as the channel.
                                GaugeUnits[i] = new UnitID(gaugeSettings.UnitID.Generic, gaugeSettings.UnitID.Specific);
                            }
                        }
                    }

                }
                finally
                {
                    // This runs whether or not deserialization or gauge setup throws, so the
                    // container items are validated even after a partial load.
                    textReader.Close();
                    GaugeContainer.ValidateAllItems();
                }
            }
            // This is reached only when no exception escapes the block above, and it repaints the
            // container with the new gauges.
            GaugeContainer.Invalidate();
            return customTemplate;
        }
        /// <summary>
        /// Enables all gauge channels.
        /// </summary>
        public void EnableChannelsAfterConnect()
        {
            // Every stored channel is activated on the same lease without the availability check
            // used during loading. An ArgumentException is caught per entry, so one bad channel
            // does not stop the rest.
            foreach (var item in GaugeChannels)
            {
                try
                {
                    DORLATIX.Channels.ChannelManager.Activate(LeaseID, item);
                }
                catch (System.ArgumentException) { }
            }
        }
    }
}
