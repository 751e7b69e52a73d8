/*
 * Holds process-wide flags shared between suite apps. Two of them raise a static change event,
 * with typeof(AppInterop) as sender, only when a set actually changes the value. The rest are
 * plain properties with no notification.
 */
using System;

namespace DORLATIX.Suite
{
    /// <summary>
    /// Provides interop functionality between different DORLATIX.Suite.* applications.
    /// </summary>
    public static class AppInterop
    {
        public static bool PreventDefaultLogSave { get; set; }

        /// <summary>
        /// Marked volatile so a write on one thread is seen by reads on others; the change event
        /// runs on whichever thread sets the property.
        /// </summary>
        private static volatile bool _TuningLinkEnabled = false;
        public static event EventHandler TuningLinkEnabledChanged;
        public static bool TuningLinkEnabled
        {
            get { return _TuningLinkEnabled; }
            set
            {
                // Setting the current value again raises nothing.
                if (value != _TuningLinkEnabled)
                {
                    _TuningLinkEnabled = value;
                    if (TuningLinkEnabledChanged != null)
                        TuningLinkEnabledChanged(typeof(AppInterop), EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A plain flag with no change event, volatile like the tuning-link field.
        /// </summary>
        private static volatile bool _GearRatioDialogOpen = false;
        public static bool GearRatioDialogOpen
        {
            get { return _GearRatioDialogOpen; }
            set
            {
                _GearRatioDialogOpen = value;
            }
        }

        /// <summary>
        /// Both heater requests start out true.
        /// </summary>
        public static bool UserO2Sensor1HeaterRequest { get; set; } = true;
        public static bool UserO2Sensor2HeaterRequest { get; set; } = true;


        /// <summary>
        /// Not volatile, unlike the two fields above; setting the current value again raises no
        /// event.
        /// </summary>
        static bool _AirPumpAutoOnOff = false;
        public static event EventHandler AirPumpAutoOnOffChanged;
        public static bool AirPumpAutoOnOff
        {
            get { return _AirPumpAutoOnOff; }
            set
            {
                if (value != _AirPumpAutoOnOff)
                {
                    _AirPumpAutoOnOff = value;
                    if (AirPumpAutoOnOffChanged != null)
                        AirPumpAutoOnOffChanged(typeof(AppInterop), EventArgs.Empty);
                }
            }
        }

    }
}
