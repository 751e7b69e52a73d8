/*
 * Relays readings from one contributing device of a composite C3 device (DFC5, DFC6, TBR, DFI,
 * TAB, RPM, FPE, FM, PCFC and their variants) as C3 channels, and keeps that contributor's channel
 * activation in step with the list returned by GetActivatedValues. The constructor picks the
 * contributor whose type matches the C3 subtype, subscribes to its channel events and opens a
 * channel manager lease. A 50 ms timer compares the activated list with the last snapshot. On a
 * change it maps each activated C3 channel to a contributor base channel, then activates and
 * deactivates those channels under the lease. Readings flow the other way through
 * dfc5Device_onChannelReceived, which maps them to C3 channel numbers, scales or fills in some
 * values, and posts them.
 */
using System;
using System.Collections.Generic;
using DORLATIX.Channels;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Extensibility;
using System.Linq;

namespace DORLATIX.Devices.PC5.C3.DFC5
{
    using Configs = DORLATIX.Devices.PC5.Configs; // Configs alone binds to C3.Configs here
    /// <summary>
    /// Shared by every C3 subtype listed in the constructor; despite the DFC5 naming, dfc5Type and
    /// dfc5Device hold whichever subtype and contributor apply.
    /// </summary>
    public class C3DeviceDFC5ChannelValueProvider : C3DeviceChannelValueProvider
    {
        /// <summary>
        /// Elapsed is raised on thread-pool threads, so the activation sync runs apart from the
        /// reading event path and ticks can overlap when a sync takes longer than 50 ms.
        /// </summary>
        private System.Timers.Timer channelRequestTimer;
        /// <summary>
        /// Lease under which all contributor activations and deactivations are made; reset to an
        /// empty Guid once released.
        /// </summary>
        private Guid DFC5LeaseId;
        /// <summary>
        /// C3 source type used to select channel IDs in GetApplicableChannelIDs; starts as DFC5 and
        /// is overwritten by the matching constructor branch.
        /// </summary>
        private SourceTypeID dfc5Type = SourceTypeID.C3DeviceDFC5;
        /// <summary>
        /// Set while a sync is running so that a tick arriving meanwhile returns at once instead of
        /// syncing again.
        /// </summary>
        private bool InCallback;
        /// <summary>
        /// Last activation list synced to a contributor; null until the first sync, which makes the
        /// first comparison report a change.
        /// </summary>
        private ChannelID[] activatedIDs;
        /// <summary>
        /// Contributor device resolved in the constructor; null when no contributor of the matching
        /// type resolves.
        /// </summary>
        private BaseDevice dfc5Device;
        /// <summary>
        /// System info given at construction; used only to map incoming readings to C3 channels.
        /// </summary>
        private Configs.SystemInfo systemInfo;

