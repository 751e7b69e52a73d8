using DORLATIX.DevicePortal;
using DORLATIX.Devices.DynoRT.CPU.Commands;

namespace DORLATIX.LoadControl
{
    public static partial class LoadManager
    {
        /// <summary>
        /// Refreshes the load control state from the connected dyno, which holds it in native units,
        /// and returns the source and set points in the selected units. Without a dyno the state
        /// kept here is returned. An RPM set point held through a gear ratio reaches the dyno as a
        /// speed, so then the RPM state kept here stays.
        /// </summary>
        public static void GetLoadControl(out LoadControlSource source, out double setPoint1, out double setPoint2)
        {
            LoadControlParams dyno = DynoPortal.IsConnected() ? DynoPortal.GetLoadControl() : null;
            if (dyno != null && (LCSource != LoadControlSource.RPM || RpmLoadMethod == RpmLoadControlMethod.DynoRpm))
            {
                SetNativeLCPoints(dyno.Source, dyno.SetPoint1, dyno.SetPoint2, out _, out _);
            }
            source = LCSource;
            setPoint1 = SetPoint1;
            setPoint2 = SetPoint2;
        }
    }
}
