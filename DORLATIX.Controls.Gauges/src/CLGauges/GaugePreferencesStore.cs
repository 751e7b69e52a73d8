/*
 * Saves and restores a gauge's display settings in a database through PowerCoreDbContext, one row
 * per combination of gauge type, channel source type and channel source index. Each call opens its
 * own context on the stored path and disposes it before returning, so nothing is held between
 * calls. TryLoadPrefs rebuilds a DisplayRange from a row and assigns it to the gauge, along with
 * PinMinMax. StorePrefs writes the gauge's current range back, creating the row if needed and
 * replacing its breakpoints, so a store followed by a load with the same gauge type and channel
 * restores those settings.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Settings.data;
using DORLATIX.Settings.models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Linq;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    /// <summary>
    /// Manages storage and retrieval of graphical gauge display properties for various channels.
    /// </summary>
    public sealed class GaugePreferencesStore : IDisposable
    {
        /// <summary>
        /// Passed to every PowerCoreDbContext this class creates; it is never changed after
        /// construction.
        /// </summary>
        private readonly string _dbFilePath;

        public GaugePreferencesStore(string path)
        {
            _dbFilePath = path;
        }

        /// <summary>
        /// Counts every row in the GaugeProperties set, whatever its gauge type or channel.
        /// </summary>
        public int CountStoredPreferences()
        {
            using (PowerCoreDbContext context = new PowerCoreDbContext(_dbFilePath))
            {
                return context.GaugeProperties.Count();
            }
        }

        /// <summary>
        /// Tries to load saved properties for the given <see cref="CLGauge"/> then applies them. If no properties are available, this method
        /// does nothing then returns false.
        /// </summary>
        /// <param name="gauge"></param>
        /// <param name="id"></param>
        /// <returns> returns true if found pre-existing properties, false otherwise </returns>
        public bool TryLoadPrefs(CLGauge gauge, ChannelID id)
        {
            bool foundExisting = false;
            using (PowerCoreDbContext context = new PowerCoreDbContext(_dbFilePath))
            {
                // Find takes the key values in the order the model declares its composite key, so
                // these three casts must keep this order; it returns null when no row matches.
                var prefs = context.GaugeProperties.Find(new object[]
                {
                    (int) gauge.GaugeType,
                    (int) id.SourceType,
                    (int) id.SourceChannel
                });

                if (prefs != null)
                {
                    gauge.PinMinMax = prefs.PinMinMax;
                    // A missing stored minimum or maximum becomes a default DimensionedQuantity
                    // rather than a zero in some unit.
                    DisplayRange range = new DisplayRange(
                            prefs.Name, 
                            prefs.MinValue != null ? new DimensionedQuantity(prefs.MinValue.Value, prefs.MinValue?.UnitId) : default, 
                            prefs.MaxValue != null ? new DimensionedQuantity(prefs.MaxValue.Value, prefs.MaxValue?.UnitId) : default, 
                            prefs.Precision, 
                            id);

                    //ticks list is computed from values, therefore must be set before reference value and breakpoint values
                    range.Ticks = prefs.Ticks;

                    // Without a stored reference value the range keeps whatever the DisplayRange
                    // constructor gave it.
                    if (prefs.ReferenceValue != null)
                    {
                        range.ReferenceValue =
                            new DimensionedQuantity(prefs.ReferenceValue.Value, prefs.ReferenceValue?.UnitId);
                    }


                    if (prefs.Breakpoints != null)
                    {
                        foreach (BreakpointModel breakpoint in prefs.Breakpoints)
                        {
                            // Colours are stored as a 32-bit ARGB integer, so the colour's name is
                            // lost on storage.
                            Color c = Color.FromArgb(breakpoint.Color);

                            //uses reflection to convert a color back into one of its aliases
                            foreach (var p in typeof(Color).GetProperties(System.Reflection.BindingFlags.Static |
                                                                          System.Reflection.BindingFlags.Public))
                            {
                                // Only public static Color properties, the named colours, are
                                // compared; the first with the same ARGB replaces c, so a value
                                // equal to Color.Red.ToArgb() comes back as Color.Red. When
                                // several names share one value, whichever reflection lists first
                                // is kept.
                                if (p.PropertyType == typeof(Color))
                                {
                                    object val = p.GetValue(null);
                                    if (val is Color color)
                                    {
                                        if (c.ToArgb() == color.ToArgb())
                                        {
                                            c = color;
                                            break;
                                        }
                                    }
                                }
                            }

                            // The stored number and unit are given back to DimensionedQuantity in
                            // the same pairing StorePrefs wrote them.
                            Breakpoint actualBreakpoint = new Breakpoint(
                                new DimensionedQuantity(breakpoint.Value.Value, breakpoint.Value.UnitId), c);

                            range.Breakpoints.Add(actualBreakpoint);
                        }
                    }

                    // The range is assigned only after ticks, reference value and breakpoints are
                    // all filled in.
                    gauge.Range = range;
                    foundExisting = true;
                }
            }

            // False leaves the gauge exactly as it was.
            return foundExisting;
        }

        /// <summary>
        /// Writes the gauge's range to its row; when Range.Channel is null there is no key, nothing
        /// is added or changed, and SaveChanges has nothing to write.
        /// </summary>
        public void StorePrefs(CLGauge gauge)
        {
            using (PowerCoreDbContext context = new PowerCoreDbContext(_dbFilePath))
            {
                if (gauge.Range.Channel != null)
                {
                    var prefs = context.GaugeProperties.Find(new object[]
                    {
                        (int) gauge.GaugeType,
                        (int) gauge.Range.Channel.SourceType,
                        (int) gauge.Range.Channel.SourceChannel
                    });

                    //didn't find an existing entry
                    if (prefs == null)
                    {
                        // A new row gets its key from the gauge type and channel, and Add queues
                        // it for insertion on SaveChanges.
                        prefs = new GaugePropertiesModel();
                        prefs.GaugeType = (int) gauge.GaugeType;
                        prefs.ChannelSourceType = (int) gauge.Range.Channel.SourceType;
                        prefs.ChannelSourceIndex = (int) gauge.Range.Channel.SourceChannel;
                        context.GaugeProperties.Add(prefs);
                    }

                    // Guarantees a collection for the remove and add loops below.
                    if (prefs.Breakpoints == null)
                    {
                        prefs.Breakpoints = new List<BreakpointModel>();
                    }

                    //Update fields
                    prefs.MaxValue = new DimensionedQuantityModel()
                        { Value = gauge.Range.Max.AsSelectedUnit, UnitId = gauge.Range.Max.SelectedUnit };
                    // Limits are saved as the number in the selected unit together with that unit,
                    // so loading shows them in the same unit.
                    prefs.MinValue = new DimensionedQuantityModel()
                        { Value = gauge.Range.Min.AsSelectedUnit, UnitId = gauge.Range.Min.SelectedUnit };

                    // An invalid reference value leaves any previously stored one unchanged rather
                    // than clearing it.
                    if (gauge.Range.ReferenceValue.IsValid())
                    {
                        prefs.ReferenceValue = new DimensionedQuantityModel()
                        {
                            Value = gauge.Range.ReferenceValue.AsSelectedUnit,
                            UnitId = gauge.Range.ReferenceValue.SelectedUnit
                        };
                    }

                    prefs.Name = gauge.Range.Name;
                    prefs.Precision = gauge.Range.Precision;
                    prefs.Ticks = gauge.Range.Ticks;

                    //Remove all breakpoints
                    foreach (BreakpointModel bpm in prefs.Breakpoints.ToArray())
                    {
                        // Iterating a ToArray copy allows removal during the loop; removing from
                        // the Breakpoints set as well marks each old row for deletion instead of
                        // only detaching it from prefs.
                        prefs.Breakpoints.Remove(bpm);
                        context.Breakpoints.Remove(bpm);
                    }

                    prefs.PinMinMax = gauge.PinMinMax;
                    //Add breakpoints
                    foreach (Breakpoint point in gauge.Range.Breakpoints)
                    {
                        // New breakpoint rows hang off prefs and are inserted on SaveChanges; the
                        // colour is reduced to its ARGB integer.
                        prefs.Breakpoints.Add(new BreakpointModel()
                        {
                            Value = new DimensionedQuantityModel()
                                { Value = point.Value.AsSelectedUnit, UnitId = point.Value.SelectedUnit },
                            Color = point.Color.ToArgb()
                        });
                    }
                }

                // Insert or update of the row, breakpoint deletions and additions are all
                // committed by this single call.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Nothing to release, since each method disposes its own context.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
