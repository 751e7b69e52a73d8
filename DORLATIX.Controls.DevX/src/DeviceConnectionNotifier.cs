/*
 * Shows short toast messages when devices connect or disconnect, anchored to whichever registered
 * control currently holds focus. A single lazily created instance hooks the device service's
 * connect and disconnect events and the application exit event. A connect event is handled on a
 * BackgroundWorker that filters by device type, looks up a display name and caches it by device
 * ID, then passes the name to the completion handler for display. A disconnect event shows a toast
 * only if that device's name was cached earlier. One static lock guards the instance, the
 * subscriber list and the name cache.
 */
using DORLATIX.Channels;
using DORLATIX.DevicePortal;
using DORLATIX.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX
{
    public class DeviceConnectionNotifier : IDisposable
    {
        #region Members
        /// <summary>
        /// Static, so every access to _instance, subscribers and deviceNames goes through the same
        /// lock.
        /// </summary>
        private static object sync = new object();
        private static DeviceConnectionNotifier _instance = null;
        private List<Control> subscribers = new List<Control>();
        /// <summary>
        /// Nothing in this class removes entries, so a name cached at connect is still there for
        /// any later disconnect of that ID.
        /// </summary>
        private Dictionary<DeviceID, string> deviceNames = new Dictionary<DeviceID, string>();
        /// <summary>
        /// Lets Dispose run its unhooking and clearing only once, however many times it is called.
        /// </summary>
        volatile bool isDisposed = false;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Private, so the Instance property is the only way to create the object and the event
        /// hooks are attached once per instance.
        /// </summary>
        private DeviceConnectionNotifier()
        {
            DeviceService.DeviceConnected += DeviceService_DeviceConnected;
            DeviceService.DeviceDisconnected += DeviceService_DeviceDisconnected;
            Application.ApplicationExit += Application_ApplicationExit;
        }

        private void Application_ApplicationExit(object sender, System.EventArgs e)
        {
            // Monitor locks are re-entrant, so Dispose taking sync again on this same thread does
            // not block.
            lock (sync)
            {
                // We are closing. Make sure we don't hang here
                if (_instance != null)
                {
                    _instance.Dispose();
                }
            }
        }

        private void DeviceService_DeviceDisconnected(object sender, DeviceEventArgs e)
        {
            bool contained = false;
            string name = null;
            lock (sync)
            {
                // Only the lookup is done under the lock; the toast is shown outside it. A device
                // that was filtered out or had no usable name was never cached, so its disconnect
                // shows nothing.
                contained = this.deviceNames.TryGetValue(e.ID, out name);
            }

            if(contained)
            {
                this.DisplayDeviceConnectedChanged(name, false);
            }
        }

        private void DeviceService_DeviceConnected(object sender, DeviceEventArgs e)
        {
            // Asynchronously run the BackgroundWorker
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // The event args go to the worker as its argument, so the type check and name lookup
            // run off the thread that raised the event.
            worker.RunWorkerAsync(e);
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            DeviceEventArgs args = e.Argument as DeviceEventArgs;
            // Device types not accepted by ShouldDisplayDevice leave e.Result null, so no toast
            // appears.
            if (ShouldDisplayDevice((SourceTypeID)args.ID.Type))
            {
                DeviceInfo info = null;
                string displayName = null;

                try
                {
                    info = DeviceService.GetDeviceInfo(args.ID) as DeviceInfo;
                    if (info != null)
                    {
                        displayName = info.DisplayName;
                        // This placeholder text is treated the same as having no name.
                        if (displayName == "[DisplayName]")
                        {
                            // Very weird name. Return nothing.
                            displayName = null;
                        }
                    }
                }
                catch(Exception)
                {
                    // Can throw if device went away during processing
                }

                if (displayName != null)
                {
                    lock (sync)
                    {
                        // A repeated connect keeps the first cached name, but the toast below
                        // still uses the newly fetched one.
                        if (!this.deviceNames.ContainsKey(args.ID))
                        {
                            this.deviceNames.Add(args.ID, displayName);
                        }
                    }
                    // Only set when a name was found; the completion handler's string check skips
                    // the null case.
                    e.Result = displayName;
                }
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Result is string)
            {
                this.DisplayDeviceConnectedChanged(e.Result as string, true);
            }
        }

        private void DisplayDeviceConnectedChanged(string displayName, bool connected)
        {
            // A toast needs an owner control; if no subscriber has focus, the message is dropped.
            Control focused = this.GetFocusedControl();
            if (focused != null)
            {
                // Builds text such as "Probe Disconnected" from the name and the connected flag.
                ToastNotification.ShowMessage(
                    string.Format("{0} {1}", displayName, connected ? "Connected" : "Disconnected"),
                    1000,
                    focused,
                    DisplayPosition.IN_BOTTOM_LEFT, false);
            }
        }

        static bool ShouldDisplayDevice(SourceTypeID id)
        {
            // First check C3 devices
            bool show = false;
            // A type listed here is shown even if it is absent from the fixed list below.
            IEnumerable<SourceTypeID> devTypes = C3Portal.GetAllC3Devices();
            foreach (var devType in devTypes)
            {
                if (devType == id)
                {
                    show = true;
                    break;
                }
            }

            // These devices always show regardless of being part of a C3 device
            if (!show)
            {
                switch(id)
                {
                    case SourceTypeID.ARTA:
                    case SourceTypeID.SignalDecoder:
                    case SourceTypeID.Diagzone:
                    case SourceTypeID.Simulated:
                    case SourceTypeID.CTS:
                    case SourceTypeID.WPControlXStack:
                    case SourceTypeID.AudioIn:
                    case SourceTypeID.WPControlX:
                    case SourceTypeID.DynoEbsProbeInterface:
                    case SourceTypeID.DynoRT:
                    case SourceTypeID.DynoRTSimulated:
                        show = true;
                        break;
                    default:
                        show = false;
                        break;
                }
            }
            return show;
        }


        #endregion

        #region  Methods

        public static DeviceConnectionNotifier Instance
        {
            get
            {
                lock (sync)
                {
                    // Creation and return both happen inside the lock, so concurrent first calls
                    // still get one shared object.
                    if (_instance == null)
                    {
                        _instance = new DeviceConnectionNotifier();
                    }
                    return _instance;
                }
            }
        }

        public void RegisterSubscriber(Control subscriber)
        {
            lock (sync)
            {
                // After Dispose the list is null, so registration is silently ignored.
                if (this.subscribers != null)
                {
                    this.subscribers.Add(subscriber);
                }
            }
        }

        public bool UnregisterSubscriber(Control subscriber)
        {
            bool result = false;
            lock(sync)
            {
                if(this.subscribers != null)
                {
                    // Duplicate registrations are allowed, and Remove takes out only the first
                    // match, so each Register needs its own Unregister.
                    result = this.subscribers.Remove(subscriber);
                }
            }
            return result;
        }

        Control GetFocusedControl()
        {
            // Only do this once because multiple windows can contain focus
            Control focused = null;
            lock(sync)
            {
                if (this.subscribers != null)
                {
                    // Picks the first subscriber in registration order that is alive and contains
                    // focus, skipping null and disposed controls.
                    focused = this.subscribers.FirstOrDefault(s => s != null && !s.IsDisposed &&  s.ContainsFocus);
                }
            }
            return focused;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            lock (sync)
            {
                if (!isDisposed)
                {
                    isDisposed = true;
                    DeviceService.DeviceDisconnected -= DeviceService_DeviceDisconnected;
                    DeviceService.DeviceConnected -= DeviceService_DeviceConnected;
                    // Subscribers are cleared and the list set to null, but the name cache is
                    // kept.
                    subscribers.Clear();
                    subscribers = null;
                }
            }
        }
        #endregion
    }
}
