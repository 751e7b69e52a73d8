/*
 * Finds PC5-family units on the CAN buses whose path contains "PORT0" and tells subscribers which
 * board they found. The constructor and the CAN install and uninstall events keep one listener per
 * CANDEVICE value for each such bus, stored in one dictionary per CANDEVICE keyed by bus path.
 * Each timer tick reads every queued frame from those listeners. For each new device ID it briefly
 * builds a device over CAN and reads its boot info. It then calls the handler that
 * SubscribeForPC5Device registered for that board ID. The instance lock guards the bus list and
 * dictionaries, and a separate static lock guards the subscription lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Comms.Can;
using DORLATIX.Devices.Comms.Listeners;
using DORLATIX.Localization;
using DORLATIX.Utils;

namespace DORLATIX.Devices.PC5
{
    /// <summary>
    /// This provider is for all PC5 family devices (PC5, C3, IA5, IM5, DRP, CDI, Lorreria, PC6)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class PC5FamilyProvider<T> : DORLATIX.Devices.Providers.PolledDeviceProvider<T> where T : BaseDevice
    {
        /// <summary>
        /// These three static lists are parallel: entry i of boardIDs belongs with entry i of
        /// canIDs and handlerList, because SubscribeForPC5Device appends to all three under one
        /// lock. Each closed generic type PC5FamilyProvider&lt;T&gt; has its own copies, so a
        /// subscription made through one T is not seen by providers of another T.
        /// </summary>
        public static List<CanID> canIDs = new List<CanID>();
        public static List<BoardID> boardIDs = new List<BoardID>();
        public static List<PC5DeviceChangedEventCANHandler> handlerList = new List<PC5DeviceChangedEventCANHandler>();

        /// <summary>
        /// DORLATIX.Devices.Comms.Can.CanListenerKey(CanID,SourceAddress).These values are from DBC spec. Set the appropriate values to receive CAN messages from Primary PC5 main unit.
        /// </summary>
        /// <returns>DORLATIX.Devices.Comms.Can.CanListenerKey.1st'int' is defined as CanID and 2nd 'int' is defined as SourceAddress value.</returns>
        private CanListenerKey newPrimaryKey()
        {
            // All five key factories pass the same CanID value and differ only in the
            // SourceAddress argument, so the listeners on one bus differ only by which source
            // address they are keyed on.
            return new CanListenerKey(535887871, 201330688);
        }

        /// <summary>
        /// DORLATIX.Devices.Comms.Can.CanListenerKey(CanID,SourceAddress).These values are from DBC spec. Set the appropriate values to receive CAN messages from Secondary PC5 main unit.
        /// </summary>
        /// <returns>DORLATIX.Devices.Comms.Can.CanListenerKey.1st'int' is defined as CanID and 2nd 'int' is defined as SourceAddress value.</returns>
        private CanListenerKey newSecondaryKey()
        {
            return new CanListenerKey(535887871, 203427840);
        }

        /// <summary>
        /// DORLATIX.Devices.Comms.Can.CanListenerKey(CanID,SourceAddress).These values are from DBC spec. Set the appropriate values to receive CAN messages from Ignition PC5 main unit.
        /// </summary>
        /// <returns>DORLATIX.Devices.Comms.Can.CanListenerKey.1st'int' is defined as CanID and 2nd 'int' is defined as SourceAddress value.</returns>
        private CanListenerKey newIgnitionKey()
        {
            return new CanListenerKey(535887871, 204476416);
        }

        /// <summary>
        /// DORLATIX.Devices.Comms.Can.CanListenerKey(CanID,SourceAddress).These values are from DBC spec. Set the appropriate values to receive CAN messages from Lorreria PC5 main unit.
        /// </summary>
        /// <returns>DORLATIX.Devices.Comms.Can.CanListenerKey.1st'int' is defined as CanID and 2nd 'int' is defined as SourceAddress value.</returns>
        private CanListenerKey newLorreriaKey()
        {
            return new CanListenerKey(535887871, 217059328);
        }

        /// <summary>
        /// DORLATIX.Devices.Comms.Can.CanListenerKey(CanID,SourceAddress).These values are from DBC spec. Set the appropriate values to receive CAN messages from PC6 main unit.
        /// </summary>
        /// <returns>DORLATIX.Devices.Comms.Can.CanListenerKey.1st'int' is defined as CanID and 2nd 'int' is defined as SourceAddress value.</returns>
        private CanListenerKey newPc6Key()
        {
            return new CanListenerKey(535887871, 209719296);
        }

        /// <summary>
        /// Guards comms and the five listener dictionaries, which the constructor, the timer
        /// callback and both comms-service event handlers all touch.
        /// </summary>
        private object syncRoot = new object();
        private Dictionary<String, Listener<Frame>> primaryListeners;
        private Dictionary<String, Listener<Frame>> secondaryListeners;
        private Dictionary<String, Listener<Frame>> ignitionListeners;
        private Dictionary<String, Listener<Frame>> lorreriaListeners;
        private Dictionary<String, Listener<Frame>> pc6Listeners;

        /// <summary>
        /// Holds only CAN communications whose path contains "PORT0"; the timer copies it under the
        /// lock before polling.
        /// </summary>
        private List<ICommunication> comms;

        private Listener<Frame> _listener = null;

        /// <summary>
        /// Set while a timer callback is running, so a tick that arrives during a long poll does
        /// not run the polling body again.
        /// </summary>
        AtomicBool inCallback = new AtomicBool(false);

        /// <summary>
        /// Constructor
        /// </summary>
        public PC5FamilyProvider()
        {
            primaryListeners = new Dictionary<String, Listener<Frame>>();
            secondaryListeners = new Dictionary<String, Listener<Frame>>();
            ignitionListeners = new Dictionary<String, Listener<Frame>>();
            lorreriaListeners = new Dictionary<String, Listener<Frame>>();
            pc6Listeners = new Dictionary<String, Listener<Frame>>();

            comms = new List<ICommunication>();
            // Subscribes before the existing buses are enumerated under the lock.
            Comms.CommsService.SubscribeForCommUninstalled(typeof(Comms.Can.Can), CommsService_CommunicationUninstalled);
            Comms.CommsService.SubscribeForCommInstalled(typeof(Comms.Can.Can), CommsService_CommunicationInstalled);

            lock (syncRoot)
            {
                var allPC5Comms = new List<ICommunication>();

                //get all cans
                allPC5Comms.AddRange(DORLATIX.Devices.Comms.CommsService.GetCommunications(typeof(Comms.Can.Can)));

                //loop through the cans, take only port0, add listener, and store listeners in dictionary
                foreach (Comms.Can.Can can in allPC5Comms)
                {
                    // Only port 0 buses are polled; other CAN paths get no listeners at all.
                    if (can.Path.ToString().Contains("PORT0"))
                    {
                        comms.Add(can);
                    }
                }

                // Builds one listener per CANDEVICE value for each kept bus. For a value with no
                // case in getKey, the key is null, and AddListener keeps a null listener or an
                // unmapped device out of the dictionaries.
                foreach (CANDEVICE canDevice in Enum.GetValues(typeof(CANDEVICE)))
                {
                    foreach (Comms.Can.Can can in comms)
                    {
                        Listener<Frame> listener;
                        listener = can.AddListener(getKey(canDevice));
                        AddListener(canDevice, can.Path, listener);
                        try
                        {
                            DORLATIX.Diagnostics.Logger.Info(string.Format("PC5FamilyProvider.CommsService_CommunicationUninstalled: Added Listener for {0} on path {1}", canDevice, can.Path), "");
                        }
                        catch (Exception)
                        {
                            DORLATIX.Diagnostics.Logger.Info(string.Format("PC5FamilyProvider.CommsService_CommunicationUninstalled: Added Listener for {0}.  Probably on usb.", canDevice), "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Description property is localized appropriately.
        /// </summary>
        /// <param name="pluginType"></param>
        /// <returns></returns>
        public override string GetDescription(Type pluginType)
        {
            // Localizes whatever description the base provider returns for the plugin type.
            return base.GetDescription(pluginType).Localize(true);
        }

        /// <summary>
        /// Holds the listener being drained in the current tick; OnTimerCallback reassigns it for
        /// each device and bus pair.
        /// </summary>
        private Listener<Frame> listener
        {
            get
            {
                return _listener;
            }
            set
            {
                _listener = value;
            }
        }

        /// <summary>
        /// OnTimerCallback action for CAN poll message. 
        /// </summary>
        /// <param name="state"></param>
        protected override void OnTimerCallback(object state)
        {
            // The body runs only when TryToggleTrue succeeds. The finally always calls
            // TryToggleFalse, so the flag is released even when an exception escapes the loops.
            if (inCallback.TryToggleTrue())
            {
                try
                {
                    ICommunication[] coms = null;

                    lock (this.syncRoot)
                    {
                        // Copies the bus list under the lock and iterates the copy, so install and
                        // uninstall events can change comms while frames are read.
                        coms = this.comms.ToArray();
                    }

                    foreach (CANDEVICE canDevice in Enum.GetValues(typeof(CANDEVICE)))
                    {
                        foreach (Comms.Can.Can can in coms)
                        {
                            if (true == can.Path.ToString().Contains("PORT0"))
                            {
                                listener = GetListener(canDevice, can.Path);
                                if (null != listener)
                                {
                                    // Device IDs already probed for this listener in this tick;
                                    // frames from IDs 3, 3 and 5 produce two probes, not three.
                                    List<int> devIDs = new List<int>();
                                    Frame f;

                                    // Drains every queued frame, passing 0 as the wait value,
                                    // before moving to the next device and bus pair.
                                    while (listener.TryRead(out f, 0))
                                    {
                                        var devID = Protocol.GetDeviceID(f);
                                        if (!devIDs.Contains(devID))
                                        {
                                            devIDs.Add(devID);
                                            // A temporary device used only to read boot info over
                                            // CAN. It is disposed at the end of the using block,
                                            // after the handlers have run, so handlers get its
                                            // Guid and the bus and IDs but not the device itself.
                                            using (BaseDevice dev = new BaseDevice(0, false))
                                            {
                                                try
                                                {
                                                    var newDriver = new DORLATIX.Devices.PC5.Drivers.BaseCanDriver(dev, can, devID);
                                                    dev.InstallDriver(newDriver);

                                                    // Boot info is read here because the board ID
                                                    // comparison below depends on dev.SystemBootInfo.
                                                    dev.ReadDeviceInfo();
                                                    List<PickledHandlerEvent> canHandlerList = new List<PickledHandlerEvent>();
                                                    lock (staticSyncRoot)
                                                    {
                                                        // Only the first subscription whose board ID matches
                                                        // is taken, because of the break. A second handler
                                                        // registered for the same board ID is never called.
                                                        for (int i = 0; i < boardIDs.Count; i++)
                                                        {
                                                            if (dev.SystemBootInfo.BoardID == boardIDs[i])
                                                            {
                                                                canHandlerList.Add(new PickledHandlerEvent() { handler = handlerList[i], guid = dev.Guid, can = can, canID = devID, boardID = dev.SystemBootInfo.BoardID });
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // Handlers are invoked after staticSyncRoot is
                                                    // released, so handler code does not run while the
                                                    // subscription lock is held.
                                                    foreach (PickledHandlerEvent phe in canHandlerList)
                                                    {
                                                        phe.handler.Invoke(phe.guid, phe.can, phe.canID, phe.boardID);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failure probing one device is logged and the
                                                    // loop goes on with the next frame.
                                                    DORLATIX.Diagnostics.Logger.Error(ex.Message, DORLATIX.Diagnostics.Logger.GetString(ex));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    DORLATIX.Diagnostics.Logger.Error(e.Message, DORLATIX.Diagnostics.Logger.GetString(e));
                }
                finally
                {
                    inCallback.TryToggleFalse();
                }
            }
        }

        /// <summary>
        /// Stores a bus's listener under its path in the dictionary for canDevice. Dictionary.Add
        /// throws an ArgumentException if that path is already present for the same CANDEVICE.
        /// </summary>
        private void AddListener(CANDEVICE canDevice, string path, Listener<Frame> listener)
        {
            if (listener != null)
            {
                lock (syncRoot)
                {
                    switch (canDevice)
                    {
                        default:
                            return;
                        case CANDEVICE.PRIMARY:
                            primaryListeners.Add(path, listener);
                            return;
                        case CANDEVICE.SECONDARY:
                            secondaryListeners.Add(path, listener);
                            return;
                        case CANDEVICE.IGNITION:
                            ignitionListeners.Add(path, listener);
                            return;
                        case CANDEVICE.LORRERIA:
                            lorreriaListeners.Add(path, listener);
                            return;
                        case CANDEVICE.PC6:
                            pc6Listeners.Add(path, listener);
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each CANDEVICE to its listener key; a value with no case returns null.
        /// </summary>
        private CanListenerKey getKey(CANDEVICE canDevice)
        {
            switch (canDevice)
            {
                default:
                    return null;
                case CANDEVICE.PRIMARY:
                    return newPrimaryKey();
                case CANDEVICE.SECONDARY:
                    return newSecondaryKey();
                case CANDEVICE.IGNITION:
                    return newIgnitionKey();
                case CANDEVICE.LORRERIA:
                    return newLorreriaKey();
                case CANDEVICE.PC6:
                    return newPc6Key();
            }
        }

        /// <summary>
        /// Returns null when the path has no listener for canDevice, or when canDevice has no case
        /// here.
        /// </summary>
        private Listener<Frame> GetListener(CANDEVICE canDevice, string path)
        {
            Listener<Frame> listener = null;
            lock (syncRoot)
            {
                switch (canDevice)
                {
                    case CANDEVICE.PRIMARY:
                        primaryListeners.TryGetValue(path, out listener);
                        break;
                    case CANDEVICE.SECONDARY:
                        secondaryListeners.TryGetValue(path, out listener);
                        break;
                    case CANDEVICE.IGNITION:
                        ignitionListeners.TryGetValue(path, out listener);
                        break;
                    case CANDEVICE.LORRERIA:
                        lorreriaListeners.TryGetValue(path, out listener);
                        break;
                    case CANDEVICE.PC6:
                        pc6Listeners.TryGetValue(path, out listener);
                        break;
                }
            }
            return listener;
        }

        /// <summary>
        /// Forgets the listener for the path; a missing path or an unmapped CANDEVICE is ignored.
        /// </summary>
        private void RemoveListener(CANDEVICE canDevice, string path)
        {
            lock (syncRoot)
            {
                switch (canDevice)
                {
                    default:
                        return;
                    case CANDEVICE.PRIMARY:
                        primaryListeners.Remove(path);
                        return;
                    case CANDEVICE.SECONDARY:
                        secondaryListeners.Remove(path);
                        return;
                    case CANDEVICE.IGNITION:
                        ignitionListeners.Remove(path);
                        return;
                    case CANDEVICE.LORRERIA:
                        lorreriaListeners.Remove(path);
                        return;
                    case CANDEVICE.PC6:
                        pc6Listeners.Remove(path);
                        return;
                }
            }
        }

        /// <summary>
        /// Takes no lock itself; its caller CommsService_CommunicationUninstalled already holds
        /// syncRoot.
        /// </summary>
        private bool containsKey(CANDEVICE canDevice, string path)
        {
            switch (canDevice)
            {
                default:
                    return false;
                case CANDEVICE.PRIMARY:
                    return primaryListeners.ContainsKey(path);
                case CANDEVICE.SECONDARY:
                    return secondaryListeners.ContainsKey(path);
                case CANDEVICE.IGNITION:
                    return ignitionListeners.ContainsKey(path);
                case CANDEVICE.LORRERIA:
                    return lorreriaListeners.ContainsKey(path);
                case CANDEVICE.PC6:
                    return pc6Listeners.ContainsKey(path);
            }
        }
        
        /// <summary>
        /// Action to remove listener(s) when a CAN communication device is uninstalled/unplugged. The dictionaries are changed
        /// under the sync lock.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommsService_CommunicationUninstalled(object sender, DORLATIX.Devices.Comms.CommunicationEventArgs e)
        {
            lock (syncRoot)
            {
                foreach (CANDEVICE canDevice in Enum.GetValues(typeof(CANDEVICE)))
                {
                    // The listener is detached from the bus before RemoveListener drops it from
                    // the dictionary, because GetListener can find it only while the dictionary
                    // entry still exists.
                    if (containsKey(canDevice, e.Communication.Path))
                    {
                        (e.Communication as Comms.Can.Can).RemoveListener(GetListener(canDevice, e.Communication.Path));
                        RemoveListener(canDevice, e.Communication.Path);
                        try
                        {
                            DORLATIX.Diagnostics.Logger.Info(string.Format("PC5FamilyProvider.CommsService_CommunicationUninstalled: Removed Listener for {0} on path {1}", canDevice, e.Communication.Path), "");
                        }
                        catch (Exception)
                        {
                            DORLATIX.Diagnostics.Logger.Info(string.Format("PC5FamilyProvider.CommsService_CommunicationUninstalled: Removed Listener for {0}.  Probably on usb.", canDevice), "");
                        }
                    }
                }
                // Dropped from the polled list last, inside the same lock, so the next timer
                // snapshot no longer includes the bus.
                comms.Remove(e.Communication);
            }
        }

        /// <summary>
        ///Action to add listener(s) when a CAN communication device is installed. The dictionaries are changed
        /// under the sync lock.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommsService_CommunicationInstalled(object sender, CommunicationEventArgs e)
        {
            //if we have a can, and it's on port 0, we want to add it
            if ((e.Communication as Comms.Can.Can != null) && (e.Communication.Path.ToString().Contains("PORT0")))
            {
                // Listeners are added before the bus is added to comms, so the bus is not in the
                // list the timer polls until its listeners exist.
                Comms.Can.Can can = e.Communication as Comms.Can.Can;
                lock (syncRoot)
                {
                    foreach (CANDEVICE canDevice in Enum.GetValues(typeof(CANDEVICE)))
                    {
                        Listener<Frame> listener;
                        listener = can.AddListener(getKey(canDevice));
                        AddListener(canDevice, can.Path, listener);
                        try
                        {
                            DORLATIX.Diagnostics.Logger.Info(string.Format("PC5FamilyProvider.CommsService_CommunicationUninstalled: Added Listener for {0} on path {1}", canDevice, e.Communication.Path), "");
                        }
                        catch (Exception)
                        {
                            DORLATIX.Diagnostics.Logger.Info(string.Format("PC5FamilyProvider.CommsService_CommunicationUninstalled: Added Listener for {0}.  Probably on usb.", canDevice), "");
                        }
                    }
                    comms.Add(can);
                }
            }
        }
        /// <summary>
        /// Captures a matched handler together with the arguments it will receive, so the call can
        /// be made after staticSyncRoot is released.
        /// </summary>
        private class PickledHandlerEvent
        {
            public PC5DeviceChangedEventCANHandler handler { get; set; }
            public Guid guid { get; set; }
            public Comms.Can.Can can { get; set; }
            public int canID { get; set; }
            public BoardID boardID { get; set; }
        }

        /// <summary>
        /// Guards the static boardIDs, canIDs and handlerList lists.
        /// </summary>
        private static object staticSyncRoot = new object();

        /// <summary>
        /// Called to generate a list of handlers to be subscribed.
        /// </summary>
        public static void SubscribeForPC5Device(BoardID boardID, CanID canID, PC5DeviceChangedEventCANHandler handler)
        {
            lock (staticSyncRoot)
            {
                boardIDs.Add(boardID);
                canIDs.Add(canID);
                // The handler is wrapped in a new delegate of the same type before being stored at
                // the same index as its board and CAN IDs.
                handlerList.Add(new PC5DeviceChangedEventCANHandler(handler));
            }
        }
    }
}
