/*
 * Forms the abstract base for C3 live-data providers. It holds the current gear and map position
 * and two sets of autotune tables, one for each AFR channel. Subclasses supply the channel IDs
 * through the abstract getters and keep gearPosition and mapPosition updated. CalcTargetAfr reads
 * the latest samples for each matching table's axes and returns the lowest valid cell value. The
 * table sets are swapped through the internal setters under the same lock the calculation holds,
 * so a calculation always sees one consistent set.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices;
using DORLATIX.Maps;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.PC5.C3
{
    public abstract class C3DeviceChannelValueProvider : DeviceChannelValueProvider
    {
        /// <summary>
        /// Volatile because other threads can read and write it. CalcTargetAfr uses it to pick the
        /// tables whose Gears flags include the current gear.
        /// </summary>
        protected volatile Gear gearPosition;
        private readonly object autotuneTableSync = new object();

        /// <summary>
        /// Keys are map positions, and each list holds the tables that apply to that position,
        /// separated by gear flags.
        /// </summary>
        private Dictionary<int, List<Table2D>> channel1AutotuneTables;
        private Dictionary<int, List<Table2D>> channel2AutotuneTables;

        public abstract ChannelID GetMapPositionId();
        public abstract ChannelID GetGearPositionId();
        public abstract ChannelID GetTargetAfr1Id();
        public abstract ChannelID GetTargetAfr2Id();
        public abstract ChannelID GetEngineTempId();
        public abstract ChannelID GetTpsId();

        public abstract ChannelID GetRpmId();
        public abstract ChannelID GetManifoldPressureId();
        public abstract ChannelID BaseToC3Channel(DeviceChannelID baseChannel);

        /// <summary>
        /// Starts at 1 and is volatile for cross-thread reads and writes.
        /// </summary>
        protected volatile int mapPosition = 1;

        /// <summary>
        /// The provider's own channel ID takes the device's type and index, with every other field
        /// set to its maximum value.
        /// </summary>
        public C3DeviceChannelValueProvider( IDevice device)
            : base(new ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, 0xffffffff, (ChannelTypeID)ushort.MaxValue, (byte)byte.MaxValue), device)
        {

        }

        /// <summary>
        /// Provides target AFR1 calculation for the specified MAP position (1/2/3/4/ etc) and gear position (1/2/3/4/5/6 etc).
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="mapPosition"></param>
        /// <returns></returns>
        protected float CalcTargetAfr(int channel, int mapPosition)
        {
            Sample xSample, ySample;

            float toRet = 0;

            // Held for the whole lookup so a concurrent SetChannel1AfrTables or
            // SetChannel2AfrTables call cannot replace the tables mid-calculation.
            lock (this.autotuneTableSync)
            {
                Dictionary<int, List<Table2D>> autotuneTable = null;

                if (channel == 1)
                {
                    autotuneTable = this.channel1AutotuneTables;
                }
                else if(channel == 2)
                {
                    autotuneTable = this.channel2AutotuneTables;
                }
                else
                {
                    throw new ArgumentException("Only channel 1 or 2 is supported.", nameof(channel));
                }

                // A missing table set or map position leaves toRet at 0.
                if (autotuneTable != null && autotuneTable.TryGetValue(mapPosition, out var value))
                {
                    foreach (var t in value.Where(t => t.Gears.HasFlag(this.gearPosition)))
                    {
                        float x = float.NaN, y = float.NaN;

                        // An axis with no channel, no recent sample or an invalid sample stays
                        // NaN, and the table is skipped below.
                        if (t.XAxis.ChannelID != null && ChannelManager.TryGetChannelLatestSample(t.XAxis.ChannelID, 10, out xSample) && xSample.IsValid())
                        {
                            x = (float)xSample.Value;
                            if (t.XAxis.ValueUnit != null) x = (float)UnitsManager.ConvertFromSelected(t.XAxis.ValueUnit, x);
                        }
                        if (t.YAxis.ChannelID != null && ChannelManager.TryGetChannelLatestSample(t.YAxis.ChannelID, 10, out ySample) && ySample.IsValid())
                        {
                            y = (float)ySample.Value;
                            if (t.YAxis.ValueUnit != null) y = (float)UnitsManager.ConvertFromSelected(t.YAxis.ValueUnit, y);
                        }
                        // Both axis values must be finite before a cell is looked up.
                        if (double.IsNaN(x) == false && double.IsInfinity(x) == false && double.IsNaN(y) == false && double.IsInfinity(y) == false)
                        {
                            float fr = (float)t.GetCellValueAtAxisValue(x, y);

                            if (float.IsNaN(fr) == false)
                            {
                                // A value of 0 means nothing has been found yet, so the first
                                // valid cell is taken and later ones replace it only when smaller.
                                // For example, cells of 13.2, 12.8 and 14.0 give 12.8.
                                if (toRet == 0 || fr < toRet)
                                    toRet = fr;
                            }
                        }
                    }
                }
            }

            // Returns 0 when no table yields a value, so callers cannot tell that case apart from
            // a real 0 cell.
            return toRet;
        }

        /// <summary>
        /// Stores the given dictionary reference under the lock without copying it; passing null
        /// makes channel 1 calculations return 0.
        /// </summary>
        internal void SetChannel1AfrTables(Dictionary<int, List<Table2D>> channel1AutotuneTables)
        {
            lock (this.autotuneTableSync)
            {
                this.channel1AutotuneTables = channel1AutotuneTables;
            }
        }

        internal void SetChannel2AfrTables(Dictionary<int, List<Table2D>> channel2AutotuneTables)
        {
            lock (this.autotuneTableSync)
            {
                this.channel2AutotuneTables = channel2AutotuneTables;
            }
        }
    }
}
