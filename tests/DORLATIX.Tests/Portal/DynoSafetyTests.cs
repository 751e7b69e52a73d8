/*
 * Drives DynoPortal's status, safety and pendant logic by posting samples to a ConnectedDyno's
 * channels and watching the portal's getters and static events. Status getters read the latest
 * sample. Brake and limit events fire only when the state changes. The speed limit is loaded from
 * the model or the limits config in the dyno's data file. Pendant events reach the newest handler
 * first, and one that sets Handled keeps older handlers from seeing the press. Tests remove their
 * static handlers and settings in finally blocks, because these outlive the test.
 */
using System;
using System.Collections.Generic;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Design.Delegates;
using DORLATIX.DevicePortal;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.Devices.DynoRT.Pendant;
using Xunit;

namespace DORLATIX.Tests.Portal
{
    /// <summary>Dyno status, safety events and pendant buttons, all driven by channel samples.</summary>
    public class DynoSafetyTests
    {
        [Fact]
        public void StatusIsReadFromTheDynoChannels()
        {
            using (var dyno = new ConnectedDyno())
            {
                dyno.Post(CPUChannelValueID.EStopState, 1);
                dyno.Post(CPUChannelValueID.ShopAirState, 1);
                dyno.Post(CPUChannelValueID.Linx0, 2); // only exactly 1 reads as linked
                dyno.Post(CPUChannelValueID.Linx1, 1);
                dyno.Post(CPUChannelValueID.BrakeState, 0); // only exactly 1 reads as on
                dyno.Post(CPUChannelValueID.DrumRPM, 850);
                Assert.True(DynoPortal.GetEstop());
                Assert.True(DynoPortal.GetShopAir());
                Assert.False(DynoPortal.GetLinx(0));
                Assert.True(DynoPortal.GetLinx(1));
                // Linx0 holds 2, so Linked is true here through Linx1 alone, and it falls when
                // Linx1 goes to 0.
                Assert.True(DynoPortal.Linked);
                Assert.False(DynoPortal.GetBrake());
                Assert.Equal(850, DynoPortal.GetDrumSpeed().UnconvertedValue);
                dyno.Post(CPUChannelValueID.Linx1, 0);
                Assert.False(DynoPortal.Linked);
            }
            // Once the dyno is gone, the drum speed is null and the e-stop reads false.
            Assert.Null(DynoPortal.GetDrumSpeed());
            Assert.False(DynoPortal.GetEstop());
        }

        [Fact]
        public void BrakeChangedIsRaisedOnlyWhenTheStateChanges()
        {
            var seen = new List<(BrakeState, BrakeState)>();
            DynoPortal.DynoBrakeChangedEventHandler handler = (s, e) => seen.Add((e.OldState, e.NewState));
            DynoPortal.DynoBrakeChanged += handler;
            try
            {
                using (var dyno = new ConnectedDyno())
                {
                    DynoPortal.SetBrake(true);
                    // Setting the brake on a second time raises nothing, since the state is still
                    // On.
                    DynoPortal.SetBrake(true);
                    DynoPortal.SetBrake(false);
                    dyno.Post(CPUChannelValueID.BrakeState, double.NaN); // an invalid sample forgets the state
                    // With the state forgotten, this change starts from Unknown and gives the
                    // third event (Unknown, Off); the NaN sample itself raised none.
                    DynoPortal.SetBrake(false);
                }
            }
            finally
            {
                DynoPortal.DynoBrakeChanged -= handler;
            }
            Assert.Equal(new[] { (BrakeState.Unknown, BrakeState.On), (BrakeState.On, BrakeState.Off), (BrakeState.Unknown, BrakeState.Off) }, seen);
        }

        /// <summary>
        /// Sets the model and the maximum speed in the dyno's data file and sends it; the caller
        /// disposes the returned dyno. A max speed of 0 leaves the limit to the model.
        /// </summary>
        static ConnectedDyno DynoOfModel(string model, float maxSpeed = 0)
        {
            var dyno = new ConnectedDyno();
            DataFile file = DynoPortal.GetDataFile();
            DynoPortal.GetSystemConfig(file).Model = model;
            DynoPortal.GetLimitsConfig(file).MaxSpeed = maxSpeed;
            DynoPortal.SendDynoDataFile(file, (ProgressDelegate)null);
            return dyno;
        }

