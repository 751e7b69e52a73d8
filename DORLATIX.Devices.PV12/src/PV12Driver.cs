/*
 * Drives a USB device that forwards vehicle data and answers single-byte commands, and publishes
 * what it receives as channels. Connect opens the device and starts one background read thread.
 * That thread pulls messages, dispatches each by its first byte, sends a GUID request as a
 * keep-alive whenever a read returns nothing, and removes wideband or vehicle channels that have
 * been silent for 10 seconds. Request methods run on other threads: each writes a command and
 * waits up to 1 s on a blocking queue that the read thread fills with the matching reply, so they
 * must not be called from the read thread. OBD passthrough packets trigger ECU-ID requests until a
 * tune-compat string is known. That string selects a definition and a per-manufacturer message
 * processor, whose decoded monitor values become channel samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using DZX.Devices.USB;

using DORLATIX.Reflash;
using DORLATIX.Reflash.control;
using DORLATIX.Reflash.definition;

using DORLATIX.Devices.Drivers;

using DORLATIX.Files.Binary;


using DORLATIX.Channels;
using DORLATIX.Diagnostics;

using DORLATIX.Utils;
using System.Threading;
using System.Collections.Concurrent;

namespace DORLATIX.Devices.PV12
{
    internal class PV12Driver : DeviceDriver
    {
        /// <summary>
        /// Tune-compat string that ParseECUID handles like the other listed ids, replacing it with
        /// the ECU model text from the same reply.
        /// </summary>
        private const string VISTEON_CALIBRATION_ID = "CR CC OEM";

        /// <summary>
        /// Command codes. Each is the first byte of a request and the first byte the device echoes
        /// in its reply, which is how ProcessDeviceMessage routes a reply to its waiting caller.
        /// </summary>
        internal enum PV12DriverCommand : byte
        {
            DeviceGetGuid = 0x01,
            ReadSerial = 0x02,
            ExecuteBoot = 0x03,
            DeviceReadInfo = 0x04,

            DeviceGetUnmarriageSeed = 0x0A,
            DeviceSendUnmarriageKey = 0x0B,

            OBDPassPacket = 0xCA,
            ChannelPacket = 0xCB,

            TellWriteFile = 0xFA,
            GetEcuIdInfo = 0xFB,
        };


        /// <summary>
        /// Guards AwaitingGuidCount and the tune-compat string, which the read thread reads while
        /// caller threads change them.
        /// </summary>
        private readonly object SyncRoot = new object();

        /// <summary>
        /// Packed to 9 bytes: one command byte followed by two 4-byte unsigned values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct USB_J1939_PACKET
        {
            [MarshalAs(UnmanagedType.U1)]
            public PV12DriverCommand command;

            [MarshalAs(UnmanagedType.U4)]
            public uint ID;

            [MarshalAs(UnmanagedType.U4)]
            public uint LENGTH;
        };

        /// <summary>
        /// Packed reply of 18 bytes: the command echo, a result code, then 16 GUID bytes that
        /// bytesToStruct copies in order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct USB_GUID_RESPONSE
        {
            [MarshalAs(UnmanagedType.U1)]
            public PV12DriverCommand Command; //  0 - 0
            [MarshalAs(UnmanagedType.U1)]
            public CommandResult Result;   //  1 - 1

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] GuidBytes;       //  2 - 17

            /// <summary>
            /// Returns Guid.Empty when the bytes are missing or are all 0xFF, so an unset id is
            /// never reported as a real GUID.
            /// </summary>
            public Guid Guid
            {
                get
                {
                    Guid g = Guid.Empty;
                    if (GuidBytes != null)
                    {
                        if (!GuidBytes.All(b => b == 0xFF))
                        {
                            g = new Guid(GuidBytes);
                        }
                    }
                    return g;
                }
            }
        }


        /// <summary>
        /// Packed to 105 bytes, which is 2 header bytes plus the 103-byte vehicle block; ParseECUID
        /// rejects any shorter reply before marshaling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct USB_VEH_INFO_RESPONSE
        {
            [MarshalAs(UnmanagedType.U1)]
            public PV12DriverCommand Command;
            [MarshalAs(UnmanagedType.U1)]
            public CommandResult Result;
            public OBD_VEHICLE_INFO VehicleInfo;

        }


        /// <summary>
        /// Packed to 103 bytes: a 4-byte version followed by fixed ASCII fields of 20, 20, 20, 20,
        /// 8 and 11 bytes, padded with NULs that ParseECUID trims.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct OBD_VEHICLE_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint Version;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] VIN;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] TuneCOMPAT;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Model;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] ECUSn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ECUPatchNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public byte[] ECUModel;
        }

        private readonly USBDevice _UsbDev;
        internal USBDevice UsbDev { get { return _UsbDev; } }

        /// <summary>
        /// Request methods compare the current thread with this one and refuse to run on it,
        /// because they block on queues that only this thread fills.
        /// </summary>
        private Thread readThread;
        /// <summary>
        /// Volatile so that the read loop sees the flag set by OnDisposingManaged on another thread
        /// and leaves at its next check.
        /// </summary>
        private volatile bool disposing = false;

        /// <summary>
        /// Channels this driver registered for decoded monitors, for wideband values and for debug
        /// values. They are kept apart so that each group can be removed on its own timeout or at
        /// dispose.
        /// </summary>
        private HashSet<ChannelID> addedAvailableChannels = new HashSet<ChannelID>();
        private HashSet<ChannelID> addedWBAvailableChannels = new HashSet<ChannelID>();
        private HashSet<ChannelID> addedAvailableDebugChannels = new HashSet<ChannelID>();

        /// <summary>
        /// One queue per request type: the read thread adds reply payloads and the requesting
        /// method takes one with a 1 s timeout. A reply that arrives after its caller gave up stays
        /// queued for the next caller, except GUID replies, which StopAwaitingGuid drains.
        /// </summary>
        private readonly BlockingCollection<byte[]> tellWriteFileResponses = new BlockingCollection<byte[]>();
        private readonly BlockingCollection<byte[]> getGuidResponses = new BlockingCollection<byte[]>();
        private readonly BlockingCollection<byte[]> getUnmarriageSeedResponses = new BlockingCollection<byte[]>();
        private readonly BlockingCollection<byte[]> sendUnmarriageKeyResponses = new BlockingCollection<byte[]>();
        private readonly BlockingCollection<byte[]> readSerialResponses = new BlockingCollection<byte[]>();
        private readonly BlockingCollection<byte[]> readDeviceInfoResponses = new BlockingCollection<byte[]>();

        /// <summary>
        /// Number of callers currently waiting for a GUID reply. It is changed only under SyncRoot.
        /// </summary>
        private int AwaitingGuidCount = 0;

        /// <summary>
        /// Definition, upper-cased ECU manufacturer and upper-cased ECU model chosen from the
        /// tune-compat string. HandleTunecompat clears the definition so that the next passthrough
        /// packet reloads it.
        /// </summary>
        private volatile ECUDefinition currentDef;
        private volatile string currentEcuManu;
        private volatile string currentEcuModel;
        /// <summary>
        /// Live monitors of the loaded definition sorted by IndexAddr, and the processor built for
        /// them; both are used only on the read thread.
        /// </summary>
        private ChannelMonitor[] monitors;
        private OBDMessageProcessor messageProcessor = null;

        /// <summary>
        /// Offset of the command byte in every request and reply.
        /// </summary>
        private const byte COMMAND_INDEX = 0x00;

        /// <summary>
        /// UTC times of the last vehicle-channel post and the last channel packet, both guarded by
        /// postTimeSync. The read loop compares each with the current time and drops the matching
        /// channel group after 10 s.
        /// </summary>
        private DateTime lastOBDChannelPostedDateTimeUTC = DateTime.MinValue;
        private DateTime lastWBChannelPostedDateTimeUTC = DateTime.MinValue;
        private readonly object postTimeSync = new object();

        /// <summary>
        /// Time of the last ECU-ID request, used to send at most one request per 250 ms while no
        /// tune compat is known.
        /// </summary>
        DateTime _EcuidRequestTime = DateTime.MinValue;
        private string _TuneCompat = null;
        /// <summary>
        /// Tune-compat string reported by the ECU, or null when none is known; reads and writes go
        /// through SyncRoot because both the read thread and caller threads use it.
        /// </summary>
        public string TuneCompatibility
        {
            get
            {
                lock (SyncRoot)
                {
                    return _TuneCompat;
                }
            }
            private set
            {
                lock (SyncRoot)
                {
                    _TuneCompat = value;
                }
            }
        }

        /// <summary>
        /// Channels first seen while messageProcessor.ProcessMessage runs. The value handler queues
        /// them here and ProcessOBDPassthroughMessage registers them after the packet has been
        /// decoded.
        /// </summary>
        List<ChannelID> channelsToAdd = new List<ChannelID>();

        /// <summary>
        /// Only creates the USB object and hooks disconnect handling; nothing is opened and no
        /// thread runs until Connect is called.
        /// </summary>
        public PV12Driver(PV12Device pv12Device, string path)
            : base(pv12Device, path)
        {
            _UsbDev = new USBDevice();
            UsbDev.ConnectedChanged += new EventHandler(usbDev_ConnectedChanged);
        }

        /// <summary>
        /// Reports the stop to both the logger and the console.
        /// </summary>
        private void _UsbDev_ReadThreadStopped(object sender, EventArgs e)
        {
            Logger.Log("PVCX Read Thread Stopped", "");
            Console.WriteLine("***** PVCX Read Thread Stopped *****");
        }

        /// <summary>
        /// Runs on the read thread. Payloads that answer a request go to the waiting caller through
        /// that request's queue, and streamed data is decoded in place. Any unlisted command byte,
        /// as well as ExecuteBoot, is dropped.
        /// </summary>
        private void ProcessDeviceMessage(USBMessage message)
        {
            PV12DriverCommand command = (PV12DriverCommand)message[COMMAND_INDEX];

            switch (command)
            {
                case PV12DriverCommand.OBDPassPacket:
                    ProcessOBDPassthroughMessage(message);
                    break;

                case PV12DriverCommand.TellWriteFile:
                    tellWriteFileResponses.Add(message.Data);
                    break;

                case PV12DriverCommand.ChannelPacket:
                    ProcessChannelPacket(message);
                    break;

                case PV12DriverCommand.DeviceGetGuid:
                    bool awaitingGuidResponses = false;
                    lock (SyncRoot)
                    {
                        // GUID replies are queued only while a GUID read or ping is waiting.
                        // Otherwise keep-alive replies would pile up in the queue.
                        awaitingGuidResponses = AwaitingGuidCount > 0;
                    }
                    if (awaitingGuidResponses)
                        getGuidResponses.Add(message.Data);
                    break;

                case PV12DriverCommand.GetEcuIdInfo:
                    // ECU-ID replies are not queued. A good reply sets the tune compat directly,
                    // and any failed or short reply clears it, so ProcessOBDPassthroughMessage
                    // keeps sending throttled ECU-ID requests.
                    CommandResult status = ParseECUID(message.Data, out string tuneCompat);

                    if(status == CommandResult.OK)
                        HandleTunecompat(tuneCompat);
                    else
                        HandleTunecompat(null);

                    break;

                case PV12DriverCommand.DeviceGetUnmarriageSeed:
                    getUnmarriageSeedResponses.Add(message.Data);
                    break;

                case PV12DriverCommand.DeviceSendUnmarriageKey:
                    sendUnmarriageKeyResponses.Add(message.Data);
                    break;

                case PV12DriverCommand.ReadSerial:
                    readSerialResponses.Add(message.Data);
                    break;

                case PV12DriverCommand.ExecuteBoot:
                    break;

                case PV12DriverCommand.DeviceReadInfo:
                    readDeviceInfoResponses.Add(message.Data);
                    break;
            }
        }

        /// <summary>
        /// Decodes a channel packet as key-length-value entries and posts the wideband and debug
        /// values it contains. Any exception from a short or malformed entry is swallowed. The
        /// finally block stamps the wideband time on every call, so any channel packet refreshes
        /// the 10 s wideband timeout, even one without wideband data.
        /// </summary>
        private void ProcessChannelPacket(USBMessage message)
        {
            try
            {
                if (message[COMMAND_INDEX] == 0xCB)
                {
                    KLVDecoder decoder = new KLVDecoder(message.Data, 0);

                    foreach (KLVEntry item in decoder.Entries)
                    {
                        KLV_Key key = (KLV_Key)item.Key;

                        switch (key)
                        {
                            case KLV_Key.PVCX_WIDEBAND_INFO:
                                int offset = 0;

                                //  0xCB     C Command
                                //  0x0302   KEY
                                //  0x0013   LEN
                                //            4 byte header
                                //  0x34     WBO_TYPE_INFO Starting offset

                                //  0x01     NumWBChans
                                //  0x3A2A   Wb1Lambda
                                //  0x3F2A   Wb2Lambda
                                //  0x00     WBStatus1
                                //  0x00     WBStatus2
                                //  0x01     DiagCode1
                                //  0x01     DiagCode2

                                //  0x1A     Fuel_ETT
                                //  0x00     Fuel_ETH
                                //  0x00     Fuel_ADC
                                //  0x00     Fuel_STATUS

                                // Expected MIN size is 7 bytes for 1 WB chan
                                if (item.Data.Length > 6)
                                {
                                    // For each channel the code reads a 2-byte lambda in host byte
                                    // order via BitConverter, then a status byte whose bit 0 is
                                    // sensor ready and bit 1 is sensor error, then a diagnostic
                                    // byte. The first channel uses offsets 1 to 4, and the second,
                                    // after the extra increment, uses offsets 5 to 8.
                                    byte NumWBChans = item.Data[offset++];
                                    ushort Wb1Lambda = 0;
                                    ushort Wb2Lambda = 0;

                                    bool SensorReady1 = false;
                                    bool SensorError1 = false;
                                    bool SensorReady2 = false;
                                    bool SensorError2 = false;

                                    byte DiagCode1 = 0;
                                    byte DiagCode2 = 0;

                                    // item.Data.Length should be 19 bytes for 2 WB chans,
                                    // but bounds checking so we can still use if someone's using 1 WB chan
                                    if (NumWBChans >= 1)
                                    {
                                        Wb1Lambda = BitConverter.ToUInt16(item.Data, offset);
                                        offset += 2;
                                        SensorReady1 = (item.Data[offset] & 0x01) != 0;
                                        SensorError1 = (item.Data[offset++] & 0x2) != 0;
                                        DiagCode1 = item.Data[offset];

                                        // Only a count of exactly 2 reads and posts the second
                                        // block. A count above 2 posts channel 1 alone, and a
                                        // count of 0 posts nothing.
                                        if (NumWBChans == 2)
                                        {
                                            offset++;

                                            Wb2Lambda = BitConverter.ToUInt16(item.Data, offset);
                                            offset += 2;
                                            SensorReady2 = (item.Data[offset] & 0x01) != 0;
                                            SensorError2 = (item.Data[offset++] & 0x2) != 0;
                                            DiagCode2 = item.Data[offset];
                                        }
                                    }

                                    if (NumWBChans >= 1)
                                    {
                                        ChannelID lambdaChannel1 = PV12ChannelProvider.WidebandO2Channel1AFR;
                                        // CalculateLambda turns 1000 ticks into 1.0, and the
                                        // factor of 14.7 posts that as 14.7 on the AFR channel.
                                        double lambda1 = CalculateLambda(Wb1Lambda) * 14.7;
                                        PostWBChannelValue(lambdaChannel1, lambda1, message.Timestamp);

                                        ChannelID wb1ReadyChannel = PV12ChannelProvider.WidebandO2Channel1SensorReady;
                                        // Booleans are posted as 1.0 or 0.0.
                                        PostWBChannelValue(wb1ReadyChannel, Convert.ToDouble(SensorReady1), message.Timestamp);

                                        ChannelID wb1ErrorChannel = PV12ChannelProvider.WidebandO2Channel1SensorError;
                                        PostWBChannelValue(wb1ErrorChannel, Convert.ToDouble(SensorError1), message.Timestamp);

                                        ChannelID wb1DiagCodeChannel = PV12ChannelProvider.WidebandO2Channel1DiagnosticCode;
                                        PostWBChannelValue(wb1DiagCodeChannel, DiagCode1, message.Timestamp);
                                    }

                                    if (NumWBChans == 2)
                                    {
                                        ChannelID lambdaChannel2 = PV12ChannelProvider.WidebandO2Channel2AFR;
                                        double lambda2 = CalculateLambda(Wb2Lambda) * 14.7;
                                        PostWBChannelValue(lambdaChannel2, lambda2, message.Timestamp);

                                        ChannelID wb2ReadyChannel = PV12ChannelProvider.WidebandO2Channel2SensorReady;
                                        PostWBChannelValue(wb2ReadyChannel, Convert.ToDouble(SensorReady2), message.Timestamp);

                                        ChannelID wb2ErrorChannel = PV12ChannelProvider.WidebandO2Channel2SensorError;
                                        PostWBChannelValue(wb2ErrorChannel, Convert.ToDouble(SensorError2), message.Timestamp);

                                        ChannelID wb2DiagCodeChannel = PV12ChannelProvider.WidebandO2Channel2DiagnosticCode;
                                        PostWBChannelValue(wb2DiagCodeChannel, DiagCode2, message.Timestamp);
                                    }
                                }

                                break;

                            case KLV_Key.PVCX_DEBUG_CHANNEL:
                                // may contain multiple channel encodings, and channel is specified by index inside encoding...
                                KLVDecoder multiChannelDecoder = new KLVDecoder(item.Data, 0);
                                // An index of -1 means no index entry was seen, and such an entry
                                // is ignored. When several value entries appear, the last one
                                // wins; with none, 0 is posted.
                                int chIndex = -1;
                                string chName = null;
                                double val = 0;
                                foreach (KLVEntry innerEntry in multiChannelDecoder.Entries)
                                {
                                    switch (innerEntry.Key)
                                    {
                                        case (uint)PVCxDebugChannelProperty.IndexOfChannel:
                                            // Only the first data byte is used, so indexes run
                                            // from 0 to 255.
                                            chIndex = innerEntry.Data[0];
                                            break;

                                        case (uint)PVCxDebugChannelProperty.ChannelName:
                                            chName = innerEntry.GetDataAsString();
                                            break;

                                        case (uint)PVCxDebugChannelProperty.ChannelValueInt32:
                                            val = innerEntry.GetDataAsInt32();
                                            break;

                                        case (uint)PVCxDebugChannelProperty.ChannelValueFloat:
                                            val = BitConverter.ToSingle(innerEntry.Data, 0);
                                            break;

                                        case (uint)PVCxDebugChannelProperty.ChannelValueDouble:
                                            val = BitConverter.ToDouble(innerEntry.Data, 0);
                                            break;
                                    }
                                }
                                if (chIndex != -1)
                                {
                                    // Each index gets its own channel, built by copying the debug
                                    // template and adding the index to SourceChannel; index 3
                                    // gives the template's SourceChannel plus 3. Its first sample
                                    // registers it with the packet's name, or with "Debug 3" when
                                    // no name came, and records it for removal at dispose.
                                    ChannelID ch = new ChannelID(PV12ChannelProvider.DebugChannel);
                                    ch.SourceChannel += (uint)chIndex;

                                    if (!ChannelManager.IsAvailable(ch))
                                    {
                                        ChannelInfo info = new ChannelInfo(PV12ChannelProvider.DebugChannelInfo);
                                        if (chName == null)
                                            chName = string.Format("Debug {0}", chIndex);
                                        info.Name = chName;
                                        ChannelManager.AddAvailableChannel(ch, info);
                                        addedAvailableDebugChannels.Add(ch);
                                    }

                                    // Debug samples carry the host clock at decode time, not the
                                    // USB message timestamp used for wideband values.
                                    ChannelManager.AddChannelSample(ch, new Sample(val, HighAccuracyTimer.Now));
                                }
                                break;
                        }
                    }

                }
            }
            catch (IndexOutOfRangeException) { }
            catch (Exception e)
            {

            }
            finally
            {
                lock (postTimeSync)
                {
                    lastWBChannelPostedDateTimeUTC = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Registers a wideband channel on its first value and records it, so that the read loop's
        /// timeout and dispose can remove it. The sample then carries the USB message timestamp.
        /// </summary>
        private void PostWBChannelValue(ChannelID channel, double value, DateTime timestamp)
        {
            if (!channel.IsAvailable())
            {
                ChannelManager.AddAvailable(channel);
                addedWBAvailableChannels.Add(channel);
            }

            ChannelManager.AddChannelSample(channel, new Sample(value, timestamp));
        }


        /// <summary>
        /// Converts a raw tick count to lambda over two ranges. Up to and including 32768 it
        /// divides by 1000, so 1000 gives 1.0 and 32768 gives 32.768. Above that it subtracts 29492
        /// and divides by 100, so 32992 gives 35.0.
        /// </summary>
        private static float CalculateLambda(int lambdaTics)
        {
            if (lambdaTics > 32768)
            {
                return (lambdaTics - 29492) / 100f;
            }

            return lambdaTics / 1000f;
        }

        /// <summary>
        /// Body of the background read thread. It exits when disposing is set, when the device
        /// reports disconnected, or when an exception escapes the loop. On exit it removes its
        /// diagnostic channel and clears the tune compat.
        /// </summary>
        private void ReadThreadProc()
        {
            using (new TrackedThreadContext())
            using (new OptionalTags("PVCX Read Thread"))
            {
                Logger.Log("Starting PVCX Read Thread", "");

                Sample debug = null;
                // Timeout in milliseconds passed to each ReadMessage call; when a call returns no
                // data the loop sends a keep-alive.
                const int timeout = 250;

                // Per-device diagnostic channel tagged with this device's index. Each iteration
                // posts 0, then either the received command byte or -1 when nothing arrived, and
                // -10 is posted once if the loop dies on an exception.
                ChannelID packetRXChannel = new ChannelID(PV12ChannelProvider.PacketRXChannelID) { SourceIndex = Device.ID.Index };

                try
                {
                    ChannelManager.AddAvailable(packetRXChannel);

                    while (!disposing && UsbDev != null && UsbDev.Connected)
                    {
                        debug = new Sample(0, HighAccuracyTimer.Now);
                        ChannelManager.TryAddChannelSample(packetRXChannel, debug);

                        bool recv = false;
                        USBMessage message = UsbDev.ReadMessage(timeout);

                        if (message != null && message.Data != null && message.Data.Length > 0)
                        {
                            recv = true;

                            debug = new Sample(message[COMMAND_INDEX], HighAccuracyTimer.Now);
                            ChannelManager.TryAddChannelSample(packetRXChannel, debug);

                            // Dispatch runs synchronously on this thread, so a slow handler delays
                            // every queued reply and the next keep-alive.
                            ProcessDeviceMessage(message);
                        }

                        if (!recv)
                        {
                            // Nothing came in during the last loop.
                            // Let's check that the PVCX device is still
                            // there by sending a GUID request.

                            debug = new Sample(-1, HighAccuracyTimer.Now);
                            ChannelManager.TryAddChannelSample(packetRXChannel, debug);

                            // Keep-alive: the device's GUID reply arrives on a later iteration as
                            // received traffic and renews the driver. The reply itself is queued
                            // only while a caller is waiting for a GUID, and is dropped otherwise.
                            CommandWrite_GetGuid();
                        }
                        if (recv)
                        {
                            // Any received message renews this driver's registration for its path.
                            Device.RenewDriver(Path);
                        }


                        // Check for WBCX disconnect
                        if (addedWBAvailableChannels.Count > 0)
                        {
                            // Runs only while wideband channels are registered. They are dropped
                            // once 10 s pass without a channel packet, and are registered again on
                            // the next wideband value.
                            bool timedOut = false;

                            lock (postTimeSync)
                            {
                                timedOut = (DateTime.UtcNow - lastWBChannelPostedDateTimeUTC).TotalSeconds >= 10;
                            }

                            if (timedOut == true)
                            {
                                Logger.Log("No longer receiving WBCX packets. WBCX has likely been disconnected. Removing all WBCX channels.", "");

                                // Remove WB available chans.
                                ChannelManager.RemoveAvailable(addedWBAvailableChannels.ToArray());
                                addedWBAvailableChannels.Clear();
                            }
                        }

                        // Check for ECM disconnect or no VIN detected.
                        if (addedAvailableChannels.Count > 0)
                        {
                            // Vehicle channels are dropped once 10 s pass without a decoded
                            // passthrough packet. Clearing the tune compat also clears the
                            // definition, so the next passthrough packet starts ECU-ID requests
                            // again.
                            bool timedOut = false;

                            lock (postTimeSync)
                            {
                                timedOut = (DateTime.UtcNow - lastOBDChannelPostedDateTimeUTC).TotalSeconds >= 10;
                            }

                            if (timedOut == true)
                            {
                                Logger.Log("PVCX ECM disconnected.", "");
                                Logger.Log("Removing PVCX available channels due to timeout. (No valid OBD passthrough messages for at least 10 seconds)", "");

                                // Remove available and HandleTuneCompat stuff
                                ChannelManager.RemoveAvailable(addedAvailableChannels.ToArray());

                                addedAvailableChannels.Clear();

                                HandleTunecompat(null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The -10 marker shows on the diagnostic channel that the loop ended through
                    // an exception rather than through disposal or disconnect.
                    debug = new Sample(-10, HighAccuracyTimer.Now);
                    ChannelManager.TryAddChannelSample(packetRXChannel, debug);

                    Logger.Log("ERROR while parsing device packet!!\r\n" + ex.ToString(), "");
                }
                finally
                {
                    Logger.Log("Ending PVCX Read Thread.", "");

                    ChannelManager.TryRemoveAvailable(packetRXChannel);

                    // Releases the tune compat registered with DefinitionManager, because no read
                    // thread remains to notice the vehicle going away.
                    if (TuneCompatibility != null)
                    {
                        HandleTunecompat(null);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a new tune-compat string or null. When the value is null or differs from the
        /// current one, the old string is removed from DefinitionManager and the new one added. The
        /// definition and monitors are then cleared, so the next passthrough packet loads the
        /// matching definition. Passing the current non-null string again leaves everything as it
        /// is.
        /// </summary>
        private void HandleTunecompat(string tuneCompat)
        {
            if (tuneCompat == null || !tuneCompat.Equals(TuneCompatibility))
            {
                // Unload previous def tunecompat if we have one
                if (this.TuneCompatibility != null)
                    DefinitionManager.RemoveConnectedTuneCompat(this.TuneCompatibility);

                if (tuneCompat != null)
                {
                    DefinitionManager.AddConnectedTuneCompat(tuneCompat);

                    Logger.Log("PVCX Detected ECM, Tune Compat {0}".format(tuneCompat), "");
                    Logger.Log("Using Tune Compat {0} for connected device channels.".format(tuneCompat), "");
                }

                currentDef = null;
                monitors = null;
            }

            this.TuneCompatibility = tuneCompat;
        }

        /// <summary>
        /// Handles one OBD passthrough packet in three steps. It requests the ECU id while the tune
        /// compat is unknown, loads the definition and processor once the tune compat is known,
        /// then decodes the packet and registers any channels that first appeared during decoding.
        /// </summary>
        private void ProcessOBDPassthroughMessage(USBMessage usbMessage)
        {
            byte[] message = usbMessage.Data;

            // Because _EcuidRequestTime starts at MinValue, the first passthrough packet sends a
            // request at once; after that, requests go out at most every 250 ms until a reply sets
            // the tune compat.
            if (TuneCompatibility == null && HighAccuracyTimer.Now - _EcuidRequestTime > TimeSpan.FromMilliseconds(250))
            {
                CommandWrite_GetECUID();
                _EcuidRequestTime = HighAccuracyTimer.Now;
            }

            if (TuneCompatibility != null)
            {
                if (monitors == null || currentDef == null)
                {
                    // The load is retried on every passthrough packet while no definition is
                    // found, so the "No definition" message is logged once per packet.
                    DefinitionManager.TryGetDefiniton(TuneCompatibility, out ECUDefinition def);
                    currentDef = def;

                    if (currentDef != null)
                    {
                        StringBuilder defInfo = new StringBuilder();
                        defInfo.AppendLine("Loaded definition for connected vehicle!");
                        defInfo.AppendFormat("Tune compat: {0}\r\n", TuneCompatibility);

                        if (currentDef.EcuID != null)
                        {
                            defInfo.AppendFormat("Model: {0}.{1}\r\n", currentDef.EcuID.VehicleManufacturer, currentDef.EcuID.VehicleModel);
                            defInfo.AppendFormat("Def Revision: {0}\r\n", currentDef.Revision);
                            defInfo.AppendFormat("Loaded from: {0}\r\n", currentDef.SourceFilePath);
                        }

                        Logger.Log(defInfo.ToString(), "");

                        // Only live OBD monitors are decoded, in IndexAddr order; composite
                        // monitors are handed to the processor separately.
                        monitors = currentDef.Monitors.Values.Where(m => m.MonitorType == MonitorType._OBD_Live_Monitor_).OrderBy(m => m.IndexAddr).ToArray();
                        var composites = currentDef.Monitors.Values.Where(m => m.MonitorType == MonitorType._composite_monitor_).ToArray();

                        // The null-conditional yields null when EcuID is null, so no branch below
                        // matches and no new processor is created.
                        currentEcuManu = currentDef.EcuID?.EcuManufacturer.ToUpper();
                        currentEcuModel = currentDef.EcuID?.EcuModel.ToUpper();

                        Logger.Log("{0} monitors found for vehicle.".format(monitors.Length), "");

                        // The upper-cased manufacturer and model strings select the processor, and
                        // each comparison is an exact match. Both models of the first manufacturer
                        // are listed separately.
                        if (currentEcuManu == "BOSCH" && currentEcuModel == "ME17")
                        {
                            messageProcessor = new ME17MessageProcessor(currentDef, 0xFF);
                        }
                        else if (currentEcuManu == "VISTEON")
                        {
                            messageProcessor = new VisteonMessageProcessor(currentDef, 0xFF);
                        }
                        else if (currentEcuManu == "HARLEY")
                        {
                            messageProcessor = new HarleyMessageProcessor(currentDef, 0xFF);
                        }
                        else if (currentEcuManu == "BOSCH" && currentEcuModel == "ME17_CANAM")
                        {
                            messageProcessor = new CanAmME17MessageProcessor(currentDef, 0xFF);
                        }
                        else if (currentEcuManu == "HONDA")
                        {
                            messageProcessor = new HondaMessageProcessor(currentDef, 0xFF);
                        }

                        // ValueProcessed is subscribed once for each processor created here.
                        if (messageProcessor != null)
                        {
                            messageProcessor.Monitors = monitors;
                            messageProcessor.CompositeMonitors = composites;

                            messageProcessor.ValueProcessed += new MonitorValueProcessedHandler(messageProcessor_ValueProcessed);
                        }
                    }
                    else
                    {
                        Logger.Log("No definition loaded for tune compat: {0}".format(TuneCompatibility), "");
                    }
                }
            }

            // Decoding needs a definition, monitors and a processor. The vehicle-channel time is
            // stamped only here, so packets that cannot be decoded do not keep vehicle channels
            // alive.
            if (currentDef != null && monitors != null && messageProcessor != null)
            {
                // Decoded values reach channels through messageProcessor_ValueProcessed; composite
                // values are then posted with the same timestamp.
                messageProcessor.ProcessMessage(message, messageProcessor.OBDOffset, usbMessage.Timestamp);
                messageProcessor.PostCompositeChannelValues(usbMessage.Timestamp);

                lock (postTimeSync)
                {
                    lastOBDChannelPostedDateTimeUTC = DateTime.UtcNow;
                }
            }

            // New channels are registered after decoding rather than inside the value handler.
            // Each is recorded in addedAvailableChannels so that the 10 s timeout and dispose
            // remove it.
            if (channelsToAdd.Count > 0)
            {
                ChannelManager.AddAvailable(channelsToAdd.ToArray());

                foreach (var ch in channelsToAdd)
                {
                    addedAvailableChannels.Add(ch);
                }

                channelsToAdd.Clear();
            }
        }

        /// <summary>
        /// Posts each decoded monitor value on the monitor's channel with FileIndex 0xFF. A channel
        /// that is not yet available gets no sample this time. If ChannelManager supports it, it is
        /// queued for registration so that later packets post its values; otherwise it is only
        /// logged.
        /// </summary>
        private void messageProcessor_ValueProcessed(object sender, MonitorValueProcessedEventArgs e)
        {
            if (e.Monitor.Channel != null)
            {
                ChannelID monitorChannel = new ChannelID(e.Monitor.Channel);
                monitorChannel.FileIndex = 0xFF;

                if (monitorChannel.IsAvailable())
                {
                    ChannelManager.AddChannelSample(monitorChannel, new Sample(e.Value, e.Timestamp));
                }
                else
                {
                    if (ChannelManager.IsSupported(monitorChannel))
                    {
                        Logger.Log("Adding available monitor: {0}", e.Monitor.Name);
                        channelsToAdd.Add(monitorChannel);
                    }
                    else
                    {
                        Logger.Log("Warning: PV12 channel is not in the supported list!! {0}", e.Monitor.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Removes this driver from its device when USB reports a disconnect; a connect
        /// notification does nothing.
        /// </summary>
        private void usbDev_ConnectedChanged(object sender, EventArgs e)
        {
            if (!UsbDev.Connected)
            {
                Device.UninstallDriver(Path);
            }
        }

        /// <summary>
        /// Opens the device and starts the background read thread. It always returns OK, since
        /// any failure in Connect surfaces as an exception.
        /// </summary>
        public CommandResult Connect()
        {
            int ret = (int)CommandResult.OK;

            UsbDev.Connect(Path);

            // The thread is a background thread, so it does not keep the process alive. Its
            // identity is what the request methods compare against.
            readThread = new Thread(ReadThreadProc);
            readThread.IsBackground = true;
            readThread.Name = "PV12 channel read thread";
            readThread.Start();

            return (CommandResult)ret;
        }

        /// <summary>
        /// Only sends the request; the reply is parsed in ProcessDeviceMessage.
        /// </summary>
        private void CommandWrite_GetECUID()
        {
            byte[] request = new byte[] { (byte)PV12DriverCommand.GetEcuIdInfo };
            UsbDev.Write(request, 1000);
        }

        /// <summary>
        /// Parses an ECU-ID reply into a tune-compat string. A reply shorter than 105 bytes returns
        /// ERR_USB_IO; otherwise the device's result code is returned, and the string is set only
        /// when that code is OK.
        /// </summary>
        private CommandResult ParseECUID(byte[] response, out string tuneCompat)
        {
            CommandResult result = CommandResult.ERR_UNKNOWN;
            tuneCompat = null;

            if (response.Length >= Marshal.SizeOf(typeof(USB_VEH_INFO_RESPONSE)))
            {
                USB_VEH_INFO_RESPONSE vehInfo = bytesToStruct<USB_VEH_INFO_RESPONSE>(response);

                result = vehInfo.Result;

                if (vehInfo.Result == CommandResult.OK)
                {
                    // Decoded as ASCII. NUL padding is stripped from both ends, then surrounding
                    // whitespace.
                    tuneCompat = Encoding.ASCII.GetString(vehInfo.VehicleInfo.TuneCOMPAT).Trim('\0').Trim();

                    // HARD CODED FIXES
                    switch (tuneCompat)
                    {
                        // For these ids the ECU model field replaces the tune compat. That field
                        // is trimmed of NULs at both ends but of whitespace only at the end.
                        case "CRCCS1S":
                        case "CR CCOEM":
                        case "CRCCOEM":
                        case "CRCC OEM":
                        case VISTEON_CALIBRATION_ID:
                            tuneCompat = Encoding.ASCII.GetString(vehInfo.VehicleInfo.ECUModel).Trim('\0').TrimEnd();
                            break;
                    }
                }
            }
            else
                result = CommandResult.ERR_USB_IO;

            return result;
        }

        /// <summary>
        /// Sends a file name of at most 12 ASCII bytes and waits 1 s for the result. The path root
        /// is removed and leading backslashes are trimmed, so "C:\LOGS\A.BIN" is sent as
        /// "LOGS\A.BIN", which is 10 bytes.
        /// </summary>
        internal CommandResult TellWriteFile(string shortFileName)
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            CommandResult ret = CommandResult.ERR_UNKNOWN;

            // The 14-byte request holds the command at offset 0 and the name at offsets 1 to 12;
            // shorter names leave zero padding, and byte 13 always stays zero.
            byte[] data = new byte[14];

            string root = System.IO.Path.GetPathRoot(shortFileName);

            string relativePath = string.IsNullOrEmpty(root) ? shortFileName : shortFileName.Replace(root, "");

            relativePath = relativePath.TrimStart('\\');

            Logger.Log("TellWrite: {0}", relativePath);

            byte[] buffer = Encoding.ASCII.GetBytes(relativePath);


            // A name of 13 bytes or more returns ERR_ARGUMENT without writing anything.
            if (buffer.Length < 13)
            {
                buffer.CopyTo(data, 1);
                data[COMMAND_INDEX] = (byte)PV12DriverCommand.TellWriteFile;

                try
                {
                    UsbDev.Write(data, 1000);

                    byte[] respBytes;
                    if (tellWriteFileResponses.TryTake(out respBytes, 1000))
                    {
                        // The reply must be at least 2 bytes long and echo the command byte; byte
                        // 1 then holds the result code.
                        if (respBytes.Length >= 2)
                        {
                            if (respBytes[COMMAND_INDEX] == data[COMMAND_INDEX])
                            {
                                Logger.Log("PV12 Driver: Got valid response from device!", "");

                                ret = (CommandResult)respBytes[1];

                                Logger.Log("PV12 Driver:  Result: {0}".format(ret), "");
                            }
                            else
                            {
                                Logger.Log("PV12 Driver: incorrect command byte echo", "");
                                ret = CommandResult.ERR_USB_IO;
                            }
                        }
                        else
                        {
                            Logger.Log("PV12 Driver: Invalid response length", "");
                            ret = CommandResult.ERR_USB_IO;
                        }
                    }
                    else
                    {
                        Logger.Log("PV12 Driver: No response from device", "");
                        ret = CommandResult.ERR_USB_IO;
                    }
                }
                catch (USBException ex)
                {
                    // A USB failure removes this driver for its path, just as a disconnect does.
                    ret = CommandResult.ERR_USB_IO;
                    Logger.Log(ex);
                    Device.UninstallDriver(base.Path);
                }
            }
            else
                ret = CommandResult.ERR_ARGUMENT;

            return ret;
        }

        /// <summary>
        /// Reads the device GUID. It returns ERR_UNKNOWN with Guid.Empty on timeout, ERR_USB_IO for
        /// a short reply, and the device's result code otherwise; the GUID is set only on OK. The
        /// waiter count is raised before the write, so the read thread queues the reply rather than
        /// dropping it.
        /// </summary>
        internal CommandResult TryReadDeviceGuid(out Guid guid)
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            try
            {
                lock (SyncRoot)
                {
                    AwaitingGuidCount++;
                }

                guid = Guid.Empty;
                CommandResult result = CommandResult.ERR_UNKNOWN;

                byte[] request = new byte[] { (byte)PV12DriverCommand.DeviceGetGuid };
                UsbDev.Write(request, 1000);

                byte[] respBytes;
                // Any queued GUID reply is accepted, including one that answers a keep-alive sent
                // while this call waits.
                if (getGuidResponses.TryTake(out respBytes, 1000))
                {
                    if (respBytes.Length >= Marshal.SizeOf(typeof(USB_GUID_RESPONSE)))
                    {
                        USB_GUID_RESPONSE response = bytesToStruct<USB_GUID_RESPONSE>(respBytes);

                        result = response.Result;

                        if (response.Result == CommandResult.OK)
                            guid = response.Guid;
                    }
                    else
                        result = CommandResult.ERR_USB_IO;
                }

                return result;
            }
            finally
            {
                // Runs even when Write throws, so the waiter count always returns to its previous
                // value.
                StopAwaitingGuid();
            }
        }

        /// <summary>
        /// Lowers the waiter count under SyncRoot, the same lock the read thread holds while
        /// checking it. The last waiter to leave empties the queue.
        /// </summary>
        private void StopAwaitingGuid()
        {
            lock (SyncRoot)
            {
                if (--AwaitingGuidCount == 0)
                {
                    //Responses only needed when we're awaiting one
                    //otherwise, they may be stale responses from a few
                    //lost responses when the device is no longer there

                    byte[] resp;
                    while (getGuidResponses.TryTake(out resp)) ;
                }
            }
        }

        /// <summary>
        /// A ping succeeds when any GUID reply arrives within 1 s. Because replies are queued only
        /// while AwaitingGuidCount is above zero, the ping counts itself as a waiter meanwhile.
        /// </summary>
        internal CommandResult TryPing()
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            lock (SyncRoot)
            {
                AwaitingGuidCount++;
            }

            try
            {
                CommandWrite_GetGuid();
                return TryGetPong(1000);
            }
            finally
            {
                StopAwaitingGuid();
            }
        }

        private void CommandWrite_GetGuid()
        {
            byte[] request = new byte[] { (byte)PV12DriverCommand.DeviceGetGuid };
            UsbDev.Write(request, 1000);
        }

        /// <summary>
        /// With a zero timeout, only a reply that is already queued is taken.
        /// </summary>
        private CommandResult TryGetPong()
        {
            return TryGetPong(0);
        }

        /// <summary>
        /// Takes one GUID reply within the timeout. It returns ERR_UNKNOWN when none comes,
        /// ERR_USB_IO when the reply is shorter than 18 bytes, and the device's result code
        /// otherwise.
        /// </summary>
        private CommandResult TryGetPong(int timeoutMillis)
        {
            CommandResult result = CommandResult.ERR_UNKNOWN;

            byte[] respBytes;
            if (getGuidResponses.TryTake(out respBytes, timeoutMillis))
            {
                if (respBytes.Length >= Marshal.SizeOf(typeof(USB_GUID_RESPONSE)))
                {
                    USB_GUID_RESPONSE response = bytesToStruct<USB_GUID_RESPONSE>(respBytes);

                    result = response.Result;
                }
                else
                    result = CommandResult.ERR_USB_IO;
            }

            return result;
        }

        /// <summary>
        /// Reads a 24-byte serial. Reply byte 1 is the result; on OK, bytes 2 to 25 are copied, so
        /// an OK reply must be at least 26 bytes long. serial stays null on failure, and a timeout
        /// returns ERR_UNKNOWN.
        /// </summary>
        internal CommandResult TryReadSerial(out byte[] serial)
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            CommandResult result = CommandResult.ERR_UNKNOWN;

            serial = null;

            byte[] request = new byte[] { (byte)PV12DriverCommand.ReadSerial };
            UsbDev.Write(request, 1000);

            byte[] respBytes;
            if (readSerialResponses.TryTake(out respBytes, 1000))
            {
                result = (CommandResult)respBytes[1];

                if (result == CommandResult.OK)
                {
                    serial = new byte[24];

                    // respBytes[0] == command is already handled at this point

                    Buffer.BlockCopy(respBytes, 2, serial, 0, serial.Length);
                }
            }

            return result;
        }


        /// <summary>
        /// The seed is whatever follows the two header bytes, so its length comes from the device;
        /// an 18-byte reply gives a 16-byte seed. seed stays null on failure or timeout.
        /// </summary>
        internal CommandResult TryGetUnmarriageSeed(out byte[] seed)
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            CommandResult result = CommandResult.ERR_UNKNOWN;

            seed = null;

            byte[] request = new byte[] {(byte)PV12DriverCommand.DeviceGetUnmarriageSeed};
            UsbDev.Write(request, 1000);

            byte[] respBytes;
            if(getUnmarriageSeedResponses.TryTake(out respBytes, 1000))
            {
                result = (CommandResult)respBytes[1];

                if(result == CommandResult.OK)
                {
                    seed = new byte[respBytes.Length - 2];

                    Buffer.BlockCopy(respBytes, 2, seed, 0, seed.Length);
                }
            }

        
            return result;       
        }


        /// <summary>
        /// Sends the command byte followed by the key, so a 16-byte key makes a 17-byte request.
        /// Returns reply byte 1, or ERR_UNKNOWN on timeout.
        /// </summary>
        internal CommandResult TrySendUnmarriageKey(byte[] key)
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            CommandResult result = CommandResult.ERR_UNKNOWN;
            
            byte[] request = new byte[1 + key.Length];
            request[0] = (byte)PV12DriverCommand.DeviceSendUnmarriageKey;
            Buffer.BlockCopy(key, 0, request, 1, key.Length);
            UsbDev.Write(request, 1000);
            
            byte[] respBytes;
            if (sendUnmarriageKeyResponses.TryTake(out respBytes, 1000))
            {
                result = (CommandResult)respBytes[1];
            }
            
            return result;
        }


        /// <summary>
        /// Sends the boot command without waiting for a reply, and ProcessDeviceMessage ignores any
        /// echo. It has no read-thread check because it never blocks on a queue.
        /// </summary>
        internal void JumpToBoot()
        {
            byte[] data = new byte[] { (byte)PV12DriverCommand.ExecuteBoot };

            UsbDev.Write(data, 1000);
        }

        /// <summary>
        /// The reply must match the struct's marshaled size exactly; any other length gives
        /// ERR_USB_IO. A timeout returns the default struct with ERR_UNKNOWN.
        /// </summary>
        internal USB_DEVICE_INFO_RESPONSE TryReadDeviceInfo()
        {
            if (Thread.CurrentThread == readThread)
                throw new InvalidOperationException("Do not call PVCX public facing commands from the read thread!");

            USB_DEVICE_INFO_RESPONSE res = new USB_DEVICE_INFO_RESPONSE();
            res.result = CommandResult.ERR_UNKNOWN;

            byte[] req = new byte[] { (byte)PV12DriverCommand.DeviceReadInfo };

            UsbDev.Write(req, 1000);

            byte[] rspBytes;
            if (readDeviceInfoResponses.TryTake(out rspBytes, 1000))
            {
                if (rspBytes.Length == Marshal.SizeOf(typeof(USB_DEVICE_INFO_RESPONSE)))
                {
                    res = bytesToStruct<USB_DEVICE_INFO_RESPONSE>(rspBytes);
                }
                else
                    res.result = CommandResult.ERR_USB_IO;
            }

            return res;
        }


        /// <summary>
        /// Shutdown. disposing is set first so that the read loop stops at its next check. Each
        /// channel group is removed in its own try block, so one failure does not keep the others
        /// registered. The USB device is then disposed and unhooked, and the reply queues are
        /// disposed before the base class runs.
        /// </summary>
        protected override void OnDisposingManaged()
        {
            disposing = true;

            Logger.Log("PVCX Driver - OnDisposingManaged() BEGIN", "");

            // Remove Available Channels
            try
            {
                ChannelManager.RemoveAvailable(addedAvailableChannels.ToArray());
                addedAvailableChannels.Clear();
            }
            catch (Exception ex)
            {
                Logger.Log("Error removing available PVCX channels!\r\n{0}".format(ex.ToString()), "");
            }

            try
            {
                ChannelManager.RemoveAvailable(addedWBAvailableChannels.ToArray());
                addedWBAvailableChannels.Clear();
            }
            catch (Exception ex)
            {
                Logger.Log("Error removing available WIDEBAND PVCX channels!\r\n{0}".format(ex.ToString()), "");
            }

            try
            {
                ChannelManager.RemoveAvailable(addedAvailableDebugChannels.ToArray());
                addedAvailableDebugChannels.Clear();
            }
            catch (Exception ex)
            {
                Logger.Log("Error removing available DEBUG PVCX channels!\r\n{0}".format(ex.ToString()), "");
            }

            Antifreeze.AutoInvoke_Blocking(delegate
            {
                // Errors from disposing the USB device are logged rather than thrown, so the
                // queues and the base class are still disposed.
                try
                {
                    if (UsbDev != null)
                    {
                        UsbDev.Dispose();
                        UsbDev.ConnectedChanged -= new EventHandler(usbDev_ConnectedChanged);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            });


            tellWriteFileResponses.Dispose();
            getGuidResponses.Dispose();
            getUnmarriageSeedResponses.Dispose();
            sendUnmarriageKeyResponses.Dispose();
            readSerialResponses.Dispose();
            readDeviceInfoResponses.Dispose();

            Logger.Log("PVCX Driver - OnDisposingManaged() BASE()", "");

            base.OnDisposingManaged();

            Logger.Log("PVCX Driver - OnDisposingManaged() END", "");
        }

        #region Utility Functions
        /// <summary>
        /// Copies the leading bytes of an array into a struct of type T. It throws
        /// ArgumentException when the array is shorter than T's marshaled size, and ignores any
        /// extra bytes. The array is pinned so its address stays fixed during the copy, and the
        /// handle is freed in finally.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static T bytesToStruct<T>(byte[] data) where T : struct
        {
            int len = Marshal.SizeOf(typeof(T));

            if (len > data.Length)
                throw new ArgumentException(String.Format("Supplied data buffer is too small to marshal '{0}'. Needed {1} bytes, but buffer is {2} bytes long.", typeof(T).Name, len, data.Length));

            GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
            T s;
            try
            {
                s = (T)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                h.Free();
            }

            return s;
        }
        #endregion

    }
}
