/*
 * Checks that load test definitions keep speed values in ft/s while taking and showing them in
 * mph, and that they come back intact from an XmlSerializer round trip. A step test is built
 * through its converted properties, read back through the unconverted ones, reloaded, then
 * re-initialised in rpm. A custom test's point table is checked for dropping triggers that do not
 * rise, for keeping Power targets unconverted, and for emptying when its Y source changes.
 */
using System.IO;
using System.Xml.Serialization;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.LoadControl;
using Xunit;

namespace DORLATIX.Tests.LoadControl
{
    public class TestDefinitionTests
    {
        /// <summary>
        /// Serializes into an in-memory string and reads it back with the same serializer, so only
        /// what XmlSerializer writes out survives into the returned copy.
        /// </summary>
        static T RoundTrip<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var text = new StringWriter();
            serializer.Serialize(text, value);
            return (T)serializer.Deserialize(new StringReader(text.ToString()));
        }

        [Fact]
        public void StepTestKeepsNativeUnitsAndSurvivesXml()
        {
            // Speed steps are kept in ft/s and shown in mph; engine speed steps in rpm.
            var test = new LoadStepTest { Source = LoadControlSource.Speed, StartValue = 60, StepValue = 15, HoldTime = 1500 };
            // 60 mph is stored as 88 ft/s (60 × 5280 / 3600) and the 15 mph step as 22 ft/s.
            Assert.Equal(88, test.StartValue_Unconverted, 6);
            Assert.Equal(22, test.StepValue_Unconverted, 6);
            // The hold time is not converted: 1500 ms in, 1500 ms out.
            Assert.Equal(1500, test.GetHoldTimeMilliseconds());

            LoadStepTest back = RoundTrip(test);
            Assert.Equal(LoadControlSource.Speed, back.Source);
            Assert.Equal(88, back.StartValue_Unconverted, 6);
            Assert.Equal(1500, back.GetHoldTimeMilliseconds());

            // Engine speed is kept in rpm, so after this the converted properties equal the raw
            // values given.
            back.InitUnconverted(LoadControlSource.EngineSpeed, 2000, 500, 3000);
            Assert.Equal((2000.0, 500.0, 3000.0), (back.StartValue, back.StepValue, back.HoldTime));
        }

        [Fact]
        public void CustomTestConvertsPointsKeepsTriggersIncreasingAndSurvivesXml()
        {
            var speed = new ChannelID(SourceTypeID.Dyno, 0, 0x30, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
            var test = new CustomLoadTest { XChannel = speed, YChannel = LoadControlSource.Torque };
            test.Add(new LoadPoint(100, 30)); // 100 ft-lb at 30 mph
            test.Add(new LoadPoint(200, 60));
            // 45 mph is below the previous 60 mph trigger, so the point is dropped.
            test.Add(new LoadPoint(300, 45)); // not above the last trigger: dropped
            Assert.Equal(2, test.Count());
            Assert.Equal(44, test.GetUnconvertedPoint(0).TriggerValue, 6); // kept in ft/s
            // The indexer returns converted values: the 60 mph trigger and the 200 target.
            Assert.Equal(60, test[1].TriggerValue, 6);
            Assert.Equal(200, test[1].TargetValue, 6);

            CustomLoadTest back = RoundTrip(test);
            Assert.Equal(speed, back.XChannel);
            Assert.Equal(LoadControlSource.Torque, back.YChannel);
            Assert.Equal(2, back.Count());
            // The second trigger, 60 mph, comes back from XML as 88 ft/s.
            Assert.Equal(88, back.GetUnconvertedPoint(1).TriggerValue, 6);

            // A collection is cut at the first trigger that does not increase.
            var points = new LoadPointCollection { new LoadPoint(1, 10), new LoadPoint(2, 20), new LoadPoint(3, 15), new LoadPoint(4, 30) };
            // Triggers 10, 20, 15, 30: the cut at 15 also drops 30, even though 30 rises again.
            back.SetCollection(points);
            Assert.Equal(new[] { 10.0, 20.0 }, back.GetCollection().ConvertAll(p => p.TriggerValue));

            // Power targets (a brake percent) are not converted; a new Y source empties the table.
            back.YChannel = LoadControlSource.Power;
            Assert.Equal(0, back.Count());
            back.Add(new LoadPoint(40, 30));
            Assert.Equal(40, back.GetUnconvertedPoint(0).TargetValue);
            Assert.Equal(LoadControlSource.Power, RoundTrip(back).YChannel);
        }
    }
}
