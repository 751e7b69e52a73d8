#region Using Directives

using DevExpress.XtraGauges.Base;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DORLATIX.Channels;
using DORLATIX.Channels.Calculated;
using DORLATIX.Channels.Units;
using DORLATIX.Utils;
using DORLATIX.Controls;
using DORLATIX.Controls.Gauges;

using DORLATIX.Devices.DynoRT;
using DORLATIX.Localization;
#endregion
namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>
    /// Manages the gauges internally for a gauge container and all associated channels and
    /// units
    /// </summary>
    public partial class GaugeManager : IDisposable
    {        
        #region Template Methods

        /// <summary>
        /// Saves the current template to the fileName specified.  The information for the template is stored in an xml file
        /// </summary>
        /// <param name="fileName">The filepath for the file name of the template</param>
        public void SaveGaugeTemplate(string fileName, Boolean customC3Template)
        {
            // Every failure here, including a schema validation error, goes on to the caller.
            try
            {
                GaugeTemplate ThisTemplate = new GaugeTemplate();
                ThisTemplate.CustomC3Template = customC3Template;
                ThisTemplate.LogoSettings = new GaugeBoundsType();
                // Logo bounds are stored as fractions of the container size, e.g. a left of 200 in
                // an 800-wide container saves 0.25. A zero-sized container makes these float
                // divisions infinite or NaN.
                ThisTemplate.LogoSettings.Left = (float)GaugeContainer.logoImageBounds.Left / GaugeContainer.Width;
                ThisTemplate.LogoSettings.Top = (float)GaugeContainer.logoImageBounds.Top / GaugeContainer.Height;
                ThisTemplate.LogoSettings.Width = (float)GaugeContainer.logoImageBounds.Width / GaugeContainer.Width;
                ThisTemplate.LogoSettings.Height = (float)GaugeContainer.logoImageBounds.Height / GaugeContainer.Height;

                // Gauges, GaugeChannels and GaugeUnits are indexed in parallel, so both lists need
                // at least Gauges.Count entries.
                ThisTemplate.GaugeSettings = new GaugeSettingsType[Gauges.Count];

                for (int i = 0; i < Gauges.Count; i++)
                {
                    GaugeSettingsType ThisGaugeSettings = new GaugeSettingsType();
                    //Gets the ChannelID and UnitID of the gauge channel.
                    if (GaugeChannels[i] != null)
                    {
                        // A gauge without a channel saves no ChannelID element at all.
                        ThisGaugeSettings.ChannelID = new GaugeChannelIDType();
                        ThisGaugeSettings.ChannelID.DeviceType = (ushort)GaugeChannels[i].SourceType;
                        ThisGaugeSettings.ChannelID.Index = GaugeChannels[i].SourceIndex;
                        ThisGaugeSettings.ChannelID.ChannelType = (ushort)GaugeChannels[i].ChannelType;
                        ThisGaugeSettings.ChannelID.DeviceChannel = GaugeChannels[i].SourceChannel;
                    }

                    if (GaugeUnits[i] != null)
                    {
                        ThisGaugeSettings.UnitID = new UnitIDType();
                        ThisGaugeSettings.UnitID.Generic = GaugeUnits[i].GenericType;
                        ThisGaugeSettings.UnitID.Specific = GaugeUnits[i].SpecificType;
                    }

                    //Saves the gauge bounds (position and size) as a percentage of the gauge bounds
                    ThisGaugeSettings.GaugeBounds = new GaugeBoundsType();
                    // Gauge bounds use the same fractional form as the logo, so a template scales
                    // to any container size.
                    ThisGaugeSettings.GaugeBounds.Left = (float)Gauges[i].Bounds.Left / GaugeContainer.Width;
                    ThisGaugeSettings.GaugeBounds.Top = (float)Gauges[i].Bounds.Top / GaugeContainer.Height;
                    ThisGaugeSettings.GaugeBounds.Width = (float)Gauges[i].Bounds.Width / GaugeContainer.Width;
                    ThisGaugeSettings.GaugeBounds.Height = (float)Gauges[i].Bounds.Height / GaugeContainer.Height;
                    if (Gauges[i] is CircularGauge)
                    {
                        // Only the first background layer's shape decides whether a circular gauge
                        // is saved as numeric or semicircular.
                        ArcScaleBackgroundLayer background = (Gauges[i] as CircularGauge).BackgroundLayers[0];

                        if (background.ShapeType == BackgroundLayerShapeType.Speedometer
                            || background.ShapeType == BackgroundLayerShapeType.Tachometer
                            || background.ShapeType == BackgroundLayerShapeType.Center)
                        {
                            ThisGaugeSettings.GaugeType = Convert.ToUInt16(GaugeAddType.NumericIndicator);
                        }
                        else
                        {
                            ThisGaugeSettings.GaugeType = Convert.ToUInt16(GaugeAddType.SemiCircularIndicator);
                        }

                        ThisGaugeSettings.Title1 = GetTitle1(Gauges[i]);
                        ThisGaugeSettings.Title2 = GetTitle2(Gauges[i]);

                        // Each getter runs twice, once for HasValue and once for Value, and a
                        // missing value leaves the template field at its default.
                        if (GetScaleMin(Gauges[i]).HasValue) { ThisGaugeSettings.MinValue = GetScaleMin(Gauges[i]).Value; }
                        if (GetScaleMax(Gauges[i]).HasValue) { ThisGaugeSettings.MaxValue = GetScaleMax(Gauges[i]).Value; }
                        if (GetCautionRangeStart(Gauges[i]).HasValue) { ThisGaugeSettings.CautionRangeStart = GetCautionRangeStart(Gauges[i]).Value; }
                        if (GetDangerRangeStart(Gauges[i]).HasValue) { ThisGaugeSettings.DangerRangeStart = GetDangerRangeStart(Gauges[i]).Value; }
                        if (GetTickCount(Gauges[i]).HasValue) { ThisGaugeSettings.TickCount = GetTickCount(Gauges[i]).Value; }
                        if (GetTickPrecision(Gauges[i]).HasValue) { ThisGaugeSettings.TickPrecision = GetTickPrecision(Gauges[i]).Value; }
                    }
                    else if (Gauges[i] is LinearGauge)
                    {
                        if ((Gauges[i] as LinearGauge).Orientation == ScaleOrientation.Vertical)
                        {
                            ThisGaugeSettings.GaugeType = Convert.ToUInt16(GaugeAddType.VLinearIndicator);
                        }
                        else
                        {
                            ThisGaugeSettings.GaugeType = Convert.ToUInt16(GaugeAddType.HLinearIndicator);
                        }

                        ThisGaugeSettings.Title1 = GetTitle1(Gauges[i]);
                        ThisGaugeSettings.Title2 = GetTitle2(Gauges[i]);

                        if (GetTickCount(Gauges[i]).HasValue) { ThisGaugeSettings.TickCount = GetTickCount(Gauges[i]).Value; }
                        if (GetTickPrecision(Gauges[i]).HasValue) { ThisGaugeSettings.TickPrecision = GetTickPrecision(Gauges[i]).Value; }
                        if (GetScaleMin(Gauges[i]).HasValue) { ThisGaugeSettings.MinValue = GetScaleMin(Gauges[i]).Value; }
                        if (GetScaleMax(Gauges[i]).HasValue) { ThisGaugeSettings.MaxValue = GetScaleMax(Gauges[i]).Value; }

                        ThisGaugeSettings.Color1 = GetColor1(Gauges[i]);
                        ThisGaugeSettings.Color2 = GetColor2(Gauges[i]);
                        ThisGaugeSettings.Color3 = GetColor3(Gauges[i]);
                        ThisGaugeSettings.Color4 = GetColor4(Gauges[i]);

                        if (GetRange1(Gauges[i]).HasValue) { ThisGaugeSettings.Range1 = GetRange1(Gauges[i]).Value; }
                        if (GetRange2(Gauges[i]).HasValue) { ThisGaugeSettings.Range2 = GetRange2(Gauges[i]).Value; }
                        if (GetRange3(Gauges[i]).HasValue) { ThisGaugeSettings.Range3 = GetRange3(Gauges[i]).Value; }
                    }
                    else if (Gauges[i] is DigitalGauge)
                    {
                        // Digital gauges save only a scale minimum, plus digits and precision, and
                        // no maximum or tick settings.
                        ThisGaugeSettings.GaugeType = Convert.ToUInt16(GaugeAddType.DigitalIndicator);

                        ThisGaugeSettings.Title1 = GetTitle1(Gauges[i]);
                        ThisGaugeSettings.Title2 = GetTitle2(Gauges[i]);

                        if (GetScaleMin(Gauges[i]).HasValue) { ThisGaugeSettings.MinValue = GetScaleMin(Gauges[i]).Value; }
                        ThisGaugeSettings.Digits = GetDigits(Gauges[i]);
                        ThisGaugeSettings.Precision = GetPrecision(Gauges[i]);
                        ThisGaugeSettings.Color1 = GetColor1(Gauges[i]);
                        ThisGaugeSettings.Color2 = GetColor2(Gauges[i]);
                        ThisGaugeSettings.Color3 = GetColor3(Gauges[i]);
                        ThisGaugeSettings.Color4 = GetColor4(Gauges[i]);

                        if (GetRange1(Gauges[i]).HasValue) { ThisGaugeSettings.Range1 = GetRange1(Gauges[i]).Value; }
                        if (GetRange2(Gauges[i]).HasValue) { ThisGaugeSettings.Range2 = GetRange2(Gauges[i]).Value; }
                        if (GetRange3(Gauges[i]).HasValue) { ThisGaugeSettings.Range3 = GetRange3(Gauges[i]).Value; }
                    }

                    else if (Gauges[i] is StateIndicatorGauge)
                    {
                        // State indicators save only the minimum and the three range thresholds.
                        ThisGaugeSettings.GaugeType = Convert.ToUInt16(GaugeAddType.StateIndicator);

                        ThisGaugeSettings.Title1 = GetTitle1(Gauges[i]);
                        ThisGaugeSettings.Title2 = GetTitle2(Gauges[i]);

                        if (GetScaleMin(Gauges[i]).HasValue) { ThisGaugeSettings.MinValue = GetScaleMin(Gauges[i]).Value; }

                        if (GetRange1(Gauges[i]).HasValue) { ThisGaugeSettings.Range1 = GetRange1(Gauges[i]).Value; }
                        if (GetRange2(Gauges[i]).HasValue) { ThisGaugeSettings.Range2 = GetRange2(Gauges[i]).Value; }
                        if (GetRange3(Gauges[i]).HasValue) { ThisGaugeSettings.Range3 = GetRange3(Gauges[i]).Value; }
                    }
                    ThisTemplate.GaugeSettings[i] = ThisGaugeSettings;
                }
                XmlSerializer xsTemplate = new XmlSerializer(typeof(GaugeTemplate));
              
                // The writer must be closed before the file is reloaded for validation below.
                using (TextWriter writer = new StreamWriter(fileName))
                {
                    try
                    {
                        xsTemplate.Serialize(writer, ThisTemplate);
                    }
                    finally
                    {
                        writer.Close();
                    }
                }
                // This was set to read only when it was created, need to change it here.
                if (customC3Template)
                {
                    // Custom templates get their read-only flag cleared after writing.
                    FileInfo readOnlyFile = new FileInfo(fileName);
                    readOnlyFile.IsReadOnly = false;
                }
                // check schema
                XmlReaderSettings settings = new XmlReaderSettings();

                // The schema is an embedded resource, so this name must match the resource's
                // namespace path exactly.
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("DORLATIX.Controls.Managers.GaugeTemplateSchema.xsd");
                settings.Schemas.Add(null, XmlReader.Create(s));
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                // Reading to the end validates the whole document. The first error throws from
                // ValidationCallBack to the caller, and the written file stays on disk.
                XmlReader rdr = XmlReader.Create(new StringReader(doc.InnerXml), settings);
                while (rdr.Read())
                {}
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Rejects the template on any validation error. 
        void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            // Throwing stops reading at the first schema error or warning.
            throw new InvalidOperationException("Validation Error.");
        }
        #endregion

        /// <summary>
        /// Handler for units changing, updates gauge titles, units, etc.
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="oldUnit"></param>
        /// <param name="newUnit"></param>
        public void OnUnitChanged(UnitType unitType, Unit oldUnit, Unit newUnit)
        {
            for (int i = 0; i < Gauges.Count; i++)
            {
                // Gauges whose unit differs from oldUnit are left untouched. oldUnit must be
                // non-null.
                if (GaugeUnits[i] == oldUnit.Id)
                {
                    Gauges[i].BeginUpdate();

                    SetTitle2(Gauges[i], newUnit.Abbreviation);

                    // This uses .Value without a check, so it throws if the gauge has no scale
                    // minimum. Results are rounded to whole numbers, e.g. a converted 1034.2
                    // becomes 1034.
                    double value = UnitsManager.Convert(oldUnit, newUnit, (GetScaleMin(Gauges[i]).Value), true);
                    value = Math.Round(value, 0);
                    SetScaleMin(Gauges[i], (float)value);

                    // Only circular and linear gauges have a scale maximum to convert.
                    if (Gauges[i] is CircularGauge || Gauges[i] is LinearGauge)
                    {
                        value = UnitsManager.Convert(oldUnit, newUnit, GetScaleMax(Gauges[i]).Value, true);
                        value = Math.Round(value, 0);
                        SetScaleMax(Gauges[i], (float)value);

                    }
                    // Caution and danger starts exist only on circular gauges.
                    if (Gauges[i] is CircularGauge)
                    {
                        value = UnitsManager.Convert(oldUnit, newUnit, GetCautionRangeStart(Gauges[i]).Value, true);
                        value = Math.Round(value, 0);
                        SetCautionRange(Gauges[i], (float)value);


                        value = UnitsManager.Convert(oldUnit, newUnit, GetDangerRangeStart(Gauges[i]).Value, true);
                        value = Math.Round(value, 0);
                        SetDangerRange(Gauges[i], (float)value);
                    }

                    // Range thresholds are converted and rounded to whole units like the scale.
                    if (Gauges[i] is LinearGauge || Gauges[i] is DigitalGauge || Gauges[i] is StateIndicatorGauge)
                    {
                        value = UnitsManager.Convert(oldUnit, newUnit, GetRange1(Gauges[i]).Value, true);
                        value = Math.Round(value, 0);
                        SetRange1(Gauges[i], (float)value);

                        value = UnitsManager.Convert(oldUnit, newUnit, GetRange2(Gauges[i]).Value, true);
                        value = Math.Round(value, 0);
                        SetRange2(Gauges[i], (float)value);

                        value = UnitsManager.Convert(oldUnit, newUnit, GetRange3(Gauges[i]).Value, true);
                        value = Math.Round(value, 0);
                        SetRange3(Gauges[i], (float)value);
                    }


                    // The new unit is recorded only after all values are converted, so the getters
                    // above still read old-unit values.
                    GaugeUnits[i] = newUnit.Id;

                    Gauges[i].EndUpdate();
                }
            }
        }

        /// <summary>
        /// Updates the gauge units to match the channel data
        /// </summary>
        public void UpdateUnits()
		{
			// Any exception for one gauge is swallowed, and the loop moves on to the next gauge.
			for (int i = 0; i < GaugeChannels.Count; i++)
			{
				try
				{
					if (GaugeUnits[i] != null)
					{
						UnitID LastUnit = GaugeUnits[i];

						// This throws while channel info is not loaded yet. The catch at the end
						// of the loop absorbs it.
						UnitID NewUnit = UnitsManager.GetSelectedUnit(((UnitType)ChannelManager.GetChannelInfo(GaugeChannels[i]).UnitId.GenericType)).Id;
						string Title2 = GetTitle2(Gauges[i]);

						// A generic type of 0xFF is treated as having no unit, and the gauge is
						// left unchanged.
						if (NewUnit != null && NewUnit.GenericType != 0xFF)
						{
							string UpdatedTitle2 = UnitsManager.GetSelectedUnitAbreviation(NewUnit);

							// Values are converted only when the displayed unit text actually
							// changes, so repeated calls do not convert twice.
							if (UpdatedTitle2 != Title2)
							{
								Gauges[i].BeginUpdate();

								SetTitle2(Gauges[i], UpdatedTitle2);
                                #region Rounded scale ends
                                //With whole numbers, when we increase the range, the units were getting converted to very high numbers
                                //(like scale max of 150 became 314.xx) and then since it would be, for example, 325 PSI / 1.142 bar
                                //the user would switch and the max value would show 132.  This was because we weren't rounding, so the gauge 
                                //wouldn't have typed exact.  Note that it is not an issue with precision, just with the actual value that we wrote the UI textfield.
                                // The actual convert calculation is really accurate
                                double convertedValue = UnitsManager.Convert(LastUnit, NewUnit, GetScaleMin(Gauges[i]).Value, true);
                                convertedValue = Math.Round(convertedValue, 0); // so we that we can literaly tell users that though we calculate 
                                          // to LOTS of decimals, there is an exact value we set and if users set that gauge unit to type-back, it will be that exact value.
                                SetScaleMin(Gauges[i], (float)convertedValue);
                                #endregion

                                // Unlike the minimum, the maximum keeps the new unit's decimals,
                                // e.g. with 1 decimal 10.342 becomes 10.3. With no unit found it
                                // rounds to 0 decimals.
                                if (Gauges[i] is CircularGauge || Gauges[i] is LinearGauge)
								{
									double converted = UnitsManager.Convert(LastUnit, NewUnit, GetScaleMax(Gauges[i]).Value, true);

									int dec = 0;

									Unit tempUnit = UnitsManager.GetUnit(NewUnit);

									if (tempUnit != null)
									{
										dec = tempUnit.Decimals;
									}

									converted = Math.Round(converted, dec);
									SetScaleMax(Gauges[i], (float)converted);
								}

								if (Gauges[i] is CircularGauge)
								{
									// Caution and danger starts are converted here without
									// rounding.
									double cr = UnitsManager.Convert(LastUnit, NewUnit, GetCautionRangeStart(Gauges[i]).Value, true);
									SetCautionRange(Gauges[i], (float)cr);

									double dr = UnitsManager.Convert(LastUnit, NewUnit, GetDangerRangeStart(Gauges[i]).Value, true);
									SetDangerRange(Gauges[i], (float)dr);
								}

								if (Gauges[i] is LinearGauge || Gauges[i] is DigitalGauge || Gauges[i] is StateIndicatorGauge)
								{
									double r1 = UnitsManager.Convert(LastUnit, NewUnit, GetRange1(Gauges[i]).Value, true);
									SetRange1(Gauges[i], (float)r1);

									double r2 = UnitsManager.Convert(LastUnit, NewUnit, GetRange2(Gauges[i]).Value, true);
									SetRange2(Gauges[i], (float)r2);

									double r3 = UnitsManager.Convert(LastUnit, NewUnit, GetRange3(Gauges[i]).Value, true);
									SetRange3(Gauges[i], (float)r3);
								}

								// The new unit is stored last, so a failure partway through leaves
								// the old unit recorded and the gauge may be converted again.
								GaugeUnits[i] = NewUnit;

								Gauges[i].EndUpdate();
							}
						}
					}
				}
				catch { } // mostly InvalidOperationException -- channel data is not loaded yet
			}
		}

        /// <summary>
        /// Allows the load control settings to be changed externally.  This is the MAIN entry point for any load control sample data being
        /// passed to the gauge container.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="value1"></param>
        /// <param name="chan1"></param>
        /// <param name="value2"></param>
        /// <param name="chan2"></param>
        public void SetLoadControlProperties(SourceTypeID src, uint chan1, double value1, uint chan2, double value2)
        {
            // Record
            this.lastLoadControlSource = src;
            // These values are stored so SetGaugeChannelID can replay them when a gauge gets a new
            // channel.
            this.lastLoadControlChan1 = chan1;
            this.lastLoadControlChan2 = chan2;
            this.lastLoadControlValue1 = value1;
            this.lastLoadControlValue2 = value2;

            for (int i = 0; i < GaugeChannels.Count; i++)
            {
                if (GaugeChannels[i] != null)
                {
                    // chan1 is checked first, so if both channels are the same, value1 wins.
                    if (GaugeChannels[i].SourceType == src && GaugeChannels[i].SourceChannel == chan1)
                    {
                        Gauges[i].BeginUpdate();
                        float? thisVal = (float)value1;                        
                        SetMarkerValue(Gauges[i], thisVal);
                        Gauges[i].EndUpdate();
                        
                    }
                    else if (GaugeChannels[i].SourceType == src && GaugeChannels[i].SourceChannel == chan2)
                    {
                        // Int32.MinValue in value2 means there is no second target, and the marker
                        // is hidden instead.
                        if (value2 != Int32.MinValue)
                        {
                            Gauges[i].BeginUpdate();
                            float? thisVal = (float)value2;                            
                            SetMarkerValue(Gauges[i], thisVal);
                            Gauges[i].EndUpdate();
                        }
                        else if (GaugeContainer.GetMarkerVisibility(Gauges[i]))
                        {
                            Gauges[i].BeginUpdate();
                            GaugeContainer.SetMarkerVisibility(Gauges[i], false);
                            Gauges[i].EndUpdate();
                        }
                    }
                    else if (GaugeContainer.GetMarkerVisibility(Gauges[i]))
                    {
                        Gauges[i].BeginUpdate();
                        GaugeContainer.SetMarkerVisibility(Gauges[i], false);
                        Gauges[i].EndUpdate();
                        
                    }
                }
                else if (GaugeContainer.GetMarkerVisibility(Gauges[i]))
                {
                    Gauges[i].BeginUpdate();
                    GaugeContainer.SetMarkerVisibility(Gauges[i], false);
                    Gauges[i].EndUpdate();
                    
                }
            }
        }

        /// <summary>
        /// Sets the marker value for a gauge
        /// </summary>
        /// <param name="gauge"></param>
        /// <param name="value"></param>
        private void SetMarkerValue(BaseGauge gauge, float? value)
        {
            // Hide out-of-spec values, which could cause a wizard crash.
            if (value != null && ((value < GetScaleMin(gauge) && GetScaleMin(gauge) != null) || (value > GetScaleMax(gauge) && GetScaleMax(gauge) != null)))
            {
                // A value outside a known scale range hides the marker instead of placing it. A
                // null value skips this check.
                GaugeContainer.SetMarkerVisibility(gauge, false); // Wizard fix: need to be able to restore turned off marker.
                return;
            }
            
            // The marker is made visible again on every in-range value, which undoes an earlier
            // hide.
            GaugeContainer.SetMarkerVisibility(gauge, true); // Wizard fix: need to be able to restore turned off marker.
            // Circular gauges need at least one marker and linear gauges two. Other gauge types
            // only get the visibility change.
            if (gauge is CircularGauge)
            {
                ((CircularGauge)gauge).Markers[0].Value = value;
            }
            else if (gauge is LinearGauge)
            {
                ((LinearGauge)gauge).Markers[0].Value = value;
                ((LinearGauge)gauge).Markers[1].Value = value;
            }
        }

        /// <summary>
        /// Rounds the passed in value to the nearest Inc/Dec increment.
        /// </summary>
        /// <param name="chan"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private double RoundToNearestIncDec(uint chan, double value)
        {
            // Channels not listed below, or a step of 0, return 0 rather than the input value.
            double roundedVal = 0;
            double incDec = 0;

            //First get the channels else if case set them all when the inc/dec buttons
            //are enabled.
            if (chan == 19 /*CHANNEL_ID_RPM*/)
            {
                incDec = rpmIncDec;
            }
            else if (chan == 28674 /*CHANNEL_ID_SPEED_RT*/)
            {
                incDec = speedIncDec;
            }
            else if (chan == 28675 /*CHANNEL_ID_ACCEL_RT*/)
            {
                // added because the same units aren't used across all acceleration channels
                incDec = accelIncDec;
            }
            else if (chan == 0x700E || chan == 0x700E)
            {
                incDec = torqueIncDec;
            }
            else if (chan == 93 || chan == 94 || chan == 95 || chan == 96)
            {
                incDec = brakeIncDec;
            }


            // The value is rounded half-up in step units. For example, with a step of 50, 1230
            // gives 24.6 and rounds to 1250. With -1230, floor gives -25 and the remainder is 0.4,
            // so the result is -1250.
            if (incDec != 0)
            {
                //make the value an int so that we can do truncating or mod
                double leftValue = (double)value / incDec;
                double lv = 0;
                //go down to the integer below
                lv = Math.Floor(leftValue);
               

                //by the closest incDec
                if ((leftValue - Math.Floor(leftValue)) < 0.5)
                {
                roundedVal = lv * incDec;
                    
                }
                else
                {
                    //copied algorithm whole cloth from above,
                    //made the same difference in each case.
                    //the lv (integer below) and then
                    //add the incDec because we already know we're closer to the next
                    //value than we are to the one we went down to.
                    roundedVal = lv * incDec + incDec;
                }
            }

            return roundedVal;
        }

        public bool TemplateEdited
        {
            get { return templateEdited; }
            set { templateEdited = value;
                // The flag is mirrored to the container so both always read the same value.
                this.GaugeContainer.templateEdited = value;
            }
        }

        /// <summary>
        /// Returns the number of gauges of a certain gauge type
        /// </summary>
        /// <param name="gaugeType"></param>
        /// <returns></returns>
        public int GetGaugeCount(Type gaugeType)
        {
            // Types must match exactly, so subclasses of gaugeType are not counted.
            return Gauges.FindAll(delegate(BaseGauge g) { return g.GetType() == gaugeType; }).Count;
        }

        /// <summary>
        /// Returns the gauge index (out of all gauges) based on the relative index in the gauge type list.
        /// For example, if there are 6 gauges, but only 2 are DigitalGauges, then we can sort my type and find the 2nd out of the 2 digital
        /// and 6 total.
        /// </summary>
        /// <param name="gaugeType"></param>
        /// <param name="relativeIndex">index based on number of gauges of that particular type</param>
        /// <returns>index in the overall list, NOT the relative index</returns>
        public int GetGaugeTypeIndex(Type gaugeType, int relativeIndex)
        {
            int toReturn = -1;
            List<BaseGauge> thisGaugeList = Gauges.FindAll(delegate(BaseGauge g) { return g.GetType() == gaugeType; });

            // Returns -1 when there are fewer gauges of that type than relativeIndex + 1.
            if (thisGaugeList.Count >= relativeIndex + 1)
            {
                toReturn = Gauges.IndexOf(thisGaugeList[relativeIndex]);
            }
            return toReturn;
        }

        /// <summary>
        /// Sets a channel id if the gauge index is defined and the channel is not null
        /// </summary>
        /// <param name="gaugeIndex"></param>
        /// <param name="chanID"></param>
        /// <returns></returns>
        public bool TryGetGaugeChannelID(int gaugeIndex, out ChannelID chanID)
        {
            bool toReturn = false;
            chanID = new ChannelID();
            // An index past the end, or an unbound gauge, returns false with an empty ChannelID.
            if (gaugeIndex < GaugeChannels.Count)
            {
                if (GaugeChannels[gaugeIndex] != null)
                {
                    chanID.ChannelType = GaugeChannels[gaugeIndex].ChannelType;
                    chanID.FileIndex = GaugeChannels[gaugeIndex].FileIndex;
                    chanID.SourceChannel = GaugeChannels[gaugeIndex].SourceChannel;
                    chanID.SourceIndex = GaugeChannels[gaugeIndex].SourceIndex;
                    chanID.SourceType = GaugeChannels[gaugeIndex].SourceType;
                    toReturn = true;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Sets the associated ChannelID of a gauge to the new channel ID.
        /// </summary>
        /// <param name="gaugeIndex"></param>
        /// <param name="channelID">If channelID is null the gauge titles are reset to their defaults</param>
        public void SetGaugeChannelID(int gaugeIndex, ChannelID channelID)
        {
            ChannelID oldChannelID = GaugeChannels[gaugeIndex];
            GaugeChannels[gaugeIndex] = channelID;
            // Buffered samples belong to the old channel and are cleared so they are not shown
            // under the new one.
            if (GaugeSamples[gaugeIndex] != null)
            {
                GaugeSamples[gaugeIndex] = null;
            }
            // The old channel is deactivated only if no other gauge still uses it, which keeps
            // reference counts balanced.
            bool deactivate = true;
            for (int i = 0; i < Gauges.Count; i++)
            {
                if (i != gaugeIndex && GaugeChannels[i] == oldChannelID)
                {
                    deactivate = false;
                }
            }
            // deactivate/activate channel to update reference counts
            if (channelID != null && deactivate)
            {
                try
                {
                    // An empty lease Guid skips deactivation. Unbinding with a null channel leaves
                    // the old channel active.
                    if (this.LeaseID != default(Guid) && oldChannelID != null)
                    {
                        ChannelManager.Deactivate(this.LeaseID, oldChannelID);
                    }
                }
                catch (ArgumentException) { }
            }
            if (channelID != null)
            {
                try
                {
                    ChannelManager.Activate(this.LeaseID, channelID);
                }
                catch (ArgumentException) { }
            }

            this.Gauges[gaugeIndex].BeginUpdate();
            bool noChannelData = true;
            try
            {
                if (channelID != null)
                {
                    //set the title to the channel name
                    string newInfo = ChannelManager.GetChannelName(channelID);
                    // An empty channel name falls back to the localized default title.
                    if (newInfo == "")
                    {
                        newInfo = "Title".Localize(true) + " 1";
                    }
                    SetTitle1(Gauges[gaugeIndex], newInfo);
                    newInfo = string.Empty;

                    //set title to correct unit
                    ChannelInfo channelInfo = ChannelManager.GetChannelInfo(channelID);
                    UnitID unit = channelInfo.UnitId;
                    if (unit != null && unit.GenericType != 0xFF)
                    {
                        Unit u = UnitsManager.GetSelectedUnit(((UnitType)unit.GenericType));
                        // Stores the currently selected unit for the channel's generic type, not
                        // the channel's own unit.
                        GaugeUnits[gaugeIndex] = u.Id;
                        string updatedAbreviation = UnitsManager.GetSelectedUnitAbreviation(unit);
                        if (updatedAbreviation != "")
                        {
                            newInfo = updatedAbreviation;
                        }
                    }
                    else
                    {
                        GaugeUnits[gaugeIndex] = null; // handles default case (bits, for example)
                    }
                    SetTitle2(Gauges[gaugeIndex], newInfo);
					

                    //We only need set the max, if the channel has a max
                    double temp = ChannelManager.GetChannelInfo(channelID).PreferredMax;
                    // double.MaxValue means the channel has no preferred maximum. double.MinValue
                    // below means the same for the minimum.
                    if (temp != double.MaxValue)
                    {
                        SetScaleMax(Gauges[gaugeIndex], (float)temp);
                    }

                   
                    temp = ChannelManager.GetChannelInfo(channelID).PreferredMin;
                    if (temp != double.MinValue)
                    {
                        SetScaleMin(Gauges[gaugeIndex], (float)temp);
                    }

                    //Set precision based on unit
                    int pre =  channelInfo.Precision;
                    if (unit != null)
                    {
                        Unit curUnit = UnitsManager.GetSelectedUnit(((UnitType)unit.GenericType));
                        if (curUnit != null)
                        {
                            pre = curUnit.Decimals;
                        }
                    }
                    // -1 means no precision is defined, and 2 decimals are used instead.
                    if (pre == -1)
                    {
                        pre = 2;
                    }
                       
                    SetPrecision(Gauges[gaugeIndex], (int)pre);

                    //Set the data, this ensures that there is a valid marker but not a crazy one.
                    SetLoadControlProperties(lastLoadControlSource, lastLoadControlChan1, lastLoadControlValue1, lastLoadControlChan2, lastLoadControlValue2);
                    noChannelData = false;
                }
            }
            catch (ArgumentException) { }
            // Reached when the channel is null or an ArgumentException occurred, so default titles
            // are restored.
            if (noChannelData)
            {
                SetTitle1(Gauges[gaugeIndex], ("Title".Localize(true) + " 1"));
                SetTitle2(Gauges[gaugeIndex], ("Title".Localize(true) + " 2"));
            }
            this.Gauges[gaugeIndex].EndUpdate();
            this.GaugeContainer.Refresh();
        }

        /// <summary>
        /// Sets the Gauge min and max to these values.
        /// </summary>
        /// <param name="gaugeIndex"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void SetGaugeMinMax(int gaugeIndex, float min, float max)
        {
            this.Gauges[gaugeIndex].BeginUpdate();
            try
            {
                float maxTickNumber = max;
                int tickCount = -1;
                // Tries divisors 1, 10, 100 and 1000 until the spacing is 20 or less. For example,
                // 0 to 50 with i = 10 gives spacing 5 and 6 ticks. Ranges above 20000 leave
                // tickCount at -1.
                for (int i = 1; i <= 1000 && tickCount < 0; i *= 10)
                {
                    float spacing = (max - min) / i;
                    if (spacing <= 20)
                    {
                        float newTickCount = spacing + 1;
                        // Above 11 ticks, an odd count is halved, e.g. 19 becomes 9.5 and rounds
                        // to 10.
                        if (newTickCount > 11 && newTickCount % 2 != 0)
                        {
                            newTickCount /= 2;
                        }
                        tickCount = (int)Math.Round(newTickCount, MidpointRounding.AwayFromZero);
                        maxTickNumber = (float)Math.Round((float)(Math.Round(((max - min) / Math.Max(tickCount - 1, 1)), MidpointRounding.AwayFromZero) * (tickCount - 1)) + min, MidpointRounding.AwayFromZero);
                    }
                }
                SetTickCount(Gauges[gaugeIndex], tickCount);               
                SetScaleMax(Gauges[gaugeIndex], maxTickNumber);
                // Caution and danger starts are placed at the new maximum.
                SetCautionRange(Gauges[gaugeIndex], maxTickNumber);
                SetDangerRange(Gauges[gaugeIndex], maxTickNumber);
                // The minimum is set last, after the maximum and ranges.
                SetScaleMin(Gauges[gaugeIndex], min);
            }
            catch (ArgumentException) { }
            this.Gauges[gaugeIndex].EndUpdate();
        }


        /// <summary>
        /// Sets the internal Torque IncDec value
        /// </summary>
        /// <param name="val"></param>
        public void SetTorqueIncDecValue(double val)
        {
            torqueIncDec = val;
        }

        /// <summary>
        /// Sets the internal rpm incDec value
        /// </summary>
        /// <param name="val"></param>
        public void SetRpmIncDec(double val)
        {
            rpmIncDec = val;
        }

        /// <summary>
        /// Set SPeed incDec
        /// </summary>
        /// <param name="val"></param>
        public void SetSpeedIncDec(double val)
        {
            speedIncDec = val;
        }

        /// <summary>
        /// SetAcceleration incdec
        /// </summary>
        /// <param name="val"></param>
        public void SetAccelIncDec(double val)
        {
            accelIncDec = val;
        }

        /// <summary>
        /// Set Brake incDec
        /// </summary>
        /// <param name="val"></param>
        public void SetBrakeIncDec(double val)
        {
            brakeIncDec = val;
        }
    }

    /// <summary>
    /// Stores the animation state of a gauge, just value and time since last change
    /// </summary>
    class GaugeAnimationState
    {
        /// <summary>
        /// The time in ticks since the value was first animated.
        /// </summary>
        public long startTimeTicks;
        /// <summary>
        /// The initial value of the animation
        /// </summary>
        public double startValue;
        /// <summary>
        /// The target to animate to
        /// </summary>
        public double targetValue;
        /// <summary>
        /// The maximum value that the gauge can display (gauge max)
        /// </summary>
        public double gaugeRange;

        /// <summary>
        /// If the gauge is currently performing an animation from
        /// a previous point this is set to false.
        /// </summary>
        public bool isFinished = true;

        public GaugeAnimationState()
        {
        }
    }

}
