/*
 * Drives a bootloader-mode device over USB. Connect opens the path and starts a background thread
 * that polls for messages. InstallFirmware sends the file and waits on an AutoResetEvent, which
 * that thread signals on every progress or completion message while also recording success.
 * Connect must therefore run before InstallFirmware, or nothing arrives to signal it.
 */
using System;
using System.Threading;

using DORLATIX.Devices.Drivers;
using DORLATIX.Diagnostics;
using DORLATIX.Design;
using DORLATIX.Utils;
using DZX.Devices.USB;


namespace DORLATIX.Devices.PV3.Boot
{
    public class PV3BootDriver : DeviceDriver
    {
        #region Attributes

        private Thread _readThread = null;
        private USBDevice _usbDevice = null;

        private AutoResetEvent _updateCompleteEvent = new AutoResetEvent(false);
        /// <summary>
        /// Written on the read thread and read by InstallFirmware. It changes only on
        /// UpdateComplete, so it stays false if no such message arrives.
        /// </summary>
        private AtomicBool _updateSuccessful = new AtomicBool(false);
        private DORLATIX.Design.Delegates.ProgressDelegate _progressDelegate = null; // param: progress (in %)

        #endregion Attributes

        #region Properties

        private string _path;
        public Guid Guid { get; private set; }

        #endregion Properties

        public PV3BootDriver(PV3BootDevice device, string path) : base(device, path)
        {
            _path = path;
            _usbDevice = new USBDevice();
            _usbDevice.ConnectedChanged += _usbDevice_ConnectedChanged;
        }

        /// <summary>
        /// When the connection is lost, the driver uninstalls itself. The read loop also stops,
        /// because it checks Connected.
        /// </summary>
        private void _usbDevice_ConnectedChanged(object sender, EventArgs e)
        {
            if (!_usbDevice.Connected)
            {
                // Dispose the driver upon device disconnect
                Device.UninstallDriver(Path);
            }
        }

        #region Methods

        public static String[] GetAttachedDevicePaths()
        {
            return USBDevice.GetAttached();
        }

        private void ReadThreadProc()
        {
            using (new TrackedThreadContext())
            using (new OptionalTags("PV3 Boot USB Read Thread"))
            {
                Logger.Log("Starting PV3 Boot USB Read Thread");

                try
                {
                    while (_usbDevice != null && _usbDevice.Connected)
                    {
                        // The timeout lets the loop re-check Connected regularly. Null results and
                        // messages without Data are skipped.
                        USBMessage message = _usbDevice.ReadMessage(250);
                        if (message != null)
                        {
                            if (message.Data != null)
                            {
                                ProcessDeviceMessage(message);
                            }
                        }
                    }
                }
                finally
                {
                    Logger.Log("Ending PV Boot USB Read Thread");
                }
            }
        }

        public bool InstallFirmware(Byte[] dfuFile, DORLATIX.Design.Delegates.ProgressDelegate progress)
        {
            _progressDelegate = progress;
            _progressDelegate?.Invoke(0, "Sending DFU file...");
            Download(dfuFile);
            // WaitOne returns true on each signal, so the loop exits only after 10 s with no
            // message. For example, a step every 2 s keeps it waiting, and the first 10 s of
            // silence after UpdateComplete ends it.
            while (_updateCompleteEvent.WaitOne(10000))
            {
                // just look for signaled state waiting
            }
            return _updateSuccessful;
        }

        private void ProcessDeviceMessage(USBMessage message)
        {
            // Byte 0 is the command. For UpdateProgress, byte 1 picks the step text and byte 2 is
            // passed as the percentage. For UpdateComplete, byte 1 being zero means success.
            switch ((PV3USBCommand)message[0])
            {
                case PV3USBCommand.UpdateProgress:
                    // Update the progress bar text to show the progress step
                    switch (message[1]) // message[1] = update step
                    {
                        case 0x00:
                            _progressDelegate?.Invoke(message[2], "Erasing Internal Flash...");
                            break;

                        case 0x01:
                            _progressDelegate?.Invoke(message[2], "Erasing External Flash...");
                            break;

                        case 0x02:
                            _progressDelegate?.Invoke(message[2], "Writing Internal Flash...");
                            break;

                        case 0x03:
                            _progressDelegate?.Invoke(message[2], "Writing External Flash...");
                            break;

                        case 0x04:
                            _progressDelegate?.Invoke(message[2], "Updating BMD Flash...");
                            break;
                    }
                    // Signalled even for an unknown step, so any progress message extends the wait
                    // in InstallFirmware.
                    _updateCompleteEvent.Set();
                    break;

                case PV3USBCommand.UpdateComplete:
                    // Show what the results of this update are
                    if (message[1] == 0)
                    {
                        _updateSuccessful.Set(true);
                    }
                    else
                    {
                        _updateSuccessful.Set(false);
                    }
                    _updateCompleteEvent.Set();
                    break;

                case PV3USBCommand.DeviceGetGuid:
                    break;
            }
        }

        internal void Connect()
        {
            // Attempt to connect to device
            _usbDevice.Connect(_path);

            // Start USB read thread
            _readThread = new Thread(ReadThreadProc);
            _readThread.IsBackground = true;
            _readThread.Name = "PV3 Boot USB Read Thread";
            _readThread.Start();
        }

        private void Download(byte[] data)
        {
            try
            {
                // An ExpectedDFUException is swallowed, so InstallFirmware still reaches its wait
                // loop and takes its result from the device's messages.
                _usbDevice.Download(data);
            }
            catch (ExpectedDFUException)
            {
                    // It is to be expected.
            }
        }

        private void Detach()
        {
            _usbDevice.Detach();
        }
        #endregion Methods
    }
}
