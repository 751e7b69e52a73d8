/*
 * Tests the load manager against a connected dyno by reading back, through DynoPortal, the
 * load-control parameters the dyno was last sent. They cover clamping, stepping and unit
 * conversion of manual set points, switching load on and off, holding an RPM target directly or as
 * a speed, and saving and resetting settings. LoadManager's settings are static and shared with
 * other tests, so each test sets the ones it relies on and restores some in finally blocks. Work
 * done on the manager's timers is awaited with Eventually rather than asserted at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Design.Delegates;
using DORLATIX.DevicePortal;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Devices.DynoRT.CPU.Status;
using DORLATIX.LoadControl;
using DORLATIX.Tests.Portal;
using Xunit;

namespace DORLATIX.Tests.LoadControl
{
    public class LoadManagerTests
    {
        /// <summary>Asserts what the dyno was last told to hold, in its native units.</summary>
        internal static void AssertSent(LoadControlSource source, double setPoint1, double setPoint2)
        {
            // Set points are compared after rounding to three decimal places, so converted values
            // such as ft/s from mph need not match exactly.
            LoadControlParams sent = DynoPortal.GetLoadControl();
            Assert.Equal(source, sent.Source);
            Assert.Equal(setPoint1, sent.SetPoint1, 3);
            Assert.Equal(setPoint2, sent.SetPoint2, 3);
        }

        /// <summary>
        /// The non-asserting form, for polling inside Eventually. Only SetPoint1 is checked, within
        /// 1e-3, and SetPoint2 is ignored.
        /// </summary>
        internal static bool WasSent(LoadControlSource source, double setPoint)
        {
            LoadControlParams sent = DynoPortal.GetLoadControl();
            return sent.Source == source && Math.Abs(sent.SetPoint1 - setPoint) < 1e-3;
        }

        /// <summary>Waits (at most 5 s) for work done on the load manager's timers.</summary>
        internal static void Eventually(Func<bool> condition)
        {
            // 250 tries at 20 ms is the 5 s limit. The final assert checks the condition once
            // more, so a condition that turns true after the last sleep still passes.
            for (int i = 0; i < 250 && !condition(); i++)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        /// <summary>
        /// Edits the dyno's own data file and sends it back with no progress callback. A nonzero
        /// drum 2 mass is what the tests below use to give the dyno a second drum.
        /// </summary>
        static void SetDrums(float drum1Circumference, float drum2Mass)
        {
            DataFile file = DynoPortal.GetDataFile();
            DynoPortal.GetDrum1Config(file).DrumCircumference = drum1Circumference;
            DynoPortal.GetDrum2Config(file).DrumMass = drum2Mass;
            DynoPortal.SendDynoDataFile(file, (ProgressDelegate)null);
        }

        [Fact]
        public void ManualLoadIsClampedInSelectedUnitsSteppedAndSentInNativeUnits()
        {
            using (new ConnectedDyno())
            {
                LoadManager.RpmLoadMethod = RpmLoadControlMethod.DynoRpm;
                LoadManager.TieDrumsTogether = false;
                LoadManager.SpeedIncrement = new DimensionedQuantity(2, Unit.Speed.mph);
                // Set to Off before subscribing, so the first recorded change reports Off as its
                // previous source.
                LoadManager.SetLoadControl(LoadControlSource.Off, 0, 0);
                var changes = new List<LoadControlChangedArgs>();
                LoadControlChangedEvent handler = (s, e) => changes.Add(e);
                LoadManager.LoadControlChanged += handler;
                try
                {
                    // Speed is given in the selected unit (mph) and sent in ft/s: 60 mph = 88 ft/s.
                    // With one drum, drum 2 follows drum 1.
                    LoadManager.SetLoadControl(LoadControlSource.Speed, 60, 0);
                    // 60 mph × 5280 / 3600 = 88 ft/s. Drum 2 gets 88 as well, though 0 was asked.
                    AssertSent(LoadControlSource.Speed, 88, 88);
                    LoadControlChangedArgs change = Assert.Single(changes);
                    Assert.Equal((LoadControlSource.Speed, LoadControlSource.Off), (change.Source, change.PreviousSource));
                    Assert.Equal(60, change.SetPoint1, 6);
                    // The same source and set point 1 again. With one drum the second set point is
                    // ignored, so the state is unchanged and no event is raised.
                    LoadManager.SetLoadControl(LoadControlSource.Speed, 60, 60);
                    Assert.Single(changes); // no change, no event

                    // SpeedIncrement is 2 mph: 60 goes to 62, then two decrements give 58.
                    LoadManager.IncrementLoad();
                    Assert.Equal(62, LoadManager.SetPoint1, 6);
                    LoadManager.DecrementLoad();
                    LoadManager.DecrementLoad();
                    Assert.Equal(58, LoadManager.SetPoint1, 6);
                    // 300 mph is above the 250 mph maximum and is clamped to it.
                    LoadManager.SetLoadControl(LoadControlSource.Speed, 300, 300);
                    Assert.Equal(250, LoadManager.SetPoint1, 6); // SpeedMax

                    // The dyno's own state is read back: 44 ft/s = 30 mph.
                    DynoPortal.SetLoadControl(new LoadControlParams { Source = LoadControlSource.Speed, SetPoint1 = 44, SetPoint2 = 44 });
                    // Reads the dyno's state, not the manager's last request: 44 ft/s × 3600 /
                    // 5280 = 30 mph.
                    LoadManager.GetLoadControl(out LoadControlSource source, out double setPoint1, out double setPoint2);
                    Assert.Equal(LoadControlSource.Speed, source);
                    Assert.Equal(30, setPoint1, 6);

                    // With a second drum torque set points go apart (clamped at 10000 ft-lb) unless the drums are tied.
                    SetDrums(0, 1);
                    // Drum 2 mass 1 gives a second drum, so the set points differ; 12000 is
                    // clamped to 10000.
                    LoadManager.SetLoadControl(LoadControlSource.Torque, 100, 12000);
                    AssertSent(LoadControlSource.Torque, 100, 10000);
                    LoadManager.TieDrumsTogether = true;
                    LoadManager.SetLoadControl(LoadControlSource.Torque, 150, 20);
                    AssertSent(LoadControlSource.Torque, 150, 150);
                    LoadManager.TieDrumsTogether = false;
                    LoadManager.SetLoadControl(LoadControlSource.GrossAxleTorque, 120, 40);
                    // For the axle-torque sources the set points are brake percent, clamped to
                    // 0..100: 120 becomes 100 here and −5 becomes 0 below.
                    AssertSent(LoadControlSource.GrossAxleTorque, 100, 40); // brake percent
                    LoadManager.SetLoadControl(LoadControlSource.NetAxleTorque, -5, 130);
                    AssertSent(LoadControlSource.NetAxleTorque, 0, 100);
                    Assert.Equal(100, LoadManager.LCMax);
                }
                finally
                {
                    // The manager is static, so a handler left attached would keep collecting
                    // events from later tests.
                    LoadManager.LoadControlChanged -= handler;
                }
            }
        }

        [Fact]
        public void LoadIsTurnedOnAndOffAndItsUseWhileLoggingIsNoted()
        {
            using (new ConnectedDyno())
            {
                LoadManager.TurnLoadOn();
                Assert.True(LoadManager.IsLoadOn());
                LoadManager.TurnLoadOff();
                Assert.False(LoadManager.IsLoadOn());

                // Load turned on while sampling is what sets LoadControlUsed; before that it stays
                // false.
                DynoPortal.SetSampling(true);
                Assert.False(LoadManager.LoadControlUsed);
                LoadManager.TurnLoadOn();
                Assert.True(LoadManager.LoadControlUsed);
                LoadManager.TurnLoadOff();
                DynoPortal.SetSampling(false);
            }
            // Disposing the connected dyno leaves load off.
            Assert.False(LoadManager.IsLoadOn());
        }

        [Fact]
        public void RpmTargetIsHeldByTheDynoOrAsASpeedThroughTheGearRatio()
        {
            using (var dyno = new ConnectedDyno())
            {
                // A 10 ft drum 1 circumference and no second drum, used by the gear-ratio
                // conversion below.
                SetDrums(10, 0);
                LoadManager.RpmLoadMethod = RpmLoadControlMethod.DynoRpm;
                LoadManager.SetLoadControl(LoadControlSource.RPM, 3600, 3600);
                AssertSent(LoadControlSource.RPM, 3600, 3600);

                // Fixed ratio: 30 / 10 * 60 / 10 ft drum = 18, so 3600 rpm is held as a speed of 200.
                DynoPortal.SetRpmGearRatio(30);
                LoadManager.RpmLoadMethod = RpmLoadControlMethod.FixedGearRatio;
                // Changing the method alone re-sends the current target: 3600 / 18 = 200 as a
                // speed.
                AssertSent(LoadControlSource.Speed, 200, 200);
                LoadManager.GetLoadControl(out LoadControlSource source, out double setPoint1, out _);
                // GetLoadControl still reports the RPM target that was asked for, not the speed
                // sent in its place.
                Assert.Equal((LoadControlSource.RPM, 3600.0), (source, setPoint1));

                try
                {
                    // Dynamic ratio: the steady measured ratios average 30, so 3000 rpm is held as 100.
                    LoadManager.RpmLoadMethod = RpmLoadControlMethod.DynamicGearRatio;
                    LoadManager.SetLoadControl(LoadControlSource.RPM, 3000, 3000);
                    // Ratio and engine-speed samples are posted as channel data; the speed is
                    // worked out on the manager's timer, so the result is polled for.
                    foreach (double ratio in new[] { 29.9, 30.0, 30.1 })
                        dyno.Post(ChannelMap.GEAR_RATIO_ID, ratio);
                    dyno.Post(ChannelMap.ENGINE_SPEED_ID, 2000);
                    Eventually(() => WasSent(LoadControlSource.Speed, 100));
                }
                finally
                {
                    // Restored in finally so later tests do not start in dynamic-ratio mode.
                    LoadManager.RpmLoadMethod = RpmLoadControlMethod.DynoRpm;
                }
                // Going back to DynoRpm re-sends the held target of 3000 as RPM.
                AssertSent(LoadControlSource.RPM, 3000, 3000);
            }
        }

        [Fact]
        public void SettingsAreSavedLoadedAndReset()
        {
            try
            {
                LoadManager.RpmIncrement = new DimensionedQuantity(250, Unit.RPM.rpm);
                LoadManager.TieDrumsTogether = true;
                LoadManager.LCSource = LoadControlSource.Torque;
                LoadManager.SaveSettings();
                LoadManager.RpmIncrement = new DimensionedQuantity(0, Unit.RPM.rpm);
                // An increment of 0 is raised to the smallest step, 25 rpm.
                Assert.Equal(25, LoadManager.RpmIncrement.AsUnit(Unit.RPM.rpm)); // the smallest step
                LoadManager.TieDrumsTogether = false;
                LoadManager.LCSource = LoadControlSource.Off;

                // Loading brings back the values saved above, undoing the changes made since.
                LoadManager.LoadSettings();
                Assert.Equal(250, LoadManager.RpmIncrement.AsUnit(Unit.RPM.rpm));
                Assert.True(LoadManager.TieDrumsTogether);
                Assert.Equal(LoadControlSource.Torque, LoadManager.LCSource);
            }
            finally
            {
                // Reset and then load, so the stored settings are the defaults checked below: 100
                // rpm increment, drums untied, source Off.
                LoadManager.ResetLCSettings();
                LoadManager.LoadSettings();
            }
            Assert.Equal(100, LoadManager.RpmIncrement.AsUnit(Unit.RPM.rpm));
            Assert.False(LoadManager.TieDrumsTogether);
            Assert.Equal(LoadControlSource.Off, LoadManager.LCSource);
        }
    }
}
