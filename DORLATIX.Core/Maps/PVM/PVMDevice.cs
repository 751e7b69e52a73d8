using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The map stored in one unit: its tables and axes, notes per map position, and the unit's
    /// limits and setup that the tables are read and shown with.
    /// </summary>
    public class PVMDevice : ICloneable
    {
        public PVMDevice(PVMDeviceType type)
        {
            Type = type;
        }

        public PVMDeviceType Type { get; }

        public List<PVMTable> Tables { get; private set; } = new List<PVMTable>();

        public List<PVMAxis> Axes { get; private set; } = new List<PVMAxis>();

        public PVMDeviceNotes[] Notes;

        /// <summary>Ignition advance above DSThreshold is stored divided by DSSlope (dual slope).</summary>
        public int DSThreshold;
        public int DSSlope;

        public decimal MaxFuelEnleanment;
        public decimal MaxFuelEnrichment;
        public decimal MaxIgnitionAdvancement;
        public decimal MaxIgnitionRetard;
        public int MaxAutoTuneFuelEnleanment;
        public int MaxAutoTuneFuelEnrichment;
        public float MaxTargetAFR;
        public float MinTargetAFR;
        public uint MinExRPM;
        public uint MaxExRPM;
        public float MinExTPS;
        public float MaxExTPS;
        public int MaxFuelAdjust;
        public int MinFuelAdjust;
        public int MaxIgnAdjust;
        public int MinIgnAdjust;
        public bool AutoTuneEnabled;
        public bool MapPosition1SFMAdvanced;
        public bool MapPosition2SFMAdvanced;
        public int MapType;

        /// <summary>Set when the unit reports its map locked: it may not be read out or changed.</summary>
        public bool mapLocked;

        public PVMWidebandInfo WidebandInfo = new PVMWidebandInfo();

        public PVMSystemInfo SystemInfo = new PVMSystemInfo();

        /// <summary>A copy whose tables are copies; axes, notes and setup are shared.</summary>
        public object Clone()
        {
            var copy = (PVMDevice)MemberwiseClone();
            copy.Tables = Tables.Select(t => t.Clone()).ToList();
            copy.Axes = new List<PVMAxis>(Axes);
            return copy;
        }
    }
}
