using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORLATIX.Devices.DFU;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PV3;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV3
{
    public class PV3FlashTests
    {
        [Fact]
        public void EcuTuneIsReadAndWrittenBackOncePaired()
        {
            Ui.Run(async () =>
            {
                PV3Vehicle vehicle = PV3Bench.NewVehicle();
                PV3Unit unit = PV3Bench.NewUnit(vehicle);
                PV3Device device = await PV3Bench.Plug(unit);
                var progress = new ConcurrentQueue<string>();
                PV3ProgressDelegate report = (percent, op, text) => progress.Enqueue(percent + " " + op + " " + text);
                try
                {
                    Pv3Blob blob = await device.ReadECU(report, CancellationToken.None);
                    Assert.Equal("stock.bin", blob.Filename);
                    Assert.Equal(vehicle.EcuImage, blob.Data);
                    Assert.Contains("100 READING Reading ECU", progress);

                    // Writing takes a unit paired to this ECU.
                    blob.Data[0] ^= 0xFF;
                    // Writing before PairToConnectedVehicle fails with a DriverException whose
                    // message names the FLASH_ERROR_NEED_TO_PAIR result.
                    var refused = await Assert.ThrowsAsync<DriverException>(() => device.WriteECU(blob.Data, "tuned.bin", report, CancellationToken.None));
                    Assert.Contains(nameof(PV3CommandResult.FLASH_ERROR_NEED_TO_PAIR), refused.Message);
                    await device.PairToConnectedVehicle();
                    await device.WriteECU(blob.Data, "tuned.bin", report, CancellationToken.None);
                    // The write replaced the vehicle's image and its name, so the flipped first
                    // byte is now on the ECU.
                    Assert.Equal(blob.Data, vehicle.EcuImage);
                    Assert.Equal("tuned.bin", vehicle.EcuImageName);
                    Assert.Contains("100 READING ECU write completed!", progress);

                    // The other way: ask for a flash, then send the file.
                    var steps = new ConcurrentQueue<string>();
                    // Complementing every byte gives an image that differs from the one just
                    // written at every position, so a stale image cannot pass the check.
                    byte[] stock = blob.Data.Select(b => (byte)~b).ToArray();
                    await device.RequestFlash();
                    await device.FlashFile(stock, (percent, text) => steps.Enqueue(percent + " " + text));
                    Assert.Equal(stock, vehicle.EcuImage);
                    Assert.Contains("100 WRITING: Writing ECU", steps);

                    // The flash's progress subscription ends with it (left open, its 10 s timeout ended the program).
                    await device.ReadECU(report, CancellationToken.None);
                    // The ReadECU progress went only to report, so finding no READING entry in
                    // steps shows that the flash's subscription has ended.
                    Assert.DoesNotContain(steps, s => s.Contains("READING"));
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void FirmwareIsInstalledThroughTheBootloader()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                PV3Device device = await PV3Bench.Plug(unit);
                // The image is 5000 bytes of i % 251, so byte 251 wraps back to 0.
                byte[] image = Enumerable.Range(0, 5000).Select(i => (byte)(i % 251)).ToArray();
                var progress = new ConcurrentQueue<string>();
                try
                {
                    // UpdateFirmware returns a bool; it runs through Task.Run so the awaiting test
                    // code is not blocked while it works.
                    bool updated = await Task.Run(() => PV3Bench.Provider.UpdateFirmware(device, new DFUFile(image), 0, (p, text) => progress.Enqueue(p + " " + text)));
                    Assert.True(updated);
                    Assert.Equal(image, unit.Firmware);
                    Assert.Contains("0 Preparing to update...(7 seconds left)", progress);
                    Assert.Contains("100 Writing External Flash...", progress);

                    // The unit restarts into its application and is connected again.
                    await Ui.Until(() => PV3Bench.Connected(unit) != null && PV3Bench.Connected(unit) != device);
                    Assert.False(unit.InBootloader);
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }
    }
}
