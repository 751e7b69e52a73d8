/*
 * Bridges a C3 device's channels to the devices that contribute to it. The constructor picks the
 * primary device according to the C3 device subclass, adds optional SFM and IGN contributors,
 * subscribes to their channel events and opens one ChannelManager lease. Incoming base-channel
 * values are mapped to C3 network channel IDs through ChannelMapper and posted through the base
 * provider. SFM and IGN values are kept off the engine-level channels that the primary device
 * supplies. A 50 ms timer compares the C3 channels currently activated with the last set it saw,
 * and when they differ it activates or deactivates the matching base channels on each listed
 * contributor under the lease. DisposeManaged stops the timer, detaches the handlers and releases
 * the lease.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Utils;
using System.Timers;
using DORLATIX.Maps;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Channels;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    public class PC5NetChannelValueProvider : C3DeviceChannelValueProvider
    {
        private SystemInfo systemInfo;
        /// <summary>
        /// The primary contributor chosen by the C3 device subclass. When no branch in the
        /// constructor matches, it stays null, its handler is never attached and BaseToC3Channel
        /// returns null.
        /// </summary>
        BaseDevice pc5Device;
        /// <summary>
        /// Resolved from the SFM contributor or, when that gives no device, from the CMDM_SFM one.
        /// ignDevice uses the same fallback with IGN and CMDM_IGN.
        /// </summary>
        BaseDevice sfmDevice;
        BaseDevice ignDevice;
        Timer channelRequestTimer;
        /// <summary>
        /// The single lease under which every base channel this provider activates is held.
        /// Guid.Empty marks it as released.
        /// </summary>
        Guid PC5LeaseId;
        /// <summary>
        /// The C3 channel IDs seen on the last timer pass that synced a contributor. It is null
        /// until then, so the first comparison fails and forces a full sync.
        /// </summary>
        ChannelID[] activatedIDs; 
        private bool InCallback;
        /// <summary>
        /// Source type passed to AutoChannelProvider when GetApplicableChannelIDs builds its IDs.
        /// The constructor overwrites it for each C3 device subclass, and it keeps 999 when no
        /// subclass matches.
        /// </summary>
        private SourceTypeID pc5Type = (SourceTypeID)999;

        public PC5NetChannelValueProvider(IDevice device, SystemInfo info) : base(device)
        {
            this.systemInfo = info;
            this.channelRequestTimer = new Timer(50); //the C3 App reqeusts at 20 Hz
            // DisposeManaged removes this handler and also stops and disposes the timer.
            this.channelRequestTimer.Elapsed += new ElapsedEventHandler(channelRequestTimer_Elapsed);
            this.channelRequestTimer.Enabled = true;

            this.pc5Device = null;

            //Register for non-PC5 callbacks
            sfmDevice = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.SFM));
            // The plain SFM contributor takes precedence, and CMDM_SFM is tried only when no
            // device comes back for SFM.
            if (sfmDevice !=null)
            {
                sfmDevice.onChannelReceived += new onPC5ChannelReceived(sfmDevice_onChannelReceived);
            }
            else
            {
                sfmDevice = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.CMDM_SFM));
                if (sfmDevice != null)
                {
                    sfmDevice.onChannelReceived += new onPC5ChannelReceived(sfmDevice_onChannelReceived);
                }
            }
           
            // Same precedence as SFM: IGN first, with CMDM_IGN only as the fallback.
            ignDevice = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.IGN));
            if (ignDevice != null)
            {
                ignDevice.onChannelReceived += new onPC5ChannelReceived(ignDevice_onChannelReceived);
            }
            else
            {
                ignDevice = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.CMDM_IGN));
                if (ignDevice != null)
                {
                    ignDevice.onChannelReceived += new onPC5ChannelReceived(ignDevice_onChannelReceived);
                }
            }

            //Register to pick up PC5's callbacks
            if (device is C3DevicePC5Net)
            {
                // Each C3 device subclass names the contributor type that supplies its primary
                // channels and the pc5Type value used later. The first matching branch wins, and
                // when none matches, pc5Device stays null.
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.PC5));
                pc5Type = (SourceTypeID)999;
            }
            else if (device is C3DevicePC6Net)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.PC6));
                pc5Type = (SourceTypeID)980;
            }
            else if (device is C3DeviceLorreriaFusion)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.DYNAFUS));
                pc5Type = (SourceTypeID)990;
            }
            else if (device is C3DevicePC5Ex)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.PC5EX));
                pc5Type = (SourceTypeID)889;
            }
            else if (device is C3DeviceDFS)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.DFS));
                pc5Type = (SourceTypeID)888;
            }
            else if (device is C3DevicePyroPak)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.PyroPak));
                pc5Type = (SourceTypeID)887;
            }
            else if (device is C3DeviceDyna3000)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.DYNA3000));
                pc5Type = (SourceTypeID)886;
            }
            else if (device is C3DeviceDyna2000SE)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.DYNA2000));
                pc5Type = (SourceTypeID)885;
            }
            else if (device is C3DeviceCMDMNet)
            {
                pc5Device = (BaseDevice)DeviceService.GetDevice(((C3Device)device).contributers.Find(d => d.Type == (ushort)SourceTypeID.CMDM_PC5));
                pc5Type = (SourceTypeID)884;
            }

            //register for device channel callback
            if(pc5Device != null)  
                pc5Device.onChannelReceived += new onPC5ChannelReceived(pc5Device_onChannelReceived);

            //create a lease for C3
            this.PC5LeaseId = ChannelManager.CreateLease(false);
        }

        /// <summary>
        /// Maps a primary-device base channel to its C3 network channel and posts it. An unmapped
        /// channel comes back as 0 and is dropped. Map position and gear are also cached here, and
        /// a missing target AFR is filled in from the cached map position.
        /// </summary>
        void pc5Device_onChannelReceived(SourceTypeID srcType, DeviceChannelID chanId, float value, DateTime timestamp)
        {
            if (pc5Device != null)
            {
                // System info is read for every value, so the mapping follows the device's current
                // configuration. With no configuration loaded, the value is dropped.
                SystemInfo pc5SysInfo = pc5Device.GetSystemInfo();
                if (pc5SysInfo != null)
                {
                    PC5NetChannelID c3Channel = ChannelMapper.getNetChannel((ushort)srcType, pc5SysInfo, chanId);
                    if((uint)c3Channel != 0)
                    {
                        // A target AFR of 0 or NaN is replaced by CalcTargetAfr for the map
                        // position cached from the last MapPosition value, so the result depends
                        // on a map position having arrived first. NaN needs its own test because
                        // NaN == 0 is false.
                        if(c3Channel == PC5NetChannelID.TargetAfr1)
                        {
                            if (value == 0 || float.IsNaN(value))
                            {
                                value = this.CalcTargetAfr(1, this.mapPosition);
                            }
                        }
                        else if( c3Channel == PC5NetChannelID.TargetAfr2 )
                        {
                            if (value == 0 || float.IsNaN(value))
                            {
                                value = this.CalcTargetAfr(2, this.mapPosition);
                            }
                        }
                        else if (c3Channel == PC5NetChannelID.MapPosition)
                        {
                            // The cast truncates toward zero, so 2.9 becomes 2.
                            this.mapPosition = (int)value;
                        }
                        else if (c3Channel == PC5NetChannelID.Gear)
                        {
                            if (value == 0)
                            {
                                this.gearPosition = default(Gear);
                            }
                            else
                            {
                                // Gear n is stored as the flag value 2^(n+1): 1 gives 4 and 3
                                // gives 16, while 0 maps to default(Gear). The raw gear number,
                                // not the flag, is what gets posted below.
                                this.gearPosition = (Gear)(int)(Math.Pow(2, (int)value + 1));
                            }
                        }
                        // Every mapped channel is posted, map position and gear included, after
                        // any target AFR substitution above.
                        base.PostValue((uint)c3Channel, value, timestamp);
                    }
                }
            }
        }

        /// <summary>
        /// Posts SFM channels except the engine-level ones listed below. Those C3 channels are
        /// posted in this class only by pc5Device_onChannelReceived.
        /// </summary>
        void sfmDevice_onChannelReceived(SourceTypeID srcType, DeviceChannelID chanId, float value, DateTime timestamp)
        {
            if (sfmDevice != null)
            {
                // This local systemInfo hides the field of the same name.
                SystemInfo systemInfo = sfmDevice.GetSystemInfo();
                if (systemInfo != null)
                {
                    PC5NetChannelID c3Channel = ChannelMapper.getNetChannel((ushort)srcType, systemInfo, chanId);
                    if ((uint)c3Channel != 0 && c3Channel!= PC5NetChannelID.EngineRPM && c3Channel != PC5NetChannelID.ThrottlePosition &&
                        c3Channel != PC5NetChannelID.DeltaThrottlePosition && c3Channel != PC5NetChannelID.ManifoldPressure && c3Channel != PC5NetChannelID.Speed &&
                        c3Channel != PC5NetChannelID.Gear && c3Channel != PC5NetChannelID.EngineTemperature && c3Channel != PC5NetChannelID.MapPosition &&
                        c3Channel != PC5NetChannelID.AirFuel1 && c3Channel != PC5NetChannelID.AirFuel2)
                    {
                        base.PostValue((uint)c3Channel, value, timestamp);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup, mapping and engine-channel filter as the SFM handler, applied to the
        /// ignition contributor.
        /// </summary>
        void ignDevice_onChannelReceived(SourceTypeID srcType, DeviceChannelID chanId, float value, DateTime timestamp)
        {
            if (ignDevice != null)
            {
                SystemInfo systemInfo = ignDevice.GetSystemInfo();
                if (systemInfo != null)
                {
                    PC5NetChannelID c3Channel = ChannelMapper.getNetChannel((ushort)srcType, systemInfo, chanId);
                    if ((uint)c3Channel != 0 && c3Channel != PC5NetChannelID.EngineRPM && c3Channel != PC5NetChannelID.ThrottlePosition && 
                        c3Channel != PC5NetChannelID.DeltaThrottlePosition && c3Channel != PC5NetChannelID.ManifoldPressure && c3Channel != PC5NetChannelID.Speed &&
                        c3Channel != PC5NetChannelID.Gear && c3Channel != PC5NetChannelID.EngineTemperature && c3Channel != PC5NetChannelID.MapPosition &&
                        c3Channel != PC5NetChannelID.AirFuel1 && c3Channel != PC5NetChannelID.AirFuel2)
                    {
                        base.PostValue((uint)c3Channel, value, timestamp);
                    }
                }
            }
        }

        /// <summary>
        /// The lease is released on dispose, and the finalizer releases it if dispose never ran.
        /// Guid.Empty marks the lease as released.
        /// </summary>
        ~PC5NetChannelValueProvider()
        {
            if (PC5LeaseId != Guid.Empty)
                ChannelManager.ReleaseLease(PC5LeaseId);
            PC5LeaseId = Guid.Empty;
        }

        /// <summary>
        /// Multiset equality. It returns true only when both arrays are non-null, have the same
        /// length and hold every distinct ID the same number of times, in any order. A null array
        /// on either side gives false. Example: [A, A, B] against [A, B, B] has equal lengths, but
        /// the counts {A:2, B:1} and {A:1, B:2} differ, so the result is false.
        /// </summary>
        private bool CompareActivatedIds(ChannelID[] previousIds, ChannelID[] currentIds)
        {
            if (previousIds != null && currentIds != null)
            {
                if(previousIds.Length != currentIds.Length)
                {
                    return false;
                }

                var elementsCount1 = previousIds.GroupBy(s => s)
                                .Select(group => new { Item = group.Key, Count = group.Count() });

                var elementsCount2 = currentIds.GroupBy(s => s)
                                .Select(group => new { Item = group.Key, Count = group.Count() });

                // Anonymous types compare by property values, so Except matches on ID and count
                // together. With equal lengths, no leftover pairs means every count agrees.
                var element1NotInElement2 = elementsCount1.Except(elementsCount2);

                return !element1NotInElement2.Any();
            }
            return false; 
        }

        /// <summary>
        /// On each tick, if the C3 activated set differs from the cached one, brings the
        /// activations of each contributor of a listed type into line with that set under this
        /// provider's lease.
        /// </summary>
        void channelRequestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers fires on pool threads, so this flag stops a slow pass from overlapping
            // the next tick. It is a plain bool, not a lock, and it is cleared even when the pass
            // throws, so later passes still run.
            if (!InCallback)
            {
                InCallback = true;         
                try
                {
                ChannelID[] c3ActivatedValues = base.GetActivatedValues();  //returns C3 Channel ID's      
                //Check if the channel IDs have changed
                if (!CompareActivatedIds(this.activatedIDs, c3ActivatedValues))    
                {
                   // The outer loop walks all contributors. The inner break only ends the type
                   // search for one contributor, so each contributor of a listed type is synced in
                   // turn.
                   foreach(DeviceID id  in ((C3Device)device).contributers)
                   {
                        foreach(SourceTypeID srcID in C3Devices.GetPC5TypeContributors())
                        {
                            if (id.Type == (ushort)srcID)
                            {
                                BaseDevice  dev = (BaseDevice)DeviceService.GetDevice(id);
                                // A contributor with no live device is skipped and the cache is
                                // left unchanged. If no contributor gets synced, the comparison
                                // fails again on the next tick and the pass repeats.
                                if (dev == null)
                                    break;
                                // Base channels already active on this contributor. They are
                                // compared with the mapped list to decide what to add and what to
                                // drop.
                                ChannelID[] currentPC5Ids = ChannelManager.GetActivatedValues((SourceTypeID)id.Type, id.Index);
                                List<ChannelID> available = new List<ChannelID>();
                                foreach(var c3ID in c3ActivatedValues)
                                {
                                    SystemInfo info = (DeviceService.GetDevice(id) as BaseDevice).GetSystemInfo();
                                    // Translates the C3 channel into this contributor's base
                                    // channel. A result of 0 means this contributor has no mapping
                                    // for it, and the channel is left out.
                                    uint pc5ID = (uint)ChannelMapper.getBaseChannel(id.Type, info, (PC5NetChannelID)c3ID.SourceChannel);
                                    if (pc5ID != 0)
                                    {
                                        ChannelID availableId = new ChannelID((SourceTypeID)id.Type, id.Index, pc5ID);
                                        available.Add(availableId);
                                    }
                                }
                                //create the appropriate leases for bubbled channels
                                foreach (var addCID in available)
                                {
                                    // Only channels that are not already active get activated, so
                                    // an unchanged channel is not activated twice.
                                    if (!currentPC5Ids.Contains(addCID))
                                    {
                                        ChannelManager.Activate(this.PC5LeaseId, addCID);
                                    }
                                }
                                //release the lease for bubbled c3 channels that are no longer needed 
                                foreach (var subPC5CID in currentPC5Ids)
                                {
                                    // Any active base channel with no counterpart in the new C3
                                    // set is deactivated on this lease.
                                    if (!available.Contains(subPC5CID))
                                    {
                                        try
                                        {
                                            ChannelManager.Deactivate(this.PC5LeaseId,subPC5CID);
                                        }
                                        catch (ArgumentException)
                                        {                                           
                                            //Who cares - we tried to release something that didn't exist.
                                        }

                                    }
                                }
                                // Cached after each synced contributor, so later ticks do no work
                                // until the C3 set changes again.
                                activatedIDs = c3ActivatedValues;
                                break;
                            }
                        }
                    }
                }
                }
                finally
                {
                InCallback = false;
                }
            }
        }

        /// <summary>
        /// Adds or removes every C3 network channel defined for this device's type, without regard
        /// to cylinder configuration.
        /// </summary>
        public void RefreshAvailableChannels(bool connected)
        {
            if (connected)
            {
                base.AddAvailable(AutoChannelProvider<PC5NetChannelID>.GetChannelValueIDs((SourceTypeID)device.ID.Type));
            }
            else
            {
                base.RemoveAvailable(AutoChannelProvider<PC5NetChannelID>.GetChannelValueIDs((SourceTypeID)device.ID.Type));
            }
        }

        /// <summary>
        /// Builds the C3 channel list from configuration. For each of cylinders 1 to 4 it adds the
        /// primary fuel and ignition groups from info, the secondary fuel groups from the SFM
        /// contributor and the primary ignition groups from the IGN contributor, and it always adds
        /// the general vehicle group. The enum values are then turned into channel IDs under
        /// pc5Type. A cylinder with several entries of one type adds that group once per entry, so
        /// the list can hold repeats.
        /// </summary>
        private ChannelID[] GetApplicableChannelIDs(SystemInfo info)
        {
            List<Enum> availableEnumPC5Channels = new List<Enum>();
            var cyl1 = SystemInfo.GetCylinderInfo(info, ChannelCylinder.Cylinder1);
            var cyl2 = SystemInfo.GetCylinderInfo(info, ChannelCylinder.Cylinder2);
            var cyl3 = SystemInfo.GetCylinderInfo(info, ChannelCylinder.Cylinder3);
            var cyl4 = SystemInfo.GetCylinderInfo(info, ChannelCylinder.Cylinder4);

            if (cyl1.Length != 0)
            {
                foreach (var c in cyl1)
                {
                    if (c.ChannelType == ChannelType.Fuel)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder1PrimaryFuelChannels());
                    }
                    if(c.ChannelType == ChannelType.Ignition)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder1PrimaryIgnitionChannels());
                    }
                }
            }
            if (cyl2.Length != 0)
            {
                foreach (var c in cyl2)
                {
                    if (c.ChannelType == ChannelType.Fuel)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder2PrimaryFuelChannels());
                    }
                    if (c.ChannelType == ChannelType.Ignition)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder2PrimaryIgnitionChannels());
                    }
                }
            }
            if (cyl3.Length != 0)
            {
                foreach (var c in cyl3)
                {
                    if (c.ChannelType == ChannelType.Fuel)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder3PrimaryFuelChannels());
                    }
                    if (c.ChannelType == ChannelType.Ignition)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder3PrimaryIgnitionChannels());
                    }
                }
            }
            if (cyl4.Length != 0)
            {
                foreach (var c in cyl4)
                {
                    if (c.ChannelType == ChannelType.Fuel)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder4PrimaryFuelChannels());
                    }
                    if (c.ChannelType == ChannelType.Ignition)
                    {
                        availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder4PrimaryIgnitionChannels());
                    }
                }
            }

            // The cylinder arrays are reused below for each contributor's configuration.
            var dev = device as C3Device;
            //SFM
            if (dev.contributers.Exists(d => d.Type == (ushort)SourceTypeID.SFM) || dev.contributers.Exists(d => d.Type == (ushort)SourceTypeID.CMDM_SFM))
            {
                // Looked up afresh on each call rather than taken from the sfmDevice field, with
                // the same SFM-then-CMDM_SFM order as the constructor.
                BaseDevice sfmDevice = (BaseDevice)DeviceService.GetDevice(dev.contributers.Find(d => d.Type == (ushort)SourceTypeID.SFM));
                if (sfmDevice == null)
                {
                   sfmDevice = (BaseDevice)DeviceService.GetDevice(dev.contributers.Find(d => d.Type == (ushort)SourceTypeID.CMDM_SFM));
                }
                if (sfmDevice != null)
                {
                    SystemInfo sfmInfo = sfmDevice.GetSystemInfo();
                    if (sfmInfo != null)
                    {
                        cyl1 = SystemInfo.GetCylinderInfo(sfmInfo, ChannelCylinder.Cylinder1);
                        cyl2 = SystemInfo.GetCylinderInfo(sfmInfo, ChannelCylinder.Cylinder2);
                        cyl3 = SystemInfo.GetCylinderInfo(sfmInfo, ChannelCylinder.Cylinder3);
                        cyl4 = SystemInfo.GetCylinderInfo(sfmInfo, ChannelCylinder.Cylinder4);
                        if (cyl1.Length != 0)
                        {
                            foreach (var c in cyl1)
                            {
                                // Only fuel entries count for the SFM, so its ignition entries add
                                // nothing.
                                if (c.ChannelType == ChannelType.Fuel)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder1SecondaryFuelChannels());
                                }
                            }
                        }
                        if (cyl2.Length != 0)
                        {
                            foreach (var c in cyl2)
                            {
                                if (c.ChannelType == ChannelType.Fuel)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder2SecondaryFuelChannels());
                                }
                            }
                        }
                        if (cyl3.Length != 0)
                        {
                            foreach (var c in cyl3)
                            {
                                if (c.ChannelType == ChannelType.Fuel)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder3SecondaryFuelChannels());
                                }
                            }
                        }
                        if (cyl4.Length != 0)
                        {
                            foreach (var c in cyl4)
                            {
                                if (c.ChannelType == ChannelType.Fuel)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder4SecondaryFuelChannels());
                                }
                            }
                        }
                    }
                }
            }
            //IGN
            if (dev.contributers.Exists(d => d.Type == (ushort)SourceTypeID.IGN) || dev.contributers.Exists(d => d.Type == (ushort)SourceTypeID.CMDM_IGN))
            {
                // The IGN contributor adds ignition groups only, and they are the same primary
                // ignition groups the main device's configuration adds.
                BaseDevice ignDevice = (BaseDevice)DeviceService.GetDevice(dev.contributers.Find(d => d.Type == (ushort)SourceTypeID.IGN));
                if (ignDevice == null)
                {
                    ignDevice = (BaseDevice)DeviceService.GetDevice(dev.contributers.Find(d => d.Type == (ushort)SourceTypeID.CMDM_IGN));
                }
                if (ignDevice != null)
                {
                    SystemInfo ignInfo = ignDevice.GetSystemInfo();
                    if (ignInfo != null)
                    {
                        cyl1 = SystemInfo.GetCylinderInfo(ignInfo, ChannelCylinder.Cylinder1);
                        cyl2 = SystemInfo.GetCylinderInfo(ignInfo, ChannelCylinder.Cylinder2);
                        cyl3 = SystemInfo.GetCylinderInfo(ignInfo, ChannelCylinder.Cylinder3);
                        cyl4 = SystemInfo.GetCylinderInfo(ignInfo, ChannelCylinder.Cylinder4);
                        if (cyl1.Length != 0)
                        {
                            foreach (var c in cyl1)
                            {
                                if (c.ChannelType == ChannelType.Ignition)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder1PrimaryIgnitionChannels());
                                }
                            }
                        }
                        if (cyl2.Length != 0)
                        {
                            foreach (var c in cyl2)
                            {
                                if (c.ChannelType == ChannelType.Ignition)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder2PrimaryIgnitionChannels());
                                }
                            }
                        }
                        if (cyl3.Length != 0)
                        {
                            foreach (var c in cyl3)
                            {
                                if (c.ChannelType == ChannelType.Ignition)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder3PrimaryIgnitionChannels());
                                }
                            }
                        }
                        if (cyl4.Length != 0)
                        {
                            foreach (var c in cyl4)
                            {
                                if (c.ChannelType == ChannelType.Ignition)
                                {
                                    availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getCylinder4PrimaryIgnitionChannels());
                                }
                            }
                        }
                    }
                }
            }
            // Added on every call, whatever the cylinder configuration.
            availableEnumPC5Channels.AddRange(PC5NetChannelUtility.getGeneralVehicleChannels());

            List<ChannelID> availableChannelIDs = new List<ChannelID>();
            // pc5Type, set in the constructor, becomes the source type of the produced IDs.
            availableChannelIDs.AddRange(AutoChannelProvider<PC5NetChannelID>.GetSelectedChannelValueIDs(availableEnumPC5Channels.ToArray(), pc5Type));

            return availableChannelIDs.ToArray();
        }

        /// <summary>
        /// Connecting adds only the configured subset from GetApplicableChannelIDs. Disconnecting
        /// removes the full set for the device type, so channels added by either overload are
        /// cleared.
        /// </summary>
        public void RefreshAvailableChannels(bool connected, SystemInfo info)
        {
            if (connected)
            {
                base.AddAvailable(GetApplicableChannelIDs(info));
            }
            else
            {
                base.RemoveAvailable(AutoChannelProvider<PC5NetChannelID>.GetChannelValueIDs((SourceTypeID)device.ID.Type));
            }
        }

        /// <summary>
        /// The timer stops raising ticks before the handlers are detached. Removal with a fresh
        /// delegate works because delegates compare by target and method. Clearing the lease ID
        /// keeps the finalizer from releasing the lease a second time.
        /// </summary>
        protected override void DisposeManaged()
        {
            this.channelRequestTimer.Enabled = false;
            this.channelRequestTimer.Elapsed -= new ElapsedEventHandler(channelRequestTimer_Elapsed);
            this.channelRequestTimer.Dispose();
            if (sfmDevice != null)
                sfmDevice.onChannelReceived -= new onPC5ChannelReceived(sfmDevice_onChannelReceived);
            if (ignDevice != null)
                ignDevice.onChannelReceived -= new onPC5ChannelReceived(ignDevice_onChannelReceived);
            if (pc5Device != null)
                pc5Device.onChannelReceived -= new onPC5ChannelReceived(pc5Device_onChannelReceived);
            if (PC5LeaseId != Guid.Empty)
            {
                ChannelManager.ReleaseLease(PC5LeaseId);
                PC5LeaseId = Guid.Empty;
            }
        }

        /// <summary>
        /// These getters build IDs for C3 network channels on this C3 device's own type and index.
        /// The target AFR, engine temperature, RPM and manifold pressure IDs also carry a channel
        /// type and the value 255, while map position, gear and throttle do not.
        /// </summary>
        public override ChannelID GetMapPositionId()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.MapPosition);
        }

        public override ChannelID GetGearPositionId()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.Gear);
        }

        public override ChannelID GetTargetAfr1Id()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.TargetAfr1, (ChannelTypeID)5, 255);
        }

        public override ChannelID GetTargetAfr2Id()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.TargetAfr2, (ChannelTypeID)5, 255);
        }

        public override ChannelID GetEngineTempId()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.EngineTemperature, (ChannelTypeID)6, 255);
        }

        public override ChannelID GetTpsId()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.ThrottlePosition);
        }

        public override ChannelID GetRpmId()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.EngineRPM, (ChannelTypeID)2, 255);
        }

        public override ChannelID GetManifoldPressureId()
        {
            return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)PC5NetChannelID.ManifoldPressure, (ChannelTypeID)8, 255);
        }

        public override ChannelID BaseToC3Channel(DeviceChannelID baseId)
        {
            // This reads the data file on each call rather than using the cached GetSystemInfo,
            // and it returns null when pc5Device is not set.
            if (pc5Device == null)
                return null;
            SystemInfo systemInfo = (pc5Device.ReadDataFile(false)).GetConfigurationByType<SystemInfo>();
            // Maps with the fixed source type 0x0001, not pc5Type. A result of 0 means there is no
            // C3 channel, and the method returns null.
            PC5NetChannelID chanID = ChannelMapper.getNetChannel(0x0001, systemInfo, baseId);
            if (chanID != 0)
            {
                return new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, (uint)chanID);
            }
            return null;
        }
    }
}
