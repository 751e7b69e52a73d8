/*
 * Detects composite C3 devices that are built from separately connected device IDs, and reads and
 * writes their solutions. A two-second timer rebuilds the device list. Real and simulated
 * connections are handled as separate groups, and a group yields a C3 device only when exactly one
 * associated primary device is present, its data file can be read and the network members it lists
 * are each connected once. A disconnect event removes C3 devices tied to the lost device type.
 * Reading a solution merges the contributors' maps, adds or restores artificial fuel-channel
 * tables, binds axis channels and passes AFR tables to the device's channel value provider;
 * writing stores those artificial tables in memory so later reads reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;

using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.UserConfigs;
using DORLATIX.Devices.PC5.Solutions;
using DORLATIX.Design;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.Solutions;
using DORLATIX.Diagnostics;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Maps;
using DORLATIX.Maps.Importers;
using DORLATIX.Maps.PVM;
using DORLATIX.Localization;
using DORLATIX.Utils;


using Network = DORLATIX.Devices.PC5.Configs.Network;
using SystemInfo = DORLATIX.Devices.PC5.Configs.SystemInfo;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// Provider for composite C3 devices. Each C3Device it adds to the base provider's devices
    /// collection is built from a primary device ID plus the network members that primary's data
    /// file lists, and the provider keeps that collection in step with the connected hardware.
    /// </summary>
    [PluginName("C3 Devices")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides communications support for C3 devices")]
    public class C3DeviceProvider : DeviceProvider<C3Device>, IDataFileProvider, ISolutionProvider
    {
        /// <summary>
        /// Created and started in the constructor with a 2000 ms interval, so device detection
        /// reruns every two seconds for the provider's whole life.
        /// </summary>
        private Timer enumerationTimer;
        /// <summary>
        /// Marks a detection pass in progress. It is set when a tick starts work and cleared in a
        /// finally block, so a pass that throws still releases it.
        /// </summary>
        private AtomicBool processing = new AtomicBool(false);
        public C3DeviceProvider()
        {
            // The disconnect handler is attached before the timer starts, so a removal event can
            // arrive even before the first detection pass has run.
            DeviceService.DeviceConnectedChanged += DeviceService_DeviceConnectedChanged;
            enumerationTimer = new Timer(2000);
            enumerationTimer.Elapsed += enumerationTimer_Elapsed;
            enumerationTimer.Enabled = true;
        }

        private void enumerationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A tick that finds the previous pass still running skips its work instead of waiting.
            // The next tick two seconds later tries again.
            if (processing.TryToggleTrue())
            {
                try
                {
                    ProcessC3Devices();
                }
                catch(Exception ex)
                {
                   // The exception is only logged. The finally block below still clears the flag,
                   // so later ticks keep running detection.
                   Logger.Error(ex.Message, Logger.GetString(ex));
                }
                finally
                {
                    // Releases the guard so the next Elapsed event can start a new pass.
                    processing.Set(false);
                }
            }
        }

        private void ProcessC3Devices()
        {
            // Only connected devices that are BaseDevice instances take part, because
            // IsSimulatedMemoryImage and SimulationSource are read from them.
            var connectedDevices = DeviceService.GetConnectedDevices().OfType<BaseDevice>(); //non simulated image

            // All real, non-simulated devices form one group. Simulated images are then grouped by
            // SimulationSource, and each group is processed on its own, so two simulated images
            // from different sources are never combined into one C3 device.
            ProcessC3Devices(connectedDevices.Where(d => !d.IsSimulatedMemoryImage).Select(d => d.ID).ToArray());

            //Simulated Images

            foreach (var solution in connectedDevices.Where(d => d.IsSimulatedMemoryImage).DistinctBy(d => d.SimulationSource).Select(d => d.SimulationSource))
                  ProcessC3Devices(connectedDevices.Where(d => d.SimulationSource == solution).Select(d => d.ID).ToArray());

        }

        /// <summary>
        /// Builds or tears down C3 devices for one group of connected IDs. It first finds a single
        /// primary device, then reads its data file for the network member list, then either
        /// creates a matching C3 device with a driver, removes an existing one whose members no
        /// longer match, or removes all when the primary is absent or ambiguous.
        /// </summary>
        private void ProcessC3Devices(DeviceID[] connectedDevices)
        {
            DeviceID primaryDevice = new DeviceID();
            ushort c3DevCount = 0;
            // Counts connected devices over every associated type. The primary is captured only
            // when a type has exactly one device and no earlier type had any. Example: types A=1,
            // B=0 gives primary A and total 1, so processing continues; A=1, B=1 gives total 2,
            // and the group falls through to RemoveAll.
            foreach(var devid in C3Devices.GetAllAssociatedDevices()) //find the number of connected primary devices (SFM, Ign, Etc)
            {
                ushort c = (ushort)connectedDevices.Count(d => d.Type == (ushort)devid);
                c3DevCount += c;
                if (c == 1 && c3DevCount == 1)
                {
                    primaryDevice = connectedDevices.FirstOrDefault(d => d.Type == (ushort)devid);
                }
            }
                
            // A default DeviceID means no primary was captured. Both checks are needed because the
            // primary can be captured before later types raise the total above one.
            if (primaryDevice != new DeviceID() && c3DevCount == 1) 
            {
                DataFile dataFile = null;
                try
                {
                    // The read is in try so that the whole handling below can run in finally. A
                    // failed read leaves dataFile null and only logs the error.
                    dataFile = DeviceService.getDataFile(primaryDevice);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message, Logger.GetString(e));
                }
                finally
                {
                    if (dataFile != null)
                    {
 
                        // The other network members listed here are passed to both mandatory
                        // checks, and both checks treat a null list as "primary only".
                        Network networkConfig = (Network)dataFile.GetConfigurationByType(typeof(Network));
                        NetworkDeviceId[] otherDeviceIds = Network.getDevicesAsArray(networkConfig);

                        C3Device c3Dev = null;
                        // Looks for an existing C3 device that any connected ID already
                        // contributes to. The inner break leaves only the inner loop, so the check
                        // after it is needed to stop the outer loop too.
                        foreach (var dev in devices)
                        {
                            foreach (var connectedID in connectedDevices)
                            {
                                if (dev.contributers.Any(d => d == connectedID))
                                {
                                    c3Dev = dev;
                                    break;
                                }
                            }
                            if (c3Dev != null)
                                break;

                        }

                        // No existing C3 device matches, so one is created only when every
                        // required member can be found among the connected devices.
                        if (c3Dev == null)
                        {
                            DeviceID[] mandatoryDevices;
                            if (allMandatoryDevicesConnected(primaryDevice, otherDeviceIds, connectedDevices, out mandatoryDevices))
                            {

                                // The primary's source type selects the concrete C3 device class.
                                // Each is built with index 0 and the mandatory ID list, whose
                                // first entry is the primary.
                                switch (primaryDevice.Type)
                                {
                                    case (ushort)SourceTypeID.C3Network:
                                        c3Dev = new C3DevicePC5Net(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3Network6:
                                        c3Dev = new C3DevicePC6Net(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3DFC:
                                        c3Dev = new C3DeviceDFC5(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3DFC6:
                                        c3Dev = new C3DeviceDFC6(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3TBR:
                                        c3Dev = new C3DeviceTBR(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3DFI:
                                        c3Dev = new C3DeviceDFI(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3TAB:
                                        c3Dev = new C3DeviceTAB(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3RPM:
                                        c3Dev = new C3DeviceRPM(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3FPE:
                                        c3Dev = new C3DeviceFPE(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3FM:
                                        c3Dev = new C3DeviceFM(0, mandatoryDevices);
                                        break;
                                    case (ushort) SourceTypeID.C3FM6:
                                        c3Dev = new C3DeviceFM6(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3PCFC:
                                        c3Dev = new C3DevicePCFC(0, mandatoryDevices);
                                        break;
                                    case (ushort) SourceTypeID.C3PCFC6:
                                        c3Dev = new C3DevicePCFC6(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3DFBDynaFusion: //Lorreria
                                        c3Dev = new C3DeviceLorreriaFusion(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3Network5x://PCV (PC5 Extended)
                                        c3Dev = new C3DevicePC5Ex(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3DFS://DFS (EFIShark)
                                        c3Dev = new C3DeviceDFS(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3PyroPak://PyroPak
                                        c3Dev = new C3DevicePyroPak(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3Dyna3000: //Brirolio 3000
                                        c3Dev = new C3DeviceDyna3000(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3Dyna2000SE://Dyna 2000SE
                                        c3Dev = new C3DeviceDyna2000SE(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3CMDM:
                                        c3Dev = new C3DeviceCMDMNet(0, mandatoryDevices);
                                        break;
                                    case (ushort)SourceTypeID.C3FM_5x_USB_Device:
                                    case (ushort)SourceTypeID.C3FM_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3DFC_5x_USB_Device:
                                    case (ushort)SourceTypeID.C3DFC_DCAN_USB_Bus:
                                    case (ushort)SourceTypeID.C3DFC_PCAN_USB_Bus:
                                    case (ushort)SourceTypeID.C3PCFC_5x_USB_Device:
                                    case (ushort)SourceTypeID.C3PCFC_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3DFFusion_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3PC5_5x_USB_Device:
                                       
                                    case (ushort)SourceTypeID.C3DFBDynaFusion_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3DFS_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3PyroPak_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3CMDM_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3PC5_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3TBR_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3DFI_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3TAB_5x_USB_Device:
                                    case (ushort)SourceTypeID.C3TAB_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3RPM_DCAN_USB_Device:


                                    case (ushort)SourceTypeID.C3FPE_DCAN_USB_Device:




                                    case (ushort)SourceTypeID.C3FM6_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3PCFC6_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3PC6_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3DFC6_DCAN_USB_Device:
                                    case (ushort)SourceTypeID.C3Dyna2000SE_5x_USB_Device:
                                    case (ushort)SourceTypeID.C3Dyna3000_DCAN_USB_Device:

                                        break; // not really C3! These are really the C4 device type sources.
                                    
                                }

                                // Driver installation uses the path of the primary's first
                                // DriverInfo entry. A C3Driver is installed only when the driver
                                // at that path isn't one already, so repeated passes don't stack
                                // drivers. Failures are logged and leave the added device in
                                // place.
                                AddDevice(c3Dev);
                                try
                                {
                                    var info = DeviceService.GetDeviceInfo(primaryDevice);
                                    if (info != null && info.DriverInfo != null && info.DriverInfo.Length > 0)
                                    {
                                        var mainDriver = info.DriverInfo[0].Path;
                                        var driver = c3Dev.GetDriver(mainDriver);
                                        if (!(driver is C3Driver))  
                                            c3Dev.InstallDriver(new C3Driver(c3Dev, mainDriver));
                                    }
                                    else
                                    {
                                        Logger.Error("C3 device provider, failed to install driver, no driver info.", "");
                                    }
                                }
                                catch(Exception ex)
                                {
                                    Logger.Error("C3 device provider, failed to install driver", Logger.GetString(ex));
                                }

                            }
                        }
                        else if(!allMandatoryDevicesConnected(otherDeviceIds, c3Dev.contributers.ToArray(), connectedDevices))
                        {
                            // Reached when an existing C3 device's contributors no longer pass the
                            // strict check, for example when a member is now connected with a
                            // different index or a second device of the same type has appeared.
                            RemoveDevice(c3Dev);
                        }
                    }
                    else
                    {
                        Logger.Error("C3DeviceProvider: Failed to read low-level device data file. Not creating C3 Device (or network)", "");
                    }
                }
                // Returning here skips RemoveAll, so a failed data file read keeps the existing C3
                // devices.
                return;
            }

            // Reached when no primary device, or more than one, is connected in this group. Every
            // C3 device the provider holds is removed.
            RemoveAll();
        }

        /// <summary>
        /// Builds the candidate member list. Slot 0 holds the primary, and slot i+1 holds the
        /// connected device found for network entry i. It returns true only when no slot is left at
        /// the default DeviceID. With a null network list, the result is just the primary and true.
        /// </summary>
        private bool allMandatoryDevicesConnected(DeviceID primaryID, NetworkDeviceId[] networkDeviceIds, DeviceID[] allConnectedDevices,
            out DeviceID[] mandatoryDevices)
        {
            DeviceID[] mandatoryDeviceIDs = new DeviceID[]{primaryID};
            if (networkDeviceIds != null)
            {
                mandatoryDeviceIDs = new DeviceID[networkDeviceIds.Length + 1];
                mandatoryDeviceIDs[0] = primaryID;

                // Only devices whose first driver runs in Main mode are candidates. The query is
                // deferred, so each Count and FirstOrDefault below runs it again and calls
                // GetDeviceInfo again.
                var connectedNonCloudDevices = allConnectedDevices.Where(dev => DeviceService.GetDeviceInfo(dev).DriverInfo[0].DriverMode == DeviceDriverMode.Main);

                
                for (int i = 0; i < networkDeviceIds.Length; i++)
                {
                    if (networkDeviceIds[i] == NetworkDeviceId.SFM)
                    {
                        DeviceID enumeratedSFM = new DeviceID(); //assume none found;

                       
                        
                        // An SFM slot is filled only when exactly one device of one SFM generation
                        // is connected. One 4x plus one 6x, or two 4x, leaves the slot empty, and
                        // the result is false.
                        int numberOf4x = connectedNonCloudDevices.Count(d => d.Type == (ushort)SourceTypeID.C3SFM);
                        int numberOf6x = connectedNonCloudDevices.Count(d => d.Type == (ushort)SourceTypeID.C3SFM6);
                        if (numberOf4x == 1 && numberOf6x == 0)
                            enumeratedSFM = connectedNonCloudDevices.FirstOrDefault(d => d.Type == (ushort)SourceTypeID.C3SFM);
                        else if (numberOf4x == 0 && numberOf6x == 1)
                            enumeratedSFM = connectedNonCloudDevices.FirstOrDefault(d => d.Type == (ushort)SourceTypeID.C3SFM6);
                        
                        if (enumeratedSFM != new DeviceID())
                            mandatoryDeviceIDs[i + 1] = enumeratedSFM;
                    }
                    else if (networkDeviceIds[i] == NetworkDeviceId.Ignition)
                    {
                        DeviceID enumeratedIgn = new DeviceID(); //assume none found;

                        // Same rule for ignition: exactly one IM5 or exactly one DFI6, but not
                        // both, fills the slot.
                        int numberOf5x = connectedNonCloudDevices.Count(d => d.Type == (ushort)SourceTypeID.C3IM5);
                        int numberOf6x = connectedNonCloudDevices.Count(d => d.Type == (ushort)SourceTypeID.C3DFI6);
                        if (numberOf5x == 1 && numberOf6x == 0)
                            enumeratedIgn = connectedNonCloudDevices.FirstOrDefault(d => d.Type == (ushort)SourceTypeID.C3IM5);
                        else if (numberOf5x == 0 && numberOf6x == 1)
                            enumeratedIgn = connectedNonCloudDevices.FirstOrDefault(d => d.Type == (ushort)SourceTypeID.C3DFI6);
                        
                        if (enumeratedIgn != new DeviceID())
                            mandatoryDeviceIDs[i + 1] = enumeratedIgn;
                    }
                }

            }


            // Slots for network entries other than SFM and Ignition are never filled, so a network
            // list holding any other entry makes this return false. The loop stops at the first
            // empty slot.
            bool allConnected = true;
            for (int i = 0; i < mandatoryDeviceIDs.Length && allConnected != false; i++)
            {
                if (mandatoryDeviceIDs[i] == new DeviceID())
                {
                    allConnected = false;
                }
            }
            // The out array is assigned on both outcomes, including arrays that still hold empty
            // slots.
            mandatoryDevices = mandatoryDeviceIDs;
            return allConnected;
        }

        /// <summary>
        /// Strict re-check for an existing C3 device. The contributor count must equal the network
        /// entries plus one, each contributor must be the only connected device of its type with
        /// the same Index, and each network entry must match exactly one contributor.
        /// </summary>
        private bool allMandatoryDevicesConnected(NetworkDeviceId[] networkDeviceIds, DeviceID[] mandatoryDevices, DeviceID[] connectedDevices)
        {
            int numberOfMandatoryDevices = 1;
            if (networkDeviceIds != null)
                numberOfMandatoryDevices = networkDeviceIds.Length + 1;

            // A length mismatch fails at once. Example: two network entries need three
            // contributors; two or four return false.
            if (numberOfMandatoryDevices == mandatoryDevices.Count())
            {
                bool allConnected = true;
                for (int i = 0; i < mandatoryDevices.Length && allConnected != false; i++)
                {
                    if (mandatoryDevices[i] == new DeviceID())
                    {
                        allConnected = false;
                    }
                    else if (connectedDevices.Count(d => d.Type == mandatoryDevices[i].Type) <= 1)
                    {
                        // Zero or one connected device of this type reaches here. Zero gives a
                        // default ID and fails; one must carry the same Index as the stored
                        // contributor. Two or more of the same type fail in the else branch.
                        DeviceID enumeratedDev = connectedDevices.FirstOrDefault(d => d.Type == mandatoryDevices[i].Type);
                        if (enumeratedDev != new DeviceID())
                        {
                            if (enumeratedDev.Index != mandatoryDevices[i].Index)
                                allConnected = false;
                        }
                        else
                            allConnected = false;
                    }
                    else
                    {
                        allConnected = false;
                    }
                }
                if (networkDeviceIds != null)
                {
                    // Each network entry must map to exactly one contributor type. Example: for
                    // entry SFM with contributors [PC5 network, SFM], one match passes; if two
                    // contributors were SFM types, the second match resets the flag and the check
                    // fails.
                    foreach (var reqDevID in networkDeviceIds)
                    {
                        bool matchFoundInMandatory = false;
                        foreach (var mandDevID in mandatoryDevices)
                        {
                            if(NetIdEqualsSourceTypeId(reqDevID, (SourceTypeID)mandDevID.Type))
                            {
                                if (!matchFoundInMandatory)
                                    matchFoundInMandatory = true;
                                else
                                {
                                    matchFoundInMandatory = false;
                                    break; //only want ONE match per id
                                }
                                
                            }
                        }
                        if (!matchFoundInMandatory)
                        {
                            allConnected = false;
                            break;
                        }
                    }
                }
                return allConnected;
                
            }

            return false;
        }

        /// <summary>
        /// Maps a network member kind to the source types that may fill it: PC5 to the
        /// network-style primaries, SFM to both SFM types, Ignition to IM5 or DFI6, and DFC to the
        /// listed DFC-family types. DualWB2 and WB2 match any type; any other entry matches none.
        /// </summary>
        private bool NetIdEqualsSourceTypeId(NetworkDeviceId netID, SourceTypeID sourceId)
        {
            bool result = false;
            if(netID == NetworkDeviceId.PC5)
            {
                if (sourceId == SourceTypeID.C3Network || sourceId == SourceTypeID.C3Network5x 
                    || sourceId == SourceTypeID.C3DFBDynaFusion || sourceId == SourceTypeID.C3DFS
                    || sourceId == SourceTypeID.C3PyroPak)
                {
                    result = true;
                }
            }
            else if (netID == NetworkDeviceId.SFM)
            {
                if (sourceId == SourceTypeID.C3SFM || sourceId == SourceTypeID.C3SFM6)
                {
                    result = true;
                }
            }
            else if (netID == NetworkDeviceId.Ignition)
            {
                if (sourceId == SourceTypeID.C3IM5 || sourceId == SourceTypeID.C3DFI6)
                {
                    result = true;
                }
            }
            else if (netID == NetworkDeviceId.DFC)
            {
                if (sourceId == SourceTypeID.C3DFC || sourceId == SourceTypeID.C3TBR || sourceId == SourceTypeID.C3DFI ||
                    sourceId == SourceTypeID.C3RPM || sourceId == SourceTypeID.C3TAB || sourceId == SourceTypeID.C3PCFC ||
                    sourceId == SourceTypeID.C3FPE || sourceId == SourceTypeID.C3FM ||
                    sourceId == SourceTypeID.C3PCFC6 ||
                    sourceId == SourceTypeID.C3FM6)
                {
                    result = true;
                }
            }
            else if(netID == NetworkDeviceId.DualWB2)
            {
                result = true; //we dont want to turn off id just yet but DFC has to allow operation of both WB2s together yet apart
            }
            else if (netID == NetworkDeviceId.WB2)
            {
                result = true; //we dont want to turn off id just yet but DFC has to allow operation of both WB2s together yet apart
            }
            return result;
        }


        /// <summary>
        /// Acts only on disconnects. Each held C3 device whose type is primary type i is removed
        /// when the lost device has associated type i.
        /// </summary>
        private void DeviceService_DeviceConnectedChanged(object sender, DeviceEventArgs e)
        {
            if (!DeviceService.IsDeviceConnected(e.ID))
            {
                lock(devices)
                {
                    List<C3Device> c3DevicesToRemove = new List<C3Device>();
                    foreach (var device in devices)
                    {
                        // The two lists are read as parallel, so index i of the C3 list must
                        // correspond to index i of the associated list, and the associated list
                        // must be at least as long.
                        var primaryDevices = C3Devices.GetAllC3Devices();
                        var associatedDevices = C3Devices.GetAllAssociatedDevices();
                        for (int i = 0; i < primaryDevices.Count; i++)
                        {
                            if (device.ID.Type == (ushort)primaryDevices[i])
                            {
                                if (e.ID.Type == (ushort) associatedDevices[i])
                                    c3DevicesToRemove.Add(device);
                            }
                        }
                    }
                    // Removal happens after enumerating devices has finished, so RemoveDevice
                    // never runs while the foreach over that collection is active. Everything here
                    // stays under the devices lock.
                    while (c3DevicesToRemove.Count > 0)
                    {
                        RemoveDevice(c3DevicesToRemove[0]);
                        c3DevicesToRemove.RemoveAt(0);
                    }
                }
            }
        }

        #region IDataFileProvider Members

        /// <summary>
        /// The device must be a C3Device; any other IDevice makes the cast null and the call fails.
        /// </summary>
        public DataFile ReadDataFile(IDevice device)
        {
            return (device as C3Device).readDataFile();
        }
        /// <summary>
        /// Artificial fuel-channel tables saved by WriteSolution, keyed by the primary
        /// contributor's Guid and the map position, and read back by ReadSolution.
        /// </summary>
        private readonly InMemoryTableStorage LocalTableStorage = new InMemoryTableStorage();
        /// <summary>
        /// Guids of the fuel-channel tables created in ReadSolution. WriteSolution saves only
        /// tables whose guid is here. All access locks this set.
        /// </summary>
        private readonly HashSet<Guid> artificialTableGuids = new HashSet<Guid>();
        // Required for Tables when offline to get TableType 3 and VR Artificialy

        public void WriteDataFile(IDevice device, DataFile dataFile, ProgressDelegate progressDelegate)
        {
            // Writing a raw data file isn't supported for composite C3 devices; solutions go
            // through WriteSolution instead.
            throw new NotSupportedException();
        }

        #endregion

        #region ISolutionProvider Members

        /// <summary>
        /// Builds a solution for a C3 device. Contributor maps are merged and imported, the
        /// primary's data file adds artificial tables, axis channels, vehicle info and user
        /// configs, and the VR configuration must agree across SFM and ignition members. A VR
        /// mismatch ends the read with an exception instead of a solution.
        /// </summary>
        DORLATIX.Devices.Solutions.Solution ISolutionProvider.ReadSolution(IDevice device, ProgressDelegate progressDelegate)
        {
            var solution = new DORLATIX.Devices.Solutions.Solution(device.ID);
            solution.DeviceName = device.Name;
            VehicleInformation vehicleInfo = new VehicleInformation();
            bool isLorreria = false; // carb{y}

            PVMMap pvmMap = new PVMMap();

            // Every contributor that is still registered adds its device map. Finding a Crb-type
            // device map sets the flag that suppresses artificial fuel-channel tables below.
            foreach (DeviceID id in (device as C3Device).contributers)
            {
                BaseDevice dev = (BaseDevice)DeviceService.GetDevice(id);
                if (dev != null)
                {
                    PVMDevice pvmDevice = dev.ReadDeviceMap();
                    pvmMap.SetDevice(pvmDevice);
                    if (pvmDevice.Type == PVMDeviceType.Crb)
                        isLorreria = true;
                }

            }

            // vehicleInfo is passed by ref and filled by the importer, then extended from the data
            // files further down.
            MapCollection maps = PVMImporter.Import(pvmMap, ref vehicleInfo);

            // The first contributor's data file and Guid drive the rest of the read. When that
            // data file is null, only channel setup and AFR table updates run on a solution
            // without maps.
            DataFile dataFile = DeviceService.getDataFile((device as C3Device).contributers[0]);
            Guid devGuid = ((BaseDevice)DeviceService.GetDevice((device as C3Device).contributers[0])).Guid;
            if (dataFile != null)
            {
                var deviceConfig = dataFile.GetConfigurationByType<PC5.Configs.Device>();
                var systemInfoConfig = dataFile.GetConfigurationByType<SystemInfo>();
                // Builds a bit mask with the lowest NumCylinders bits set. Example: NumCylinders 4
                // gives 1|2|4|8 = 15, so cylinders one to four are covered.
                Cylinder numOfCylinders = (Cylinder) 0;
                for (int i = 0; i < systemInfoConfig.NumCylinders; i++)
                    numOfCylinders |= (Cylinder)Math.Pow((double)2, (double)i);

                #region Build Artificial T3 VR Tables
                foreach (DORLATIX.Maps.Map map in maps)
                {
                    // Maps that already hold a fuel-channel table keep it. Otherwise a stored copy
                    // from an earlier write is reused, and only without one is a new table derived
                    // from the main fuel table.
                    if (!isLorreria)
                    {
                        if (!map.Tables.Any(t => t.Type == TableType.FuelChannel))
                        {
                            // SingleOrDefault throws if storage holds more than one fuel-channel
                            // table for this device and position.
                            var storedTable = LocalTableStorage.GetTables(devGuid, maps.positionOf(map))?.OfType<DORLATIX.Maps.Table2D>().SingleOrDefault(t => t.Type == TableType.FuelChannel);
                            Table2D fuelTable = storedTable;
                            if(fuelTable == null)
                            {
                                var ft1 = map.Tables.OfType<Table2D>().Where(t => t.Type == TableType.FuelMain)?.FirstOrDefault();
                                if (ft1 != null)
                                {
                                    // The clone gets a fresh guid that is recorded in
                                    // artificialTableGuids, so WriteSolution can recognise and
                                    // save this table later.
                                    fuelTable = ft1.Clone() as Table2D;
                                    fuelTable.guid = Guid.NewGuid();
                                    lock (this.artificialTableGuids)
                                        this.artificialTableGuids.Add(fuelTable.guid);
                                    // The values are cleared, the table is set to cover all
                                    // cylinders, and it is retyped as a fuel-channel table in
                                    // gasoline AFR units. Its ID is regenerated last, after the
                                    // fields it depends on have been set.
                                    fuelTable.Clear();
                                    fuelTable.Cylinders = numOfCylinders;
                                    fuelTable.Type = TableType.FuelChannel;
                                    fuelTable.Precision = 1;
                                    fuelTable.ValuesUnit = DORLATIX.Channels.Units.Unit.AFR.AfrGasoline;
                                    fuelTable.IDName = TableUtil.GenerateTableID(fuelTable);
                                }

                            }
                            // When a map lacks a main fuel table and nothing is stored, no
                            // artificial table is added to it.
                            if (fuelTable != null)
                                map.Tables.Add(fuelTable);
                        }
                    }

                    // Axes bound to a device channel are switched to the matching C3 channel. A
                    // null lookup result keeps the original binding.
                    foreach (Table table in map.Tables)
                    {
                        for (int i = 0; i < table.AxisCount; i++)
                        {
                            DORLATIX.Maps.Axis axis = table.GetAxis(i);
                            if (axis.ChannelID != null)
                            {
                                var channel = (device as C3Device).ChannelValueProvider.BaseToC3Channel((DeviceChannelID) axis.ChannelID.SourceChannel);
                                if (channel != null)
                                    axis.ChannelID = channel;
                            }
                        }
                    }
                }
                #endregion


                solution.Maps = maps;

                var network = (Network)dataFile.GetConfigurationByName("Network");

                if (network != null)
                {
                    foreach (var p in solution.Maps.Positions)
                    {
                        // In positions where the network's SFM mode isn't advanced, fuel tables
                        // for secondary injectors are hidden, not removed.
                        if (!NetworkSFMMode.isPoisitionAdvanced(network.SFMMode, p))
                        {
                            foreach (var table in MapUtil.getFuelTables(solution.Maps[p].Tables.FindAll(t => t.FuelInjectors == FuelInjector.Secondary)))
                            {
                                table.Visible = false;
                            }
                        }
                    }
                }

                SystemInfo systemInfo = (SystemInfo)dataFile.GetConfigurationByType(typeof(SystemInfo));
                // Cylinders and gears come from the primary's SystemInfo and replace whatever the
                // map import put into vehicleInfo.
                vehicleInfo.Cylinders = Cylinders.setAllCylinders(systemInfo.NumCylinders);
                vehicleInfo.Gears = Gears.setAllGears(systemInfo.NumGears);
                solution.VehicleInfo = vehicleInfo;

                DataFile sfmDataFile = null;
                DataFile imDataFile = null;
                DeviceID sfmDevID = new DeviceID(), imDevID = new DeviceID();
                // Picks out the SFM and ignition contributors. Their data files feed the user
                // configs and the VR checks, and their presence sets the vehicle capability flags.
                foreach (var id in (device as C3Device).contributers)
                {
                    if(id.Type == (ushort)SourceTypeID.C3SFM || id.Type == (ushort)SourceTypeID.C3SFM6)
                    {
                        sfmDataFile = DeviceService.getDataFile(id);
                        vehicleInfo.HasSFM = true;
                        sfmDevID = id;
                    }
                    else if (id.Type == (ushort)SourceTypeID.C3IM5 || id.Type == (ushort)SourceTypeID.C3DFI6)
                    {
                        imDataFile = DeviceService.getDataFile(id);
                        vehicleInfo.HasIM5 = true;
                        vehicleInfo.isIgnitionCapable = true;
                        imDevID = id;
                    }
                }
                // User configurations are merged from the primary, SFM and ignition data files;
                // the last two may be null.
                var configurations = Solutions.SolutionReader.getPC5UserConfigs(dataFile, sfmDataFile, imDataFile);
                foreach(var tpg in configurations.OfType<ThrottlePositionUserConfig>())
                {
                    var pc5NetDevice = ((device as C3Device).contributers).FirstOrDefault();
                    // Every throttle position config is pointed at the DamperPosition channel of
                    // the first contributor.
                    tpg.VoltageChannel = new ChannelID((SourceTypeID)pc5NetDevice.Type, pc5NetDevice.Index, (uint)DAT24.DamperPosition, (ChannelTypeID)ushort.MaxValue, byte.MaxValue);
                }
                solution.Configurations.AddRange(configurations);
                // The pressure config is found by its display name. When it is absent, HasPressure
                // is false.
                var pressureConfig = (PressureUserConfig)solution.Configurations.FirstOrDefault(c => c.DisplayName.Equals("Pressure"));
                if (pressureConfig != null)
                {
                    vehicleInfo.HasPressure = pressureConfig.Enabled == PressureEnable.Enabled;
                }
                else
                    vehicleInfo.HasPressure = false;


                // The SFM's VR configuration must equal the primary's. When the SFM's driver is
                // the "PC5 USB Main" one, the primary's VR is written to the SFM and the read is
                // aborted so it can be retried; otherwise the read fails with the mismatch.
                if (sfmDataFile != null && (dataFile.GetConfigurationByName("VR") as DORLATIX.Devices.Configs.Configuration).CompareTo(sfmDataFile.GetConfigurationByName("VR") as DORLATIX.Devices.Configs.Configuration) != 0)
                {
                    // these are separate connections
                    // can only change VR from USB 5x
                    // check if PC5 device is USB 5x
                    if (DeviceService.GetDevice(sfmDevID).GetDriver().DisplayName == "PC5 USB Main")
                    {
                        if(progressDelegate != null) progressDelegate.Invoke(0, "Synchronizing C3 Network devices...".Localize());
                        sfmDataFile.SetConfigurationByName(dataFile.GetConfigurationByName("VR"), "VR");
                        (DeviceService.getAssociatedProvider(DeviceService.GetDevice(sfmDevID)) as IDataFileProvider).WriteDataFile(DeviceService.GetDevice(sfmDevID), sfmDataFile, null);
                        // Thrown even after a successful write, so the caller never gets a
                        // solution built from unsynchronised files.
                        throw new Exception("Cancel Read Solution");
                    }
                    throw new Exception("SFM VR Configuration Differs");
                }
                // Same VR rule for the ignition module, checked only after the SFM passed.
                if (imDataFile != null && (dataFile.GetConfigurationByName("VR") as DORLATIX.Devices.Configs.Configuration).CompareTo(imDataFile.GetConfigurationByName("VR") as DORLATIX.Devices.Configs.Configuration) != 0)
                {
                    // these are separate connections
                    // can only change VR from USB 5x
                    // check if PC5 device is USB 5x
                    if (DeviceService.GetDevice(imDevID).GetDriver().DisplayName == "PC5 USB Main")
                    {
                        if (progressDelegate != null) progressDelegate.Invoke(0, "Synchronizing C3 Network devices...".Localize());
                        imDataFile.SetConfigurationByName(dataFile.GetConfigurationByName("VR"), "VR");
                        (DeviceService.getAssociatedProvider(DeviceService.GetDevice(imDevID)) as IDataFileProvider).WriteDataFile(DeviceService.GetDevice(imDevID), imDataFile, null);
                        throw new Exception("Cancel Read Solution");
                    }
                    throw new Exception("IGN VR Configuration Differs");
                }
            }

            if (solution != null)
            {
                if ((device is C3Device))
                    SetTableChannels(solution, device as C3Device);
            }
            // Runs for every read, including one with no primary data file, and pushes the
            // solution's fuel-channel tables to the channel value provider.
            this.UpdateTargetAfrChannels(device as C3Device, solution);
            return solution;
        }



        /// <summary>
        /// Rebinds the axes of every 1D and 2D table in every map to the device's own polled
        /// channels, replacing the bindings set during the read. Other table kinds are left as they
        /// are.
        /// </summary>
        private static void SetTableChannels(Solution solution, C3Device device)
        {
            foreach (var map in solution.Maps.All)
            {
                foreach (var table in map.Tables)
                {
                    if (table is Table2D)
                        Setup2DTableChannels(table as Table2D, device);
                    else if (table is Table1D)
                        Setup1DTableChannels(table as Table1D, device);
                }
            }
        }

        /// <summary>
        /// Returns the polled channel for an axis's channel kind: the entry whose FileIndex is
        /// byte.MaxValue and whose SourceIndex equals this device's index. Other axis channel
        /// kinds, a null list or no match return null, and callers assign that null to the axis.
        /// </summary>
        private static ChannelID GetChannelIDForAxis(Axis axis, C3Device device)
        {
            ChannelID channelID = null;
            switch (axis.Channel)
            {
                case AxisChannel.MPH:
                    List<ChannelID> ids = ChannelManager.GetAvailibleChannelIDs((SourceTypeID)device.ID.Type, (uint)PolledChannels.PollSpeed);
                    if (ids != null)
                        channelID = ids.FirstOrDefault(c => c.FileIndex == byte.MaxValue && c.SourceIndex == device.ID.Index);
                    break;
                case AxisChannel.RPM:
                    {
                        List<ChannelID> ids2 = ChannelManager.GetAvailibleChannelIDs((SourceTypeID)device.ID.Type, (uint)PolledChannels.PollEngineRPM);
                        if (ids2 != null)
                            channelID = ids2.FirstOrDefault(c => c.FileIndex == byte.MaxValue && c.SourceIndex == device.ID.Index);
                        break;
                    }
                case AxisChannel.MAT:
                    {
                        List<ChannelID> ids3 = ChannelManager.GetAvailibleChannelIDs((SourceTypeID)device.ID.Type, (uint)PolledChannels.PollMat);
                        if (ids3 != null)
                            channelID = ids3.FirstOrDefault(c => c.FileIndex == byte.MaxValue && c.SourceIndex == device.ID.Index);
                        break;
                    }
                case AxisChannel.TPS:
                {
                    List<ChannelID> ids4 = ChannelManager.GetAvailibleChannelIDs((SourceTypeID)device.ID.Type, (uint)PolledChannels.PollTps);
                    if (ids4 != null)
                        channelID = ids4.FirstOrDefault(c => c.FileIndex == byte.MaxValue && c.SourceIndex == device.ID.Index);
                    break;
                }
                case AxisChannel.Lambda:
                    {
                        List<ChannelID> ids5 = ChannelManager.GetAvailibleChannelIDs((SourceTypeID)device.ID.Type, (uint)PolledChannels.PollO2);
                        if (ids5 != null)
                            channelID = ids5.FirstOrDefault(c => c.FileIndex == byte.MaxValue && c.SourceIndex == device.ID.Index);
                        break;
                    }
            }
            return channelID;
        }

        /// <summary>
        /// Both axes are reassigned, so an axis of another kind ends with a null ChannelID.
        /// </summary>
        private static void Setup2DTableChannels(Table2D table, C3Device device)
        {
            table.XAxis.ChannelID = GetChannelIDForAxis(table.XAxis, device);
            table.YAxis.ChannelID = GetChannelIDForAxis(table.YAxis, device);
        }

        private static void Setup1DTableChannels(Table1D table, C3Device device)
        {
            table.Axis.ChannelID = GetChannelIDForAxis(table.Axis, device);
        }

        /// <summary>
        /// Splits each map's fuel-channel tables between wideband channels 1 and 2 by cylinder and
        /// gives clones to the channel value provider, keyed by map position. It is called after
        /// every read and write so the AFR targets follow the latest tables.
        /// </summary>
        private void UpdateTargetAfrChannels(C3Device c3Device, Solution solution)
        {
            List<Table2D> temp = new List<Table2D>();
            var file = ((BaseDevice)DeviceService.GetDevice(c3Device.contributers[0])).ReadDataFile(false);
            
            IEnumerable<Cylinder> cyls1 = null;
            IEnumerable<Cylinder> cyls2 = null;
            PC5.Configs.Wideband wb = file.GetConfigurationByType<PC5.Configs.Wideband>();
            // With a Wideband config each channel gets the cylinders its wideband covers. Without
            // one, all cylinders go to channel 1 and channel 2 gets empty lists.
            if (wb != null)
            {
                cyls1 = wb.Wideband1.Cylinders.Cylinders.Individual();
                cyls2 = wb.Wideband2.Cylinders.Cylinders.Individual();
            }
            else
            {
                SystemInfo systemInfoConfig = file.GetConfigurationByType<SystemInfo>();
                Cylinder numOfCylinders = (Cylinder)0;
                for (int i = 0; i < systemInfoConfig.NumCylinders; i++)
                    numOfCylinders |= (Cylinder)Math.Pow((double)2, (double)i);
                cyls1 = numOfCylinders.Individual();
            }

            Dictionary<int, List<Table2D>> ch1AfrTables = new Dictionary<int, List<Table2D>>();
            Dictionary<int, List<Table2D>> ch2AfrTables = new Dictionary<int, List<Table2D>>();
            foreach (var map in solution.Maps)
            {
                IEnumerable<Table2D> afrTables = map.Tables.OfType<Table2D>().Where(t => t.Type == TableType.FuelChannel);
                List<Table2D> ch1 = new List<Table2D>();
                List<Table2D> ch2 = new List<Table2D>();
                if(cyls1 != null)
                foreach (var cylinder in cyls1)
                {
                        // A table is cloned once for each covered cylinder it contains. Example:
                        // cyls1 = {1, 2} and a table covering cylinders 1|2 adds two clones to
                        // ch1.
                        ch1.AddRange(afrTables.Where(t => t.Cylinders.HasFlag(cylinder)).Select(t => t.Clone() as Table2D));
                }
                if (cyls2 != null)
                    foreach (var cylinder in cyls2)
                    {
                        ch2.AddRange(afrTables.Where(t => t.Cylinders.HasFlag(cylinder)).Select(t => t.Clone() as Table2D));
                    }
                // Entries are keyed by map position, so two maps reporting the same position would
                // make Add throw.
                int pos = solution.Maps.positionOf(map);
                ch1AfrTables.Add(pos, ch1);
                ch2AfrTables.Add(pos, ch2);
            }
            // Both dictionaries are passed over for every write or read, so tables deleted from
            // the solution also leave the provider's AFR lists.
            c3Device.ChannelValueProvider.SetChannel1AfrTables(ch1AfrTables);
            c3Device.ChannelValueProvider.SetChannel2AfrTables(ch2AfrTables);
        }



        /// <summary>
        /// Saves the artificial fuel-channel tables before writing, so a later read finds them in
        /// storage and doesn't derive new ones. The solution is then written to the device, and the
        /// AFR channel tables are refreshed.
        /// </summary>
        void ISolutionProvider.WriteSolution(IDevice device, Solution solution)
        {
            Guid devGuid = ((BaseDevice)DeviceService.GetDevice((device as C3Device).contributers[0])).Guid;
            lock (this.artificialTableGuids)
            {
                foreach (DORLATIX.Maps.Map map in solution.Maps)
                {
                    // Each position's stored tables are cleared first, so tables removed from the
                    // solution are also dropped from storage.
                    LocalTableStorage.ClearTables(devGuid, solution.Maps.positionOf(map));
                    foreach (DORLATIX.Maps.Table t in map.Tables)
                    {
                        // Only tables created as artificial during a read are stored; all other
                        // tables go to the device through SolutionWriter.
                        if (this.artificialTableGuids.Contains(t.guid))
                            LocalTableStorage.AddTable(devGuid, solution.Maps.positionOf(map), t);
                    }
                }
            }
            // The write runs after the storage update and outside the lock, so a failing write
            // still leaves the tables stored.
            Solutions.SolutionWriter.WriteSolution(device as C3Device, solution);
            this.UpdateTargetAfrChannels(device as C3Device, solution);
        }

        #endregion
    }
}
