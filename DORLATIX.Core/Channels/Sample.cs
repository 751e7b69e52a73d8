using System;
using DORLATIX.Channels.Units;

namespace DORLATIX.Channels
{
    /// <summary>
    /// One reading of a channel: the value in the channel's own unit and its time stamp. The unit
    /// is set from the channel's info when the sample is added to the channel manager.
    /// </summary>
    public class Sample
    {
        public Sample(double value, DateTime time)
        {
            UnconvertedValue = value;
            Time = time;
        }

        /// <summary>A sample already in a known unit.</summary>
        public Sample(double value, UnitID unitId, DateTime time)
            : this(value, time)
        {
            UnitId = unitId;
        }

        /// <summary>An empty sample, filled in with Time and SetValue.</summary>
        public Sample()
        {
        }

        public DateTime Time { get; set; }

        /// <summary>The value in the channel's own unit.</summary>
        public double UnconvertedValue { get; set; }

        public UnitID UnitId { get; internal set; }

        /// <summary>Sets the value and the unit it is in.</summary>
        public void SetValue(double value, UnitID unit)
        {
            UnconvertedValue = value;
            UnitId = unit;
        }

        public Sample Clone()
        {
            return (Sample)MemberwiseClone();
        }

        /// <summary>The value in the user's selected unit.</summary>
        public double Value => UnitsManager.ConvertToSelected(UnitId, UnconvertedValue);

        /// <summary>How long ago (by the sample clock) the sample was taken.</summary>
        public double AgeMillis => (HighAccuracyTimer.Now - Time).TotalMilliseconds;

        public override string ToString()
        {
            return string.Format("{0} @ {1:HH:mm:ss.fff}", UnconvertedValue, Time);
        }
    }
}
