/*
 * Tests GaugePreferencesStore, which keeps a gauge's settings in a database file and loads them
 * into another gauge. Stored rows are keyed by the gauge's kind and its channel. Each test builds
 * gauges directly under a CLGaugePanel that is never shown, stores one gauge's range and options,
 * and loads them into a fresh gauge. It works on a temp file that the finally block deletes. A
 * second store opened on the same path shows the rows persist in the file.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges.CLGauges;
using DORLATIX.Settings.data;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class GaugePreferencesTests
    {
        /// <summary>
        /// Two channels differing only in number, used to show the channel is part of the key.
        /// </summary>
        static readonly ChannelID Rpm = new ChannelID((SourceTypeID)233, 0, 7);
        static readonly ChannelID Torque = new ChannelID((SourceTypeID)233, 0, 8);

        /// <summary>
        /// Builds a 500..7000 rpm range on Rpm with precision 1, 8 ticks and a 6000 reference
        /// value. Breakpoints are added in the order given, each in rpm.
        /// </summary>
        static DisplayRange EngineSpeed(params (double value, Color color)[] breakpoints)
        {
            var range = new DisplayRange("Engine Speed", new DimensionedQuantity(500, Unit.RPM.rpm), new DimensionedQuantity(7000, Unit.RPM.rpm), 1, Rpm)
            {
                Ticks = 8,
                ReferenceValue = new DimensionedQuantity(6000, Unit.RPM.rpm),
            };
            foreach (var (value, color) in breakpoints)
                range.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(value, Unit.RPM.rpm), color));
            return range;
        }

        /// <summary>
        /// Every call makes a new 200x100 digital gauge, so each load starts from default settings.
        /// </summary>
        static CLDigitalGauge Digital(CLGaugePanel panel) => new CLDigitalGauge(panel) { Size = new SizeF(200, 100) };

        [Fact]
        public void PreferencesStoredFromOneGaugeLoadIntoAnotherOfTheSameKindOnTheSameChannel()
        {
            // GetTempFileName creates an empty file, on which the store is opened.
            string path = Path.GetTempFileName();
            try
            {
                Ui.Run(async () =>
                {
                    using (var panel = new CLGaugePanel())
                    {
                        var store = new GaugePreferencesStore(path);
                        var stored = Digital(panel);
                        // PinMinMax is set to true here because a new gauge starts false, so the
                        // load below is seen to change it.
                        stored.PinMinMax = true;
                        stored.Range = EngineSpeed((5500, Color.Yellow), (6500, Color.Red));
                        store.StorePrefs(stored);

                        var loaded = Digital(panel);
                        Assert.False(loaded.PinMinMax);
                        Assert.True(store.TryLoadPrefs(loaded, Rpm));
                        Assert.True(loaded.PinMinMax);
                        Assert.Equal("Engine Speed", loaded.Range.Name);
                        Assert.Equal((500.0, Unit.RPM.rpm), (loaded.Range.Min.Value, loaded.Range.Min.StorageUnit));
                        Assert.Equal((7000.0, Unit.RPM.rpm), (loaded.Range.Max.Value, loaded.Range.Max.StorageUnit));
                        Assert.Equal((6000.0, Unit.RPM.rpm), (loaded.Range.ReferenceValue.Value, loaded.Range.ReferenceValue.StorageUnit));
                        Assert.Equal((1, 8), (loaded.Range.Precision, loaded.Range.Ticks));
                        // The loaded range takes the very ChannelID passed to TryLoadPrefs.
                        Assert.Same(Rpm, loaded.Range.Channel);
                        // Colours come back as the named colours, not bare ARGB values.
                        Assert.Equal(new[] { (5500.0, Color.Yellow), (6500.0, Color.Red) }, loaded.Range.Breakpoints.Select(b => (b.Value.Value, b.Color)));

                        // The key is gauge kind and channel: another kind on this channel, or this
                        // kind on another channel, finds nothing and is left as it was.
                        var circular = new CLCircularGauge(panel) { Size = new SizeF(200, 200) };
                        // The range reference is kept so the failed load below can be shown to
                        // have left it untouched.
                        DisplayRange before = circular.Range;
                        Assert.False(store.TryLoadPrefs(circular, Rpm));
                        Assert.Same(before, circular.Range);
                        // Nothing has been stored yet for a digital gauge on Torque.
                        Assert.False(store.TryLoadPrefs(Digital(panel), Torque));

                        // Storing again updates the one row and replaces its breakpoints.
                        stored.PinMinMax = false;
                        stored.Range = EngineSpeed((6800, Color.Red));
                        // Same kind and same channel as before, so this store updates the existing
                        // row rather than adding a second one.
                        store.StorePrefs(stored);
                        var reloaded = Digital(panel);
                        Assert.True(store.TryLoadPrefs(reloaded, Rpm));
                        Assert.False(reloaded.PinMinMax);
                        Assert.Equal(new[] { (6800.0, Color.Red) }, reloaded.Range.Breakpoints.Select(b => (b.Value.Value, b.Color)));
                        // After two stores of the same gauge the count is still 1.
                        Assert.Equal(1, store.CountStoredPreferences());

                        // The count covers every gauge kind and channel.
                        circular.Range = EngineSpeed();
                        store.StorePrefs(circular);
                        var torque = Digital(panel);
                        // Precision 0 and no tick count set, unlike the EngineSpeed ranges.
                        torque.Range = new DisplayRange("Torque", new DimensionedQuantity(0, Unit.Torque.ftlb), new DimensionedQuantity(400, Unit.Torque.ftlb), 0, Torque);
                        store.StorePrefs(torque);
                        // A new store on the same path counts the same 3 rows, so the rows persist
                        // in the file.
                        Assert.Equal(3, new GaugePreferencesStore(path).CountStoredPreferences());
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AStoredRowWithoutMinOrMaxLoadsThemAsEmptyQuantities()
        {
            string path = Path.GetTempFileName();
            try
            {
                Ui.Run(async () =>
                {
                    using (var panel = new CLGaugePanel())
                    {
                        var store = new GaugePreferencesStore(path);
                        var stored = Digital(panel);
                        stored.Range = EngineSpeed((6500, Color.Red));
                        store.StorePrefs(stored);
                        // Opens a database context on the same file and clears MaxValueId in every
                        // GaugeProperties row, leaving the stored range with no maximum.
                        using (var db = new PowerCoreDbContext(path))
                            db.Database.ExecuteSqlCommand("UPDATE GaugeProperties SET MaxValueId = NULL");

                        var loaded = Digital(panel);
                        Assert.True(store.TryLoadPrefs(loaded, Rpm));
                        Assert.Equal(500.0, loaded.Range.Min.Value);
                        // The missing maximum loads as an invalid quantity, while the minimum and
                        // breakpoints load as stored.
                        Assert.False(loaded.Range.Max.IsValid());
                        Assert.Equal(new[] { 6500.0 }, loaded.Range.Breakpoints.Select(b => b.Value.Value));
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