        /// <summary>
        /// Drum speed channels carry ft/s, so 110 mph is posted as 110 × 5280 / 3600 ≈ 161.33.
        /// </summary>
        static double Fps(double mph) => UnitsManager.Convert(Unit.Speed.mph, Unit.Speed.fps, mph);

        [Fact]
        public void SpeedLimitIsRaisedOncePerCrossingAndFollowsTheDrumLink()
        {
            var events = new List<LimitsExceededEventArgs>();
            DynoPortal.LimitsExceededEventHandler handler = (s, e) => events.Add(e);
            DynoPortal.DynoLimitExceeded += handler;
            try
            {
                using (var dyno = DynoOfModel("SD12"))
                {
                    // The first limit sample only loads the limit (SD12: 110 mph); drum speeds come in ft/s.
                    dyno.Post(CPUChannelValueID.LimitsLeftStatus, Fps(130));
                    Assert.Equal(110, DynoPortal.DynoSpeedLimit.AsUnit(Unit.Speed.mph), 6);
                    Assert.False(DynoPortal.IsSpeedLimitExceeded);
                    // 110.1 mph crosses the 110 mph limit and raises the only event; the 120 mph
                    // that follows stays above the limit and raises none.
                    dyno.Post(CPUChannelValueID.LimitsLeftStatus, Fps(110.1));
                    dyno.Post(CPUChannelValueID.LimitsLeftStatus, Fps(120));
                    Assert.True(DynoPortal.IsSpeedLimitExceeded);
                    Assert.Single(events);
                    Assert.Equal(dyno.Channel(CPUChannelValueID.LimitsLeftStatus), events[0].LimitChannel);
                    // The evidence holds the crossing sample, read in mph.
                    Assert.Equal(110.1, events[0].Evidence.Value, 6);
                    // Dropping to 100 mph clears the exceeded state.
                    dyno.Post(CPUChannelValueID.LimitsLeftStatus, Fps(100));
                    Assert.False(DynoPortal.IsSpeedLimitExceeded);

                    // Linked drums have their own limit, 180 mph.
                    dyno.Post(CPUChannelValueID.Linx0, 1);
                    Assert.Equal(180, DynoPortal.DynoSpeedLimit.AsUnit(Unit.Speed.mph), 6);
                    // 150 mph is under the 180 mph limit for linked drums.
                    dyno.Post(CPUChannelValueID.LimitsRightStatus, Fps(150));
                    Assert.False(DynoPortal.IsSpeedLimitExceeded);
                    dyno.Post(CPUChannelValueID.Linx0, 0);
                    // Unlinked, the limit is back to 110 mph, so the same 150 mph is a new
                    // crossing and gives the second event.
                    dyno.Post(CPUChannelValueID.LimitsRightStatus, Fps(150));
                    Assert.True(DynoPortal.IsSpeedLimitExceeded);
                    Assert.Equal(2, events.Count);
                }
                // A disconnect clears the exceeded state and the loaded limit.
                Assert.False(DynoPortal.IsSpeedLimitExceeded);
                Assert.False(DynoPortal.DynoSpeedLimit.IsValid());
            }
            finally
            {
                DynoPortal.DynoLimitExceeded -= handler;
            }
        }

        [Fact]
        public void SpeedLimitComesFromTheModelUnlessTheLimitsConfigSetsOne()
        {
            // Each model has its own limit, an unknown model such as "XYZ" gets 110 mph, and a
            // non-zero MaxSpeed in the limits config (60 here) takes the place of the model's
            // limit.
            foreach (var (model, maxSpeed, limit) in new[] { ("248HS", 0f, 250.0), ("224", 0f, 160.0), ("1100", 0f, 200.0), ("3X", 0f, 125.0), ("XYZ", 0f, 110.0), ("248HS", 60f, 60.0) })
            {
                using (var dyno = DynoOfModel(model, maxSpeed))
                {
                    // The first limit sample loads the limit, so a value of 0 is enough.
                    dyno.Post(CPUChannelValueID.LimitsRightStatus, 0);
                    Assert.Equal(limit, DynoPortal.DynoSpeedLimit.AsUnit(Unit.Speed.mph), 4);
                }
            }
        }

