/*
 * Logs one kph speed sample while mph is selected, saves it as a CSV log, adds the log back as a
 * file and checks the reopened sample's stored and shown values. Unit selection and logging are
 * static, so both are restored afterwards.
 */
using System;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Files.LogFiles;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class RunLogTests
    {
        [Fact]
        public void ARunCapturedWhileAnotherUnitIsSelectedReopensWithItsOwnValues()
        {
            var speed = new ChannelID((SourceTypeID)0x7C1, 0, 1);
            ChannelManager.AddAvailableChannel(speed, new ChannelInfo { SourceName = "Log Dyno", Name = "Log Speed", UnitId = Unit.Speed.kph });
            Unit before = UnitsManager.GetSelectedUnit(UnitType.Speed);
            UnitsManager.SelectUnit(Unit.Speed.mph);
            try
            {
                ChannelManager.Logging = true;
                ChannelManager.AddChannelSample(speed, new Sample(160.9344, HighAccuracyTimer.Now));
                ChannelManager.Logging = false;
                var log = new CsvLogfile { FileName = "captured.csv" };
                log.CaptureChannelData(WriteXMLfileActionType.FINISH_LOG);

                // The returned index set as FileIndex addresses the reopened file's copy of the
                // channel, not the live one.
                byte file = ChannelManager.AddFile(log);
                Sample reopened = ChannelManager.GetAllChannelSamples(new ChannelID(speed) { FileIndex = file }).Single();
                // Stored in the channel's own unit (kph), shown in the selected one (mph).
                Assert.Equal(160.9344, reopened.UnconvertedValue, 6);
                // 160.9344 kph divided by 1.609344 gives 100 mph, checked to six decimals.
                Assert.Equal(100, reopened.Value, 6);
            }
            finally
            {
                ChannelManager.Logging = false;
                UnitsManager.SelectUnit(before.Id);
            }
        }
    }
}
