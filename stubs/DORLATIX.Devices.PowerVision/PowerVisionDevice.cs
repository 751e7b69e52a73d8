// Stands in for the PowerVision logging unit library (DORLATIX.Devices.PowerVision), which cannot be had here.
namespace DORLATIX.Devices.PowerVision
{
    /// <summary>
    /// The PowerVision (PVOG) logging unit. It is attached as soon as it is made (plugged in); opening
    /// data logging connects it through a PVOGDriver, which holds the logging state.
    /// </summary>
    [DeviceTypeID(DeviceType.PowerVision)]
    public class PowerVisionDevice : Device
    {
        public PowerVisionDevice(byte index)
            : base(index)
        {
            Attach();
        }

        public void OpenDataLogging()
        {
            if (!(GetDriver() is PVOGDriver))
                InstallDriver(new PVOGDriver());
            ((PVOGDriver)GetDriver()).SetLogging(true);
        }

        public void CloseDataLogging()
        {
            (GetDriver() as PVOGDriver)?.SetLogging(false);
        }

        public bool IsLoggingActive()
        {
            return GetDriver() is PVOGDriver driver && driver.Logging;
        }

        /// <summary>Closes the link; the unit stays attached.</summary>
        public void Disconnect()
        {
            UninstallDriver();
        }
    }
}