        [Fact]
        public void SoftwareRpmChannelIsForwardedToTheDyno()
        {
            // A channel on a source other than the dyno's, made available so it can be chosen as
            // the RPM channel.
            var rpm = new ChannelID((SourceTypeID)200, 0, 1, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { Name = "Engine RPM", UnitId = Unit.RPM.rpm });
            DynoPortal.SoftwareDefinedRpmChannel = rpm;
            try
            {
                using (var dyno = new ConnectedDyno())
                {
                    var time = DateTime.Now;
                    ChannelManager.AddChannelSample(rpm, new Sample(3210.4, time));
                    // A sample on the chosen channel is passed to the dyno's aux RPM: 3210.4
                    // arrives as 3210, with the sample's own time.
                    Assert.Equal((3210, time), (dyno.Driver.AuxRPM, dyno.Driver.AuxRPMTime));
                }
            }
            finally
            {
                // The static setting and the added channel are removed so that later tests start
                // without them.
                DynoPortal.SoftwareDefinedRpmChannel = null;
                ChannelManager.RemoveAvailable(new[] { rpm });
            }
        }

        [Fact]
        public void PendantButtonsReachTheNewestHandlerFirstUntilOneTakesThem()
        {
            var calls = new List<string>();
            PendantButtonHandler older = (s, e) => calls.Add("older down " + e.Button);
            // The newer handler takes only Enter, so a LEFT press goes on to the older handler.
            PendantButtonHandler newer = (s, e) => { calls.Add("newer down " + e.Button); e.Handled = e.Button == PendantChannelID.Enter; };
            PendantButtonHandler up = (s, e) => calls.Add("up " + e.Button);
            using (var dyno = new ConnectedDyno())
            {
                dyno.Post(PendantChannelID.LEFT, 0, SourceTypeID.Pendant); // the first value seen only sets the state
                DynoPortal.PendantButtonDown += older;
                DynoPortal.PendantButtonDown += newer;
                DynoPortal.PendantButtonUp += up;
                try
                {
                    // LEFT going from 0 to 1 is a press: newer runs first, then older, since newer
                    // did not handle it.
                    dyno.Post(PendantChannelID.LEFT, 1, SourceTypeID.Pendant);
                    // A repeated 1 is no change and raises nothing.
                    dyno.Post(PendantChannelID.LEFT, 1, SourceTypeID.Pendant);
                    // Going from 1 to 0 is a release and reaches the up handler.
                    dyno.Post(PendantChannelID.LEFT, 0, SourceTypeID.Pendant);
                    // Fired presses go through the same handlers; newer handles Enter, so older
                    // never sees it.
                    DynoPortal.FirePendantButton(PendantChannelID.Enter, true, this);
                    DynoPortal.FirePendantButton(PendantChannelID.Enter, false, this);
                }
                finally
                {
                    DynoPortal.PendantButtonDown -= older;
                    DynoPortal.PendantButtonDown -= newer;
                    DynoPortal.PendantButtonUp -= up;
                }
            }
            Assert.Equal(new[] { "newer down LEFT", "older down LEFT", "up LEFT", "newer down Enter", "up Enter" }, calls);
        }

        [Fact]
        public void AHandlerThatUnsubscribesDuringAFiredPressLetsTheOthersRun()
        {
            var calls = new List<string>();
            PendantButtonHandler older = (s, e) => calls.Add("older");
            PendantButtonHandler newer = null;
            // Newer removes itself from inside the press it is handling, and older still runs
            // after it.
            newer = (s, e) => { calls.Add("newer"); DynoPortal.PendantButtonDown -= newer; };
            DynoPortal.PendantButtonDown += older;
            DynoPortal.PendantButtonDown += newer;
            try
            {
                DynoPortal.FirePendantButton(PendantChannelID.Enter, true, this);
            }
            finally
            {
                DynoPortal.PendantButtonDown -= older;
                DynoPortal.PendantButtonDown -= newer;
            }
            Assert.Equal(new[] { "newer", "older" }, calls);
        }
    }
}
