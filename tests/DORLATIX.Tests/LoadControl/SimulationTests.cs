using System;
using System.Threading;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.LoadControl;
using DORLATIX.Tests.Portal;
using Xunit;
using static DORLATIX.Tests.LoadControl.LoadManagerTests;

namespace DORLATIX.Tests.LoadControl
{
    /// <summary>
    /// Each simulation runs as the load manager runs it (its periodic timer applies the load) on
    /// channel samples fed here; the set points the dyno gets are worked out by hand.
    /// </summary>
    public class SimulationTests
    {
        static ChannelID NewChannel(uint number, Unit unit)
        {
            var id = new ChannelID((SourceTypeID)201, 0, number, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
            ChannelManager.AddAvailableChannel(id, new ChannelInfo { Name = "Test " + number, UnitId = unit });
            return id;
        }

        static void Feed(ChannelID id, double value) => ChannelManager.AddChannelSample(id, new Sample(value, DateTime.Now));

        /// <summary>Runs a simulation through the load manager on a connected dyno, then clears it.</summary>
        static void Run(LoadSimulation simulation, Action body, params ChannelID[] channels)
        {
            using (new ConnectedDyno())
            {
                LoadManager.RpmLoadMethod = RpmLoadControlMethod.DynoRpm;
                LoadManager.TieDrumsTogether = false;
                LoadManager.LoadSimulation = simulation;
                LoadManager.SimulationEnabled = true;
                try
                {
                    body();
                }
                finally
                {
                    LoadManager.ClearSimulation();
                    ChannelManager.RemoveAvailable(channels);
                }
            }
        }

        [Fact]
        public void RoadLoadHoldsTheAccelerationLeftAfterDragAndRollingLoss()
        {
            ChannelID speed = NewChannel(1, Unit.Speed.mph), force = NewChannel(2, Unit.Force.lbf);
            LoadManager.SetRoadLoadSimulation(speed, force, 2000, 25, 0.3f);
            Run(LoadManager.LoadSimulation, () =>
            {
                Assert.Equal(LoadTestMode.RoadLoadSimulation, LoadManager.TestMode);
                Feed(speed, 45);
                Feed(speed, 55);
                Feed(force, 200);
                // m = 2000 lb = 907.184 kg, A = 25 ft² = 2.322575 m², v = mean(45, 55) mph = 22.352 m/s,
                // F = 200 lbf = 889.6443 N; drag = 0.5·1.225·0.3·A·v² = 213.2209 N, rolling = m·9.86·0.015
                // = 134.1725 N; a = (F − 1.15·(drag + rolling)) / m = 0.540289 m/s² = 1.772603 ft/s².
                Eventually(() => WasSent(LoadControlSource.Acceleration, 1.772603));
            }, speed, force);
        }

        [Fact]
        public void StepTestRaisesTheTargetOnceTheSpeedHeldWithinFivePercent()
        {
            ChannelID speed = NewChannel(3, Unit.Speed.fps);
            // From 30 mph in 10 mph steps (kept in ft/s: 44 and 14.667), held 100 ms.
            var test = new LoadStepTest { Source = LoadControlSource.Speed, StartValue = 30, StepValue = 10, HoldTime = 100 };
            Run(new StepTestSimulation(speed, test), () =>
            {
                Assert.Equal(LoadTestMode.Step, LoadManager.TestMode);
                Eventually(() => WasSent(LoadControlSource.Speed, 44));
                Feed(speed, 39.6); // 10 % off: the hold does not start (else 43 below would end it)
                Thread.Sleep(150);
                Feed(speed, 43); // within 5 %: the hold starts
                Feed(speed, 45);
                Assert.True(WasSent(LoadControlSource.Speed, 44));
                Thread.Sleep(150);
                Feed(speed, 44.5); // held past 100 ms: next step, 40 mph = 58.667 ft/s
                Eventually(() => WasSent(LoadControlSource.Speed, 58.666667));
            }, speed);
        }

        [Fact]
        public void CustomTestInterpolatesItsTargetFromTheXChannel()
        {
            ChannelID speed = NewChannel(4, Unit.Speed.mph);
            var test = new CustomLoadTest { XChannel = speed, YChannel = LoadControlSource.Torque };
            test.Add(new LoadPoint(100, 20));
            test.Add(new LoadPoint(200, 40));
            Run(new CustomLoadSimulation(test), () =>
            {
                Eventually(() => WasSent(LoadControlSource.Torque, 100)); // no x yet: the first target
                Feed(speed, 25);
                Eventually(() => WasSent(LoadControlSource.Torque, 125)); // 100 + (25 − 20) / (40 − 20) · 100
                Feed(speed, 55);
                Eventually(() => WasSent(LoadControlSource.Torque, 200)); // past the last trigger
            }, speed);
        }

        [Fact]
        public void CustomTestByTimeFollowsTheTimeSinceItStarted()
        {
            var test = new CustomLoadTest { YChannel = LoadControlSource.Speed };
            test.Add(new LoadPoint(10, 0)); // 10 mph at 0 ms
            test.Add(new LoadPoint(10, 1000));
            test.Add(new LoadPoint(50, 1100)); // 50 mph from 1.1 s on
            Run(new CustomLoadSimulation(test), () =>
            {
                Assert.Equal(LoadTestMode.Custom, LoadManager.TestMode);
                Assert.True(WasSent(LoadControlSource.Speed, 14.666667)); // 10 mph in ft/s
                Eventually(() => WasSent(LoadControlSource.Speed, 73.333333)); // 50 mph in ft/s
            });
        }

        [Fact]
        public void WarmUpSwitchesTheDutyCycleAtItsSpeedBounds()
        {
            ChannelID speed = NewChannel(5, Unit.Speed.mph);
            var warmUp = new WarmUpSimulation(speed, new DimensionedQuantity(30, Unit.Speed.mph), new DimensionedQuantity(60, Unit.Speed.mph), 80, 10);
            Run(warmUp, () =>
            {
                // The duty cycle is a brake percent; Power is LoadManager's brake-percent source.
                Eventually(() => WasSent(LoadControlSource.Power, 80));
                Feed(speed, 65);
                Eventually(() => WasSent(LoadControlSource.Power, 10));
                Feed(speed, 45); // between the bounds the state holds
                Thread.Sleep(300);
                Assert.True(WasSent(LoadControlSource.Power, 10));
                Feed(speed, 25);
                Eventually(() => WasSent(LoadControlSource.Power, 80));
            }, speed);
        }
    }
}