        /// <summary>
        /// The info argument is used for incoming readings only; BaseToC3Channel reads the
        /// contributor's own data file instead.
        /// </summary>
        public C3DeviceDFC5ChannelValueProvider(DORLATIX.Devices.IDevice device, Configs.SystemInfo info)
            : base(device)
        {
            systemInfo = info;

            // Set up our channel requestor.
            channelRequestTimer = new System.Timers.Timer(50);
            channelRequestTimer.Elapsed += new System.Timers.ElapsedEventHandler(channelRequestTimer_Elapsed);
            channelRequestTimer.Enabled = true;

            // Set up the types of the other DFC5 devices.
            if (device is C3DeviceDFC5)
            {
                // Each branch takes the first contributor whose type matches the subtype's
                // physical device and resolves it through DeviceService; a null result passes the
                // cast, while a non-null device that is not a BaseDevice throws.
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.DFC5; }));
                dfc5Type = SourceTypeID.C3DeviceDFC5;
            }
            else if (device is C3DeviceDFC6)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.DFC6; }));
                dfc5Type = SourceTypeID.C3DeviceDFC6;
            }
            else if (device is C3DeviceTBR)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.TBR; }));
                dfc5Type = SourceTypeID.C3DeviceTBR;
            }
            else if (device is C3DeviceDFI)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.DFI; }));
                dfc5Type = SourceTypeID.C3DeviceDFI;
            }
            else if (device is C3DeviceTAB)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.TAB; }));
                dfc5Type = SourceTypeID.C3DeviceTAB;
            }
            else if (device is C3DeviceRPM)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.RPMDevice; }));
                dfc5Type = SourceTypeID.C3DeviceRPM;
            }
            else if (device is C3DeviceFPE)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.LegacyFPE; }));
                dfc5Type = SourceTypeID.C3DeviceFPE;
            }
            else if (device is C3DeviceFM)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.LegacyFM; }));
                dfc5Type = SourceTypeID.C3DeviceFM;
            }
            else if (device is C3DevicePCFC)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.LegacyPCFC; }));
                dfc5Type = SourceTypeID.C3DevicePCFC;
            }
            else if (device is C3DeviceFM6)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.SpekFM; }));
                dfc5Type = SourceTypeID.C3DeviceFM6;
            }
            else if (device is C3DevicePCFC6)
            {
                this.dfc5Device = (BaseDevice)DeviceService.GetDevice((device as C3Device).contributers.Find(delegate(DeviceID d) { return d.Type == (ushort)SourceTypeID.SpekPCFC; }));
                dfc5Type = SourceTypeID.C3DevicePCFC6;
            }
            // No matching contributor leaves dfc5Device null and no readings are relayed;
            // BaseToC3Channel then returns null.
            if (this.dfc5Device != null)
            {
                // Contributor readings arrive through this handler; DisposeManaged removes the
                // same handler again.
                this.dfc5Device.onChannelReceived += new onPC5ChannelReceived(dfc5Device_onChannelReceived);
            }
            // The lease groups every activation made for contributors so dispose (or the
            // finalizer) can release them together.
            DFC5LeaseId = ChannelManager.CreateLease(false);
        }

        /// <summary>
        /// Runs when Dispose was never called; it only releases the lease and leaves the timer and
        /// event subscription to DisposeManaged.
        /// </summary>
        ~C3DeviceDFC5ChannelValueProvider()
        {
            // Free our channel manager lease.
            DORLATIX.Channels.ChannelManager.ReleaseLease(DFC5LeaseId);
            DFC5LeaseId = new Guid();
        }

        protected override void DisposeManaged()
        {
            // Disposing the timer first stops further sync ticks before the lease they activate
            // under is released.
            channelRequestTimer.Dispose();
            if (dfc5Device != null)
                dfc5Device.onChannelReceived -= new onPC5ChannelReceived(dfc5Device_onChannelReceived);
            ChannelManager.ReleaseLease(DFC5LeaseId);
            DFC5LeaseId = new Guid();
        }

        // Need to get the channels we're interested in associated with the values.

        private void channelRequestTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!InCallback)
            {
                InCallback = true;
                try
                {
                ChannelID[] newActivatedIDs = GetActivatedValues();
                // On the first tick activatedIDs is null, so CompareActivatedIds returns false and
                // a full sync runs.
                if (!CompareActivatedIds(activatedIDs, newActivatedIDs))
                {
                    // Every contributor is checked against every associated type from
                    // C3Devices.GetAssociatedDFC5TypeDevices. Only contributors that match a type
                    // and currently resolve to a device are synced.
                    foreach (DeviceID d in (device as C3Device).contributers)
                    {
                        foreach (SourceTypeID s in C3Devices.GetAssociatedDFC5TypeDevices())
                        {
                            if (d.Type == (ushort)s && (BaseDevice)DeviceService.GetDevice(d) != null)
                            {
                                    // Get activated channels from the other device's channel providers.
                                ChannelID[] otherActivation = DORLATIX.Channels.ChannelManager.GetActivatedValues((DORLATIX.Channels.SourceTypeID)d.Type, d.Index) as ChannelID[];
                                // Target activation for this contributor, built by mapping each
                                // activated C3 channel to the contributor's base channel.
                                List<ChannelID> otherDfc5 = new List<ChannelID>();

                                // Filter the list to only the IDs that apply to this device.
                                foreach (ChannelID i in newActivatedIDs)
                                {
                                    // Get the baseID.
                                    Configs.SystemInfo dfc5Info = (DeviceService.GetDevice(d) as BaseDevice).GetSystemInfo();
                                    // A contributor without system info yields no mapped channels,
                                    // so the deactivation loop below turns off all of its active
                                    // channels.
                                    if (dfc5Info != null)
                                    {
                                        // The C3 channel number is mapped back to the
                                        // contributor's channel using its type and system info. A
                                        // result of 0 means the C3 channel has no counterpart on
                                        // this contributor, so it is skipped.
                                        UInt32 c3id = (UInt32)ChannelMapper.getBaseChannel(d.Type, dfc5Info, (C3DeviceDFC5ChannelID)i.SourceChannel);
                                        if (c3id != 0)
                                        {
                                            // The ID uses the contributor's own type and index,
                                            // channel type None and 0xff, so it can be matched by
                                            // Contains against the contributor's activation list.
                                            ChannelID newId = new ChannelID((SourceTypeID)d.Type, d.Index, c3id, ChannelTypeID.None, 0xff);
                                            otherDfc5.Add(newId);
                                        }
                                    }
                                }

                                    // Try to activate channels that need to be activated.
                                foreach (ChannelID i in otherDfc5)
                                {
                                    // Only channels not already active on the contributor are
                                    // activated, each under this provider's lease.
                                    if (!otherActivation.Contains(i))
                                        DORLATIX.Channels.ChannelManager.Activate(DFC5LeaseId, i);
                                }

                                    // Try to deactivate channels that need to be deactivated.
                                foreach (ChannelID i in otherActivation)
                                {
                                    // Any active contributor channel missing from the target list
                                    // is deactivated, so turning a C3 channel off turns its
                                    // counterpart off too.
                                    if (!otherDfc5.Contains(i))
                                    {
                                        try
                                        {
                                            DORLATIX.Channels.ChannelManager.Deactivate(DFC5LeaseId, i);
                                        }
                                        catch (ArgumentException)
                                        {
                                            // Necessary because if we're deactivating a channel that never existed to begin with, it throws an exception.
                                        }
                                    }
                                }
                                // The snapshot is stored only after a contributor has been synced.
                                // If no contributor matches, the comparison keeps reporting a
                                // change and the sync is retried on every tick.
                                activatedIDs = newActivatedIDs;
                            }
                        }
                    }
                }
                }
                finally
                {
                // The flag is cleared even if the sync above throws, so later ticks still run.
                InCallback = false;
                }
            }
        }

        /// <summary>
        /// Treats both lists as multisets: they are equal when they hold the same IDs with the same
        /// number of repeats, in any order, and a null list on either side counts as a change. For
        /// example, [A,A,B] against [A,B,B] has equal lengths, but the groups (A,2),(B,1) and
        /// (A,1),(B,2) differ, so Except is non-empty and the result is false.
        /// </summary>
        private bool CompareActivatedIds(ChannelID[] previousIds, ChannelID[] currentIds)
        {
            if (previousIds != null && currentIds != null)
            {
                if (previousIds.Length != currentIds.Length)
                    return false;

                // Anonymous types compare by property values, so Except matches (key,count) pairs
                // by value, with keys compared through ChannelID's own equality.
                var query1 =
                    from s in previousIds
                    group s by s into groupItem
                    select new { key = groupItem.Key, count = groupItem.Count() };

                var query2 =
                    from s in currentIds
                    group s by s into groupItem
                    select new { key = groupItem.Key, count = groupItem.Count() };

                // Equal lengths plus every (key,count) pair of previousIds present in currentIds implies
                // the reverse too, so one Except is enough.
                return !(query1.Except(query2).Any());
            }
            
            return false;
        }

        /// <summary>
        /// Maps each contributor reading to a C3 channel using the construction-time systemInfo,
        /// then posts it under this provider.
        /// </summary>
        void dfc5Device_onChannelReceived(SourceTypeID srcType, DORLATIX.Devices.PC5.Channels.DeviceChannelID chanId, float value, DateTime timestamp)
        {
            // Find out if this is a channel we should post on.
            C3DeviceDFC5ChannelID newChan = ChannelMapper.getC3Channel(systemInfo, chanId);

            switch (newChan)
            {
                case C3DeviceDFC5ChannelID.None:
                // Don't post these globally.
                    break;
                case (C3DeviceDFC5ChannelID.FuelTrim1):
                case (C3DeviceDFC5ChannelID.FuelTrim2):
                case (C3DeviceDFC5ChannelID.FuelTrim3):
                {
                    // Fuel trim readings are divided by 10 before posting, so a raw 25 is posted
                    // as 2.5.
                    PostValue((uint)newChan, value / 10, timestamp);
                    break;
                }
                default:
                {
                    // A target AFR of 0 or NaN is replaced by CalcTargetAfr for that bank, using
                    // the map position stored from the most recent MapPosition reading.
                    if (newChan == C3DeviceDFC5ChannelID.TargetAfr1)
                    {
                        if (value == 0 || float.IsNaN(value))
                            value = CalcTargetAfr(1, mapPosition);
                    }
                    else if (newChan == C3DeviceDFC5ChannelID.TargetAfr2)
                    {
                        if (value == 0 || float.IsNaN(value))
                            value = CalcTargetAfr(2, mapPosition);
                    }
                    else if (newChan == C3DeviceDFC5ChannelID.MapPosition)
                    {
                        // Stored as an int by truncation toward zero, so 2.7 becomes 2; the
                        // reading itself is still posted unchanged.
                        mapPosition = (int)value;
                    }
                    PostValue((uint)newChan, value, timestamp);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the C3 channels available for the given system from two sources: the primary fuel
        /// channels of each cylinder that has a Fuel-type channel, and the general vehicle
        /// channels, all selected for dfc5Type.
        /// </summary>
        private ChannelID[] GetApplicableChannelIDs(Configs.SystemInfo info)
        {
            // Get which values are needed depending on the system.
            List<Enum> chanIDs = new List<Enum>();

            Configs.SystemInfoChannel[] cyl1 = Configs.SystemInfo.GetCylinderInfo(info, Configs.ChannelCylinder.Cylinder1);
            Configs.SystemInfoChannel[] cyl2 = Configs.SystemInfo.GetCylinderInfo(info, Configs.ChannelCylinder.Cylinder2);
            Configs.SystemInfoChannel[] cyl3 = Configs.SystemInfo.GetCylinderInfo(info, Configs.ChannelCylinder.Cylinder3);
            Configs.SystemInfoChannel[] cyl4 = Configs.SystemInfo.GetCylinderInfo(info, Configs.ChannelCylinder.Cylinder4);
            if (cyl1.Length > 0)
            {
                foreach (Configs.SystemInfoChannel s in cyl1)
                {
                    // A cylinder with several Fuel entries adds its primary fuel channels once per
                    // entry, so the list can hold repeats before selection.
                    if (s.ChannelType == Configs.ChannelType.Fuel)
                    {
                        chanIDs.AddRange(C3DeviceDFC5ChannelUtility.getCylinder1PrimaryFuelChannels());
                    }
                }
            }
            if (cyl2.Length > 0)
            {
                foreach (Configs.SystemInfoChannel s in cyl2)
                {
                    if (s.ChannelType == Configs.ChannelType.Fuel)
                    {
                        chanIDs.AddRange(C3DeviceDFC5ChannelUtility.getCylinder2PrimaryFuelChannels());
                    }
                }
            }
            if (cyl3.Length > 0)
            {
                foreach (Configs.SystemInfoChannel s in cyl3)
                {
                    if (s.ChannelType == Configs.ChannelType.Fuel)
                    {
                        chanIDs.AddRange(C3DeviceDFC5ChannelUtility.getCylinder3PrimaryFuelChannels());
                    }
                }
            }
            if (cyl4.Length > 0)
            {
                foreach (Configs.SystemInfoChannel s in cyl4)
                {
                    if (s.ChannelType == Configs.ChannelType.Fuel)
                    {
                        chanIDs.AddRange(C3DeviceDFC5ChannelUtility.getCylinder4PrimaryFuelChannels());
                    }
                }
            }
            // General vehicle channels are added whatever the cylinder layout, so a system with no
            // fuel cylinders still offers them.
            chanIDs.AddRange(C3DeviceDFC5ChannelUtility.getGeneralVehicleChannels());
            List<ChannelID> applChanIDs = new List<ChannelID>();
            applChanIDs.AddRange(DORLATIX.Channels.AutoChannelProvider<C3DeviceDFC5ChannelID>.GetSelectedChannelValueIDs(chanIDs.ToArray(), dfc5Type));
            return applChanIDs.ToArray();
        }

        /// <summary>
        /// When connected, adds only the channels that fit the given system. When disconnected,
        /// removes the full channel list keyed by the device's own type rather than only that
        /// subset.
        /// </summary>
        public void RefreshAvailableChannels(bool connected, Configs.SystemInfo info)
        {
            if (connected)
            {
                AddAvailable(GetApplicableChannelIDs(info));
            }
            else
            {
                RemoveAvailable(DORLATIX.Channels.AutoChannelProvider<C3DeviceDFC5ChannelID>.GetChannelValueIDs((DORLATIX.Channels.SourceTypeID)this.device.ID.Type));
            }
        }

        /// <summary>
        /// Without system info, the full channel list for the device's type is added or removed.
        /// </summary>
        public void RefreshAvailableChannels(bool connected)
        {
            if (connected)
            {
                AddAvailable(DORLATIX.Channels.AutoChannelProvider<C3DeviceDFC5ChannelID>.GetChannelValueIDs((DORLATIX.Channels.SourceTypeID)this.device.ID.Type));
            }
            else
            {
                RemoveAvailable(DORLATIX.Channels.AutoChannelProvider<C3DeviceDFC5ChannelID>.GetChannelValueIDs((DORLATIX.Channels.SourceTypeID)this.device.ID.Type));
            }
        }

        /// <summary>
        /// Each role getter builds the C3 channel ID from this device's type and index; a getter
        /// returning null means this device offers no channel for that role.
        /// </summary>
        public override DORLATIX.Channels.ChannelID GetMapPositionId()
        {
            return new DORLATIX.Channels.ChannelID((DORLATIX.Channels.SourceTypeID)this.device.ID.Type, this.device.ID.Index, (uint)C3DeviceDFC5ChannelID.MapPosition, DORLATIX.Channels.ChannelTypeID.None, 0xff);
        }
        public override DORLATIX.Channels.ChannelID GetGearPositionId()
        {
            return null;
        }
        /// <summary>
        /// Both target AFR IDs use channel type Afr_1 and differ only in their channel number.
        /// </summary>
        public override DORLATIX.Channels.ChannelID GetTargetAfr1Id()
        {
            return new DORLATIX.Channels.ChannelID((DORLATIX.Channels.SourceTypeID)this.device.ID.Type, this.device.ID.Index, (uint)C3DeviceDFC5ChannelID.TargetAfr1, DORLATIX.Channels.ChannelTypeID.Afr_1, 0xFF);
        }
        public override DORLATIX.Channels.ChannelID GetTargetAfr2Id()
        {
            return new DORLATIX.Channels.ChannelID((DORLATIX.Channels.SourceTypeID)this.device.ID.Type, this.device.ID.Index, (uint)C3DeviceDFC5ChannelID.TargetAfr2, DORLATIX.Channels.ChannelTypeID.Afr_1, 0xFF);
        }
        public override DORLATIX.Channels.ChannelID GetEngineTempId()
        {
            return null;
        }
        public override DORLATIX.Channels.ChannelID GetTpsId()
        {
            return new DORLATIX.Channels.ChannelID((DORLATIX.Channels.SourceTypeID)this.device.ID.Type, this.device.ID.Index, (uint)C3DeviceDFC5ChannelID.ThrottlePosition, DORLATIX.Channels.ChannelTypeID.None, 0xFF);
        }
        public override DORLATIX.Channels.ChannelID GetRpmId()
        {
            // RPM alone uses GeneralScaleTwoDecimal; the other IDs here use None or Afr_1.
            return new DORLATIX.Channels.ChannelID((DORLATIX.Channels.SourceTypeID)this.device.ID.Type, this.device.ID.Index, (uint)C3DeviceDFC5ChannelID.EngineRPM, DORLATIX.Channels.ChannelTypeID.GeneralScaleTwoDecimal, 0xFF);
        }
        public override DORLATIX.Channels.ChannelID GetManifoldPressureId()
        {
            return null;
        }

        /// <summary>
        /// Maps a contributor channel to this device's C3 channel ID. It reads the contributor's
        /// SystemInfo from its data file on every call instead of using the stored systemInfo.
        /// </summary>
        public override DORLATIX.Channels.ChannelID BaseToC3Channel(DeviceChannelID baseId)
        {
            // Without a contributor there is no data file to read system info from, so no channel
            // maps.
            if (dfc5Device == null)
                return null;
            // Get the system info.
            Configs.SystemInfo info = dfc5Device.ReadDataFile(false).GetConfigurationByType<Configs.SystemInfo>();
            C3DeviceDFC5ChannelID c3 = ChannelMapper.getC3Channel(info, baseId);
            // A zero mapping result means the channel has no C3 counterpart, and null is returned.
            if (c3 != 0)
            {
                return new DORLATIX.Channels.ChannelID((DORLATIX.Channels.SourceTypeID)device.ID.Type, device.ID.Index, (UInt32)c3, DORLATIX.Channels.ChannelTypeID.None, 0xff);
            }
            return null;
        }
    }
}
