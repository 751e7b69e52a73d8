/*
 * Shows a live text log of PV3 diagnostic messages. The constructor subscribes to the static
 * DeviceService connect and disconnect events and, if a PV3 is already connected, to that device's
 * LogMessageReceived event. The connect and disconnect handlers attach and detach that log event
 * as the device comes and goes. OnFormClosed removes the subscriptions, since a static event
 * holding a handler keeps the form reachable. Every line is written through
 * Utils.Antifreeze.BeginInvoke_Async into a rolling buffer that is copied into the text box.
 */
using DORLATIX.Devices;
using DORLATIX.Devices.PV3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DORLATIX.Suite.Shared.SharedForms
{
    public partial class FormPv3DiagMessages : Form
    {
        /// <summary>
        /// Holds all text shown in textBox1; Write trims it from the front before appending.
        /// </summary>
        StringBuilder builder = new StringBuilder();

        /// <summary>
        /// Last PV3 device whose log event was attached; a disconnect leaves it set, so
        /// OnFormClosed still detaches from it.
        /// </summary>
        private PV3Device PV3Device;

        public FormPv3DiagMessages()
        {
            InitializeComponent();
            DeviceService.DeviceConnected += DeviceService_DeviceConnected;
            DeviceService.DeviceDisconnected += DeviceService_DeviceDisconnected;
            PV3Device device = DeviceService.GetConnectedDevice<PV3Device>();
            if (device != null)
            {
                PV3Device = device;
                device.LogMessageReceived += Pv3_LogMessageReceived;
                WriteLine("[PV3 DETECTED]");
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            DeviceService.DeviceConnected -= DeviceService_DeviceConnected;
            DeviceService.DeviceDisconnected -= DeviceService_DeviceDisconnected;
            if (PV3Device != null)
            {
                PV3Device.LogMessageReceived -= Pv3_LogMessageReceived;
            }
            base.OnFormClosed(e);
        }

        private void DeviceService_DeviceDisconnected(object sender, DeviceEventArgs e)
        {
            // Only PV3 disconnects are handled; other device types are ignored.
            if (e.ID.Type == DeviceType.PV3)
            {
                if (PV3Device != null)
                {
                    PV3Device.LogMessageReceived -= Pv3_LogMessageReceived;
                }
                Utils.Antifreeze.BeginInvoke_Async(new MethodInvoker(() => { WriteLine("[PV3 DISCONNECTED]"); }));
            }
        }

        private void DeviceService_DeviceConnected(object sender, DeviceEventArgs e)
        {
            if (e.ID.Type == DeviceType.PV3)
            {
                Utils.Antifreeze.BeginInvoke_Async(new MethodInvoker(() => { WriteLine("[PV3 CONNECTED]"); }));
                // The device object is looked up from DeviceService rather than taken from the
                // event args; if none is returned, no log handler is attached.
                PV3Device device = DeviceService.GetConnectedDevice<PV3Device>();
                if (device != null)
                {
                    PV3Device = device;
                    device.LogMessageReceived += Pv3_LogMessageReceived;
                }
            }
        }

        private void Pv3_LogMessageReceived(object sender, LogMessageEventArgs e)
        {
            // Every write, here and in the connect and disconnect handlers, goes through
            // BeginInvoke_Async instead of updating the text box directly in the handler.
            Utils.Antifreeze.BeginInvoke_Async(new MethodInvoker(() => { WriteLine("PV3 Message: " + e.Message); }));
        }

        /// <summary>
        /// Caps the buffer near 4096 chars by trimming as many leading chars as are added, or all
        /// held chars if fewer are held. Example:
        /// 4090 held plus 10 gives remove 10, leaving 4090. Trimming may cut mid-line.
        /// </summary>
        void Write(string str)
        {
            if (builder.Length + str.Length > 4096)
            {
                builder.Remove(0, Math.Min(str.Length, builder.Length));
            }
            builder.Append(str);
            // The whole buffer replaces the text each time, then the caret moves to the end and
            // ScrollToCaret keeps the newest line in view.
            textBox1.Text = builder.ToString();
            textBox1.SelectionStart = textBox1.Text.Length;
            textBox1.ScrollToCaret();
        }
        void WriteLine(string str)
        {
            // Appends CRLF, the line break a multiline TextBox shows; for example, "[PV3
            // DETECTED]" becomes 16 characters.
            this.Write(str + "\r\n");
        }

    }
}
