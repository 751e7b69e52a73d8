/*
 * Exercises BinarySolution against a PC5 and an SFM that are simulated and plugged in over USB. In
 * the first test, a solution made from their C3 network is serialized and read back. The copy is
 * checked, applied onto the PC5 after one of its settings was changed, and then run as simulated
 * devices that form a network of their own. The second test shows that a solution with a different
 * device count is refused, and that a lock flag in the table list makes creation throw. Units are
 * unplugged in finally, so later tests in the collection do not see them.
 */
using System;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Solutions;
using DORLATIX.Devices.Providers;
using DORLATIX.Tests.PC5;
using Xunit;

namespace DORLATIX.Tests.C3
{
    /// <summary>
    /// Runs in the "C3 networks" collection, which has parallelization disabled and removes
    /// connected devices before its first test (see C3Networks).
    /// </summary>
    [Collection("C3 networks")]
    public class BinarySolutionTests
    {
        /// <summary>
        /// Setup hook for Networks.Unit. It runs on the factory data file before that file goes
        /// into the image, and it changes the flags object from GetValue in place without a
        /// SetValue afterwards.
        /// </summary>
        static void RevXtendOn(DataFile file)
        {
            var flags = (FeatureFlags)file.GetConfigurationByType<FeatureAddressTable>().GetValue("Flags");
            flags.RevXtend = true;
            flags.RevLimit = true;
        }

        /// <summary>
        /// Reads the unit's current wideband channel count; Networks.Image gives every unit 2 at
        /// the factory.
        /// </summary>
        static int WidebandChannels(BaseDevice unit) => unit.ReadDataFile(true).GetConfigurationByType<Wideband>().NumberOfChannels;

        [Fact]
        public void NetworkIsClonedToAFileAppliedBackAndSimulated()
        {
            // The PC5 names the SFM as its only network partner, and it starts with Rev Xtend and
            // Rev Limit on.
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2, RevXtendOn, NetworkDeviceId.SFM);
            var sfm = Networks.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM, 2);
            pc5.PlugUsb();
            sfm.PlugUsb();
            // Declared outside the try because the simulation part after the finally still needs
            // the copy.
            BinarySolution copy;
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                SFMDevice sfmDevice = Networks.Connected<SFMDevice, BaseMainUsbDriver>(sfm);
                C3DevicePC5Net network = Networks.Network<C3DevicePC5Net>(pc5Device, sfmDevice);

                BinarySolution solution = BinarySolution.CreateFromDevice(network);
                // Every check and the apply below use the deserialized copy, so the round trip
                // through bytes must keep all of this.
                copy = BinarySolution.Deserialize(solution.Serialize());
                Assert.Equal((SourceTypeID)network.ID.Type, copy.SolutionSourceType);
                // The stored devices follow the network's contributors in order: the PC5 at index
                // 0, the SFM at index 1.
                Assert.Equal(new[] { pc5Device.ID.Type, sfmDevice.ID.Type }, copy.StoredDevices.Select(d => d.DeviceType));
                Assert.Equal(solution.StoredDevices[1].FlashData, copy.StoredDevices[1].FlashData);
                Assert.Equal(BoardID.SFM, copy.StoredDevices[1].BootInfo.BoardID);
                // Rev Xtend (a feature key) is never copied: the saved PC5 has it and Rev Limit off.
                StoredDevice saved = copy.StoredDevices[0];
                var flags = (FeatureFlags)saved.GetFeatureAddressTable(saved.GetFramAddressTable(saved.GetDefaultAddressTable())).GetValue("Flags");
                Assert.False(flags.RevXtend);
                Assert.False(flags.RevLimit);

                // Applying the file brings back the setup it was made with (without Rev Xtend).
                DataFile file = pc5Device.ReadDataFile(true);
                // Drops the PC5 to one wideband channel through its provider, so that applying the
                // copy has something to restore: the 2 of the factory setup.
                file.GetConfigurationByType<Wideband>().NumberOfChannels = 1;
                ((IDataFileProvider)Units.PC5).WriteDataFile(pc5Device, file, null);
                Assert.Equal(1, WidebandChannels(pc5Device));
                Assert.Equal(ApplySolutionResult.OK, copy.ApplyToDevice(network));
                Assert.Equal(2, WidebandChannels(pc5Device));
                Assert.False(((FeatureFlags)pc5Device.ReadDataFile().GetConfigurationByType<FeatureAddressTable>().GetValue("Flags")).RevXtend);
            }
            finally
            {
                pc5.UnplugUsb();
                sfm.UnplugUsb();
            }

            // The file's units run as simulated units and make a network of their own.
            copy.BeginSimulatingDevices();
            try
            {
                // Polls until exactly two connected devices name the copy as their simulation
                // source; returning null keeps WaitFor polling, for up to 20 s.
                var units = Networks.WaitFor(() =>
                {
                    var simulated = DeviceService.GetConnectedDevices().OfType<BaseDevice>().Where(d => d.SimulationSource == copy).ToArray();
                    return simulated.Length == 2 ? simulated : null;
                });
                // The network itself is not checked further; Network only returns once such a
                // network is connected.
                C3DevicePC5Net network = Networks.Network<C3DevicePC5Net>(units.OfType<PC5Device>().Single(), units.OfType<SFMDevice>().Single());
                Assert.Equal(2, WidebandChannels(units.OfType<PC5Device>().Single()));
            }
            finally
            {
                // Simulation is ended even when a check fails; afterwards no connected device may
                // still have the copy as its source.
                copy.EndSimulatingDevices();
            }
            Assert.DoesNotContain(DeviceService.GetConnectedDevices().OfType<BaseDevice>(), d => d.SimulationSource == copy);
        }

        [Fact]
        public void LockedMapsAndOtherNetworksAreRefused()
        {
            // A lone PC5 with no partners, so its network has one contributor.
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2);
            pc5.PlugUsb();
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                C3DevicePC5Net network = Networks.Network<C3DevicePC5Net>(pc5Device);
                BinarySolution solution = BinarySolution.CreateFromDevice(network);

                // A solution for a network of two units (its device entry twice) does not fit this one of one.
                var twoUnits = BinarySolution.Deserialize(solution.Serialize().Concat(solution.Serialize().Skip(20)).ToArray());
                Assert.Equal(2, twoUnits.StoredDevices.Count);
                Assert.Equal(ApplySolutionResult.NumberOfDevicesMismatch, twoUnits.ApplyToDevice(network));

                // A unit whose table list carries a lock flag keeps its map to itself.
                pc5.Write(Units.TableListAddress, BitConverter.GetBytes(0x80000000));
                // This case is signalled by an InvalidCastException from CreateFromDevice, not by
                // an ApplySolutionResult.
                Assert.Throws<InvalidCastException>(() => BinarySolution.CreateFromDevice(network));
            }
            finally
            {
                pc5.UnplugUsb();
            }
        }
    }
}
