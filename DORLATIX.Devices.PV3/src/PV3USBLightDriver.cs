/*
 * Drives a PV3 device over USB. A background read thread pulls raw packets, ResponseBuilder
 * instances assemble them into Pv3Message objects, and each message is published through an Rx
 * Subject that both standing event subscriptions and per-command waits observe. Commands go out
 * through SendData, which splits payloads into 512-byte packets under a lock on the USB device
 * object. Exchange pairs a send with the first incoming message that carries the same command, and
 * fails after a timeout. Long operations such as ECU reads, ECU writes and firmware flashing send
 * a command, then follow device Event and UpdateProgress messages until a completion event.
 * Connect must run before any exchange because only the read thread delivers replies, and a
 * disconnect completes the subject, which ends pending waits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Drawing;
using DORLATIX.Reflash.data;
using System.Runtime.InteropServices;
using System.Reactive.Subjects;
using DZX.Devices.Watchers;
using System.Reactive.Linq;
using DORLATIX.Devices.Drivers;
using System.Drawing.Imaging;
using DZX.Devices.USB;
using DORLATIX.Diagnostics;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// Owns one USB device connection and converts between byte packets and Pv3Message objects;
    /// callers must not issue commands from its read thread.
    /// </summary>
    public class PV3USBLightDriver : IDisposable
    {
        /// <summary>
        /// Builder_MessageReceived pushes every message a ResponseBuilder assembles into this
        /// subject. The standing subscriptions in SubToMessages and the one-off waits in Exchange
        /// and the ECU operations all filter this one stream. The subject is completed when the
        /// device disconnects.
        /// </summary>
        private Subject<Pv3Message> messagesSubject = new Subject<Pv3Message>();
        /// <summary>
        /// Holds the four standing subscriptions from SubToMessages, so Builder_MessageReceived can
        /// dispose and rebuild them and Dispose can release them.
        /// </summary>
        private List<IDisposable> subscriptions = new List<IDisposable>();
        private byte expectedChannelPackets = 1;
        /// <summary>
        /// OnPostChannels stamps this on each GetChannels message. The read thread polls for
        /// vehicle info only when it is more than 5 s old, and Builder_MessageReceived resubscribes
        /// when a channel message arrives more than 2 s after the previous one.
        /// </summary>
        private DateTime lastChannelStreamTime = DateTime.MinValue;
        /// <summary>
        /// Read and written only under _TuneCompatSync; it keeps the read thread's vehicle-info
        /// polls at least 2 s apart.
        /// </summary>
        private DateTime lastVehicleInfoRequestTime = DateTime.MinValue;
        private readonly object _TuneCompatSync = new object();
        private readonly object logMsgSync = new object();
        private byte channelSeqNum;

        /// <summary>
        /// Exposes the subject without letting subscribers push messages into it.
        /// </summary>
        private IObservable<Pv3Message> MessageReceived
        {
            get
            {
                return messagesSubject.AsObservable();
            }
        }

        public string Path { get; set; }
        public event PostChannels PostChannelsEvent;
        public event ConnectedChanged OnConnectedChanged;
        public event VehicleInfoGotten OnVehicleInfoGotten;
        public event ChannelsUpdated OnChannelsUpdated;
        public event LogMessageReceivedHandler LogMessageReceived;

        /// <summary>
        /// Holds replies still being assembled from packets; ProcessDeviceMessage uses it only
        /// under a lock on the list itself.
        /// </summary>
        private LinkedList<ResponseBuilder> responseBuilders = new LinkedList<ResponseBuilder>();
        private bool disposed;
        private Thread _readThread;

        private DZX.Devices.USB.USBDevice _usbDevice;
        internal DZX.Devices.USB.USBDevice USBDevice
        {
            get { return _usbDevice; }
        }
        
        /// <summary>
        /// Creates its own USB device object, which is not opened until Connect uses Path. The
        /// ConnectedChanged handler and the standing subscriptions are wired up before any packet
        /// can arrive.
        /// </summary>
        public PV3USBLightDriver(string path)
        {
            Path = path;
            _usbDevice = new DZX.Devices.USB.USBDevice();
            _usbDevice.ConnectedChanged += USBDevice_ConnectedChanged;

            SubToMessages();
        }

        /// <summary>
        /// Each subscription filters the shared stream by command and turns matching messages into
        /// this class's events. LogMessage payloads are decoded as ASCII text, GetChannels goes
        /// through OnPostChannels, ChannelsUpdated raises a bare notification, and GetVehicleInfo
        /// is parsed by HandleVehicleInfoChanged.
        /// </summary>
        private void SubToMessages()
        {
            subscriptions.Add(MessageReceived.Where((m) => m.Command == PV3USBCommand.LogMessage).Subscribe((m) =>
            {
                var handler = LogMessageReceived;
                if (handler != null)
                {
                    handler(this, new LogMessageEventArgs(Encoding.ASCII.GetString(m.Data.ToArray()), m.Timestamp));
                }
            }));

            subscriptions.Add(MessageReceived.Where((m) => m.Command == PV3USBCommand.GetChannels).Subscribe((m) =>
            {
                OnPostChannels(new PostChannelsEventArgs(m));
            }));

            subscriptions.Add(MessageReceived.Where((m) => m.Command == PV3USBCommand.ChannelsUpdated).Subscribe((m) =>
            {
                OnChannelsUpdated?.Invoke(this, EventArgs.Empty);
            }));

            subscriptions.Add(MessageReceived.Where((m) => m.Command == PV3USBCommand.GetVehicleInfo).Subscribe((m) =>
            {
                HandleVehicleInfoChanged(m);
            }));
        }

        /// <summary>
        /// Raises OnVehicleInfoGotten once per GetVehicleInfo message. A non-OK result, or a
        /// payload shorter than the 103-byte vehicle-info struct, yields event args with a null
        /// info, so listeners are told about failures too.
        /// </summary>
        private void HandleVehicleInfoChanged(Pv3Message message)
        {
            var success = false;
            PVVehicleInfo info = null;
            if (message.Result == PV3CommandResult.OK)
            {
                success = ParseVehicleInfo(message, out info);
            }

            if (success)
            {
                OnVehicleInfoGotten?.Invoke(this, new VehicleInfoEventArgs(info));
            }
            else
            {
                OnVehicleInfoGotten?.Invoke(this, new VehicleInfoEventArgs(null));
            }
        }

          /// <summary>
          /// Wraps an existing USB device object instead of creating one; this constructor does not
          /// set Path.
          /// </summary>
          public PV3USBLightDriver(DZX.Devices.USB.USBDevice device)
          {
              _usbDevice = device;
              _usbDevice.ConnectedChanged += USBDevice_ConnectedChanged;

              SubToMessages();
          }
  
        /// <summary>
        /// Exchange a command for a response (but don't send the response as a message.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<Pv3Message> Exchange(
            PV3USBCommand command, 
            PV3CommandResult status, 
            byte[] data, 
            int timeout)
        {
            DateTime start = DateTime.UtcNow;
            IObservable<Pv3Message> resultPlay;
            // Multicast is like our Subject and gets the AwaitOnCompleted calls
            resultPlay = this.MessageReceived.Where((Pv3Message m) => m.Command == command).Take(1).Replay(1).RefCount();
            // The filter, Take(1) and Replay(1) chain is subscribed here, before SendData, so a
            // reply that arrives while packets are still being written is captured and replayed to
            // the await below. RefCount keeps that capture alive only while this dummy
            // subscription exists.
            IDisposable resultSubscription = resultPlay.Subscribe((i) => { });
            try
            {
                Console.WriteLine($"PV3 SEND DATA: {command}");
                SendData(data, command, status);

                // Subscribe to hot AsyncSubject and wait for result
                Console.WriteLine($"PV3 WAIT FOR RESPONSE: {command}");
                // Awaiting the observable yields its last element, which with Take(1) is the first
                // message whose command matches; any message with that command counts, whether
                // requested or not. If none arrives within timeout milliseconds, a
                // TimeoutException is thrown. If the subject completes first because of a
                // disconnect, the await fails because the sequence is empty.
                return await resultPlay.Timeout(TimeSpan.FromMilliseconds(timeout));
            }
            finally
            {
                // Disposing the dummy subscription drops the RefCount to zero and detaches the
                // filter from the subject, whether the exchange succeeded, timed out or threw.
                resultSubscription.Dispose();
            }
        }

        /// <summary>
        /// When the device is disconnected, it should notify the device manager.  The logic should
        /// in turn notify the driver instance that it should release the USB connection, causing the
        /// ConnectedChanged event to fire which notifies the dataservices DJCommonDevice instance of the
        /// change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void SetDeviceDisconnectNotifier(object sender, DeviceDetachedEventArgs args)
        {
            // Passes the detach notice to the USB device's own handler, with this driver as the
            // sender.
            _usbDevice.mNotifer_DeviceDetached(this, args);
        }

        public bool Connected()
        {
            return this._usbDevice.Connected;
        }

        public static string[] GetAttachedDevicePaths()
        {
            // Lists attached device paths through the USB layer without opening any device.
            return DZX.Devices.USB.USBDevice.GetAttached();
        }

        private void USBDevice_ConnectedChanged(object sender, EventArgs e)
        {
            // On disconnect the subject is completed, so every pending Exchange, ECU-operation
            // wait and standing subscription ends instead of waiting for a reply that cannot come.
            // A completed Subject ignores later OnNext calls.
            if (!this.USBDevice.Connected)
            {
                try
                {
                    messagesSubject.OnCompleted();
                }
                catch (Exception ex)
                {
                    Logger.E(ex, "Error completing messages subject after PV3 disconnect.");
                }
            }

            // Notify listeners that our connection has changed.
            var handler = OnConnectedChanged;
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the check and the call cannot make it null.
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private string TuneCompatibility { get; set; }

        /// <summary>
        /// Runs on the background thread that Connect starts and loops while the device reports
        /// connected. Each pass reads one packet with a 250 ms timeout, feeds it to
        /// ProcessDeviceMessage, then may poll for vehicle info. Because this is the only reader,
        /// every reply that Exchange waits for is delivered from this thread.
        /// </summary>
        private void ReadThreadProc()
        {
            int errorCounter = 0;
            try
            {
                while (USBDevice != null && USBDevice.Connected)
                {
                    try
                    {
                        var packet = USBDevice.ReadMessage(250);
                        // Any read that returns without throwing resets the consecutive-error
                        // count, including one that yields no packet.
                        errorCounter = 0;
                        if (packet != null && packet.Data != null)
                        {
                            ProcessDeviceMessage(packet);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine($"Error while reading from PV3 USB device: {e}");
                        // The post-increment compares the old count, so the 52nd consecutive
                        // failure (old count 51) disconnects the device. The loop would also stop
                        // there because Connected becomes false. Earlier failures sleep 50 ms and
                        // retry.
                        if (errorCounter++ > 50)
                        {
                            Console.WriteLine("Error counter has exceeded limit, disconnecting from PV3!");
                            this.USBDevice.Disconnect();
                            break;
                        }
                        Thread.Sleep(50);
                        continue;
                    }


                    bool askForVehicleInfo = false;
                    // The time check and the stamp happen under one lock, so the 2 s spacing
                    // holds; the write itself happens after the lock is released.
                    lock (_TuneCompatSync)
                    {
                        // Polls only while channel data has been silent for over 5 s, and at most
                        // once every 2 s. Example: channels stop at t=0; the first poll goes out
                        // on the first pass after t=5 s and the next no sooner than 2 s later, and
                        // any GetChannels message restarts the 5 s wait.
                        if (DateTime.UtcNow - lastChannelStreamTime > TimeSpan.FromSeconds(5) &&
                            DateTime.UtcNow - lastVehicleInfoRequestTime > TimeSpan.FromSeconds(2))
                        {
                            lastVehicleInfoRequestTime = DateTime.UtcNow;
                            askForVehicleInfo = true;
                        }
                    }
                    if (askForVehicleInfo)
                    {
                        // This raw single-byte packet skips SendData's 3-byte header. Locking the
                        // device object serializes it with SendData, which holds the same lock for
                        // a whole transfer, and a failed write is only logged.
                        var getVehicleInfoPacket = new byte[] { 0xfb };
                        lock (USBDevice)
                        {
                            try
                            {
                                USBDevice.Write(getVehicleInfoPacket, 1000);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine($"Error writing get vehicle info!: {e}");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception outside the per-read handler ends the thread quietly; the finally
                // block still logs the exit.
                return;
            }
            finally
            {
                Logger.Log("**** Ending PV3 USB Read Thread *******", "");
            }
        }

        /// <summary>
        /// Feeds one USB packet to the in-progress ResponseBuilder that accepts it, pruning
        /// finished builders along the way, or starts a new builder when none accepts. Builders are
        /// tried newest first because new ones are added at the head.
        /// </summary>
        private void ProcessDeviceMessage(DZX.Devices.USB.USBMessage message)
        {
            lock (responseBuilders)
            {
                // Search for an existing response in anticipation
                var current = responseBuilders.First;
                while (current != null)
                {
                    // Next is saved first because Remove unlinks the node and clears its links.
                    var next = current.Next;

                    if (current.Value.IsTimedOut)
                    {
                        responseBuilders.Remove(current);
                    }
                    else if (current.Value.State == ResponseBuilder.ResponseDecoderState.Pack)
                    {
                        // A false return means this builder does not own the packet, so the search
                        // moves on to the next builder.
                        if (!current.Value.ProcessMessage(
                            message.Data,
                            message.Timestamp))
                        {
                            current = next;
                            continue;
                        }

                        // The packet was consumed, and the builder either still needs more packets
                        // and stays, or has finished and is removed. Either way the search stops
                        // with current non-null, so no new builder is made.
                        if (current.Value.State == ResponseBuilder.ResponseDecoderState.Pack)
                        {
                            // Still working on it...
                            break;
                        }

                        responseBuilders.Remove(current);
                        break;
                    }
                    else if (current.Value.State == ResponseBuilder.ResponseDecoderState.Completed)
                    {
                        // Finished or failed builders met during the search are dropped; builders
                        // in any other state are left in place and skipped.
                        responseBuilders.Remove(current);
                    }
                    else if (current.Value.State == ResponseBuilder.ResponseDecoderState.Err)
                    {
                        responseBuilders.Remove(current);
                    }

                    current = next;
                }

                // current is null only when the walk ran past the end without any builder taking
                // the packet, so the packet starts a new reply. The new builder goes to the head
                // even if this one packet completed it, and it is then removed as Completed on a
                // later call.
                if (current == null)
                {
                    ResponseBuilder rb = new ResponseBuilder();
                    rb.MessageReceived += Builder_MessageReceived;
                    rb.ProcessMessage(message.Data, message.Timestamp);
                    responseBuilders.AddFirst(rb);
                }
            }
        }

        /// <summary>
        /// Handles each fully assembled message. It logs ECU-write start and completion events,
        /// rebuilds the standing subscriptions when a channel message arrives after a gap, and
        /// finally publishes the message to every observer of the subject.
        /// </summary>
        private void Builder_MessageReceived(object sender, PV3MessageEventArgs e)
        {
            if (e.Message.Command == PV3USBCommand.Event && e.Message.Data.Length > 0 && e.Message.Data[0] == 2)
            {
                Console.WriteLine("Write ECU Started");
            }
            else if (e.Message.Command == PV3USBCommand.Event && e.Message.Data.Length > 0 && e.Message.Data[0] == 3)
            {
                Console.WriteLine("Write ECU Completed");
            }
            else if (e.Message.Command == PV3USBCommand.UpdateProgress)
            {
            }
            else if (e.Message.Command == PV3USBCommand.GetChannels)
            {
                // A gap of more than 2 s since the last channel message marks this one as the
                // start of a new stream. Example: last stream at t=10 s and this message at t=13 s
                // gives a 3 s gap, so the subscriptions are rebuilt. Messages 100 ms apart never
                // trigger it because OnPostChannels restamps the time.
                if (DateTime.UtcNow - lastChannelStreamTime > TimeSpan.FromSeconds(2))
                {
                    // If we got channels but we weren't expecting them, resubscribe.  This happens when pausing on the dash
                    foreach (var sub in subscriptions) sub.Dispose();
                    subscriptions.Clear();
                    SubToMessages();
                }
            }
            // Publishing after the rebuild means the new subscriptions see this same message, so
            // the GetChannels handler runs once for it.
            messagesSubject.OnNext(e.Message);
        }


        /// <summary>
        /// Decodes a fixed-size ASCII field: the text stops at the first NUL, then surrounding
        /// whitespace is trimmed. Example: the bytes of "AB " followed by NULs give "AB", and a
        /// field with no NUL is decoded whole.
        /// </summary>
        private static string ParseStructString(byte[] data)
        {
            var toReturn = Encoding.ASCII.GetString(data);
            var firstNull = toReturn.IndexOf('\0');
            if (-1 != firstNull)
            {
                toReturn = toReturn.Substring(0, firstNull);
            }

            toReturn = toReturn.Trim();
            return toReturn;
        }

        /// <summary>
        /// Requires at least the marshalled size of PV3_OBD_VEHICLE_INFO, which is 103 bytes with
        /// Pack=1 (4 + 4 x 20 + 8 + 11); extra trailing bytes are ignored. ChecksumCompat is always
        /// empty because the struct has no such field, and Version is read but not copied.
        /// </summary>
        private bool ParseVehicleInfo(Pv3Message msg, out PVVehicleInfo info)
        {
            info = null;
            if (msg.Data.Length >= Marshal.SizeOf(typeof(PV3_OBD_VEHICLE_INFO)))
            {
                PV3_OBD_VEHICLE_INFO vehicleInfo = bytesToStruct<PV3_OBD_VEHICLE_INFO>(msg.Data);

                info = new PVVehicleInfo()
                {
                    TuneCompat = ParseStructString(vehicleInfo.TuneCOMPAT),
                    ChecksumCompat = string.Empty,
                    EcuSN = ParseStructString(vehicleInfo.ECUSn),
                    Vin = ParseStructString(vehicleInfo.VIN),
                    VehicleModel = ParseStructString(vehicleInfo.Model),
                    ECUModel = ParseStructString(vehicleInfo.ECUModel),
                    PatchNumber = ParseStructString(vehicleInfo.ECUPatchNumber)
                };

                return true;
            }

            return false;
        }


        /// <summary>
        /// Byte-exact layout of the vehicle-info payload. Pack=1 removes padding, so VIN starts at
        /// offset 4, TuneCOMPAT at 24, Model at 44, ECUSn at 64, ECUPatchNumber at 84 and ECUModel
        /// at 92.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct PV3_OBD_VEHICLE_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 Version;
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

        /// <summary>
        /// Sends a screenshot request with no payload and expects exactly one 320x240 frame of
        /// 16-bit RGB565 pixels: 320 x 240 x 2 = 153,600 bytes. Any other length, a non-OK status
        /// or no reply throws DriverException, and no reply within 1 s surfaces from Exchange as a
        /// TimeoutException.
        /// </summary>
        internal async Task<Bitmap> TakeScreenCapture()
        {
            var result = await Exchange(
                PV3USBCommand.USB_COMMAND_TAKE_SCREENSHOT,
                PV3CommandResult.OK,
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                const int LED_MAX_NUMBER_X_PIXELS = 320;
                const int LED_MAX_NUMBER_Y_PIXELS = 240;
                const int SCREEN_GEOMETRY_IN_BYTES = 2;
                const int ACTUAL_IMAGE_BYTE_SIZE = (LED_MAX_NUMBER_X_PIXELS * LED_MAX_NUMBER_Y_PIXELS * SCREEN_GEOMETRY_IN_BYTES);
                if (result.Data != null && result.Data.Length == ACTUAL_IMAGE_BYTE_SIZE)
                {
                    // The temporary Bitmap only wraps the pinned array with a 640-byte stride (320
                    // pixels x 2 bytes), so it must not outlive the fixed block. new Bitmap(cap)
                    // draws a copy that owns its own pixel memory, and that copy is what is
                    // returned.
                    unsafe
                    {
                        fixed (byte* p = result.Data)
                        {
                            using (var cap = new Bitmap(
                                LED_MAX_NUMBER_X_PIXELS,
                                LED_MAX_NUMBER_Y_PIXELS,
                                LED_MAX_NUMBER_X_PIXELS * 2,
                                PixelFormat.Format16bppRgb565,
                                new IntPtr(p)))
                            {
                                return new Bitmap(cap);
                            }
                        }
                    }
                }
                else
                {
                    throw new DriverException("Invalid data size received from device");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Builds a fixed 8208-byte payload: the tune compat as ASCII in a zero-padded 32-byte
        /// field, then the channel data from offset 32, with zeros after shorter data. A tune
        /// compat over 32 bytes, or channel data over 8176 bytes, makes BlockCopy throw
        /// ArgumentException. SendData sends the 8208 bytes as an init packet plus 17 data packets
        /// (16 x 509 + 64).
        /// </summary>
        internal async Task SetChannels(string tunecompat, byte[] channeldata)
        {
            var data = new byte[8208];
            var cursor = 0;
            var tunebuffer = new byte[32];
            var tuneasbytes = Encoding.ASCII.GetBytes(tunecompat);
            System.Buffer.BlockCopy(tuneasbytes, 0, tunebuffer, 0, tuneasbytes.Length);
            System.Buffer.BlockCopy(tunebuffer, 0, data, cursor, tunebuffer.Length);
            cursor += 32;
            System.Buffer.BlockCopy(channeldata, 0, data, cursor, channeldata.Length);

            var result = await Exchange(
                PV3USBCommand.SetChannels,
                PV3CommandResult.OK,
                data,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern: the work happens in Dispose(true), and finalization is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the USB device and the standing subscriptions.
        /// disposed is set on every call, so later calls skip the release, and nulling the list
        /// stops the subscriptions from being disposed twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                this._usbDevice.Dispose();
                if (subscriptions != null)
                {
                    foreach (var sub in subscriptions) sub.Dispose();
                    subscriptions = null;
                }
            }
            this.disposed = true;
        }
        #endregion

        /// <summary>
        /// Asks for the paired-vehicle record, decodes the payload as a length-delimited protobuf
        /// message (a varint length followed by the message bytes), and wraps the result in
        /// PairedVehicle.
        /// </summary>
        public async Task<PairedVehicle> GetPairedDevices()
        {
            var result = await Exchange(
                PV3USBCommand.GetPairedVehicles, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                PairedInfoStructure parsed;
                using (var datastream = new MemoryStream(result.Data))
                {
                    parsed = PairedInfoStructure.Parser.ParseDelimitedFrom(datastream);
                }
                return new PairedVehicle(parsed);
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Opens the device at Path and starts the read thread, which must be running before any
        /// command because replies reach Exchange only through it. The thread is a background
        /// thread, so it does not keep the process alive, and the method returns OK whatever the
        /// device does.
        /// </summary>
        public PV3CommandResult Connect()
        {
            PV3CommandResult toReturn = PV3CommandResult.OK;
            this.USBDevice.Connect(this.Path);
            _readThread = new Thread(ReadThreadProc);
            _readThread.IsBackground = true;
            _readThread.Name = "PV3 USB Read Thread";
            _readThread.Start();
            return toReturn;
        }

        public async Task<Guid> ReadDeviceGUID()
        {
            // Commands wait for replies that the read thread itself delivers, so issuing one from
            // that thread is rejected up front.
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.DeviceGetGuid, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                // Only short payloads are rejected here; new Guid(byte[]) needs exactly 16 bytes
                // and throws ArgumentException for longer ones. The bytes are taken in Guid's own
                // byte order, with the first three fields little-endian.
                if (result.Data.Length < 16)
                {
                    throw new DriverException("Response too short!");
                }

                return new Guid(result.Data);
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Unlike the other readers, it returns the raw reply without checking the status, so the
        /// caller must inspect Result and Data.
        /// </summary>
        public async Task<Pv3Message> ReadChannelInfoData()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.GetChannelInfo, 
                PV3CommandResult.OK, 
                null,
                1000);

            return result;
        }

        public async Task<string> ReadSerialNumber()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.GetSerialNumber, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                // The whole payload is decoded as ASCII without cutting at a NUL or trimming,
                // unlike ParseStructString, so any padding the device sends stays in the string.
                return Encoding.ASCII.GetString(result.Data);
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        public async Task<string> ReadStockCode()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.GetStockcode, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                return Encoding.ASCII.GetString(result.Data);
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        public async Task<byte[]> GetUnlockSeed()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.GetUnlockSeed, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                // The payload is returned as received, with no length check.
                return result.Data;
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// The key bytes are sent unchanged as the payload of the UnlockDevice command. Success is
        /// signalled only by an OK status, and no data is read back.
        /// </summary>
        public async Task UnpairDevice(byte[] key)
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.UnlockDevice, 
                PV3CommandResult.OK, 
                key,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Fire-and-forget: no reply is awaited here, and the answer arrives through the standing
        /// GetVehicleInfo subscription as an OnVehicleInfoGotten event. It goes through SendData
        /// with the 3-byte header, unlike the raw single-byte poll in ReadThreadProc.
        /// </summary>
        public void RequestVehicleInfo()
        {
            SendData(null, PV3USBCommand.GetVehicleInfo, PV3CommandResult.OK);
        }

        public async Task<byte[]> GetFactoryResetSeed()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.GetFactoryResetSeed, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                return result.Data;
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Same exchange shape as UnpairDevice, but with the FactorResetDevice command and the
        /// caller's key as the payload.
        /// </summary>
        public async Task FactoryResetDevice(byte[] key)
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.FactorResetDevice,
                PV3CommandResult.OK,
                key,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Stamps lastChannelStreamTime before raising the event. While channels keep flowing, that
        /// stamp holds off the read thread's vehicle-info polling and keeps Builder_MessageReceived
        /// from resubscribing.
        /// </summary>
        protected virtual void OnPostChannels(PostChannelsEventArgs e)
        {
            lastChannelStreamTime = DateTime.UtcNow;
            var handler = PostChannelsEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Writes one command with its payload. Each packet's third byte is the packet index modulo
        /// 256, so a transfer of more than 256 packets repeats indices, while the init packet
        /// carries the full 32-bit count. A null or empty payload still sends one 3-byte packet
        /// holding only the command, the status and index 0.
        /// </summary>
        private void SendData(byte[] data, PV3USBCommand command, PV3CommandResult status = PV3CommandResult.OK)
        {
            var dataLength = 0;
            if (data != null)
            {
                dataLength = data.Length;
            }

            // Payload is split into chunks of at most 509 bytes because each packet carries a
            // 3-byte header (command, status, index), giving 512 bytes per write. Example: 1000
            // data bytes gives (1000 / 509) = 1 with remainder 491, so 2 packets.
            uint numPackets = (uint)(dataLength / 509);
            if ((dataLength % 509 > 0) || (numPackets == 0))
            {
                numPackets++;
            }
            // Multi-packet transfers are announced first with a 6-byte init packet: command, 0xF0
            // marker, then the packet count as a little-endian 32-bit value.
            // The whole transfer holds the device lock, so the read thread's periodic raw
            // vehicle-info request cannot be written between its packets.
            lock (USBDevice)
            {
                if (numPackets > 1)
                {
                    var init = new byte[6];
                    init[0] = (byte)command;
                    init[1] = (byte)0xF0;
                    init[2] = (byte)(numPackets & 255);
                    init[3] = (byte)((numPackets >> 8) & 255);
                    init[4] = (byte)((numPackets >> 16) & 255);
                    init[5] = (byte)((numPackets >> 24) & 255);
                    USBDevice.Write(init, 1000);
                }
                for (int i = 0; i < numPackets; i++)
                {
                    // Example for 1000 bytes: packet 0 carries bytes 0-508, and packet 1 carries
                    // the remaining 491 bytes from offset 509, so it is 494 bytes long.
                    var offset = 509 * i;
                    var remaining = dataLength - offset;
                    var toSend = remaining <= 509 ? remaining : 509;

                    var packet = new byte[toSend + 3];
                    packet[0] = (byte)command;
                    packet[1] = (byte)status;
                    packet[2] = (byte)(i % 256);

                    if (data != null)
                    {
                        Buffer.BlockCopy(data, offset, packet, 3, toSend);
                    }

                    USBDevice.Write(packet, 1000);
                }
            }
        }

        private PV3CommandResult BuildResponse(
            BlockingCollection<byte[]> responses,
            PV3USBCommand command,
            out byte[] fullResponse)
        {
            PV3CommandResult result = PV3CommandResult.ERR_UNKNOWN;

            using (var stream = new MemoryStream())
            {
                byte[] resp;
                if (responses.TryTake(out resp, 1000))
                {
                    if (resp[0] == (byte)command)
                    {
                        if (resp[1] == 0xF0)
                        {
                            var extPacket = false;
                            uint numPackets = resp[2];
                            if (resp.Length >= 6)
                            {
                                numPackets |= (uint)resp[3] << 8;
                                numPackets |= (uint)resp[4] << 16;
                                numPackets |= (uint)resp[5] << 24;
                                extPacket = true;
                            }
                            uint expectedSeq = 0;
                            while (numPackets > 0)
                            {
                                if (!responses.TryTake(out resp, 1000))
                                {
                                    // Timed out.
                                    break;
                                }
                                uint packetIndex = resp[2];
                                if (extPacket)
                                {
                                    packetIndex |= (uint)resp[3] << 8;
                                    packetIndex |= (uint)resp[4] << 16;
                                    packetIndex |= (uint)resp[5] << 24;
                                }
                                if (expectedSeq != packetIndex)
                                {
                                    // Sequence issue.
                                    break;
                                }
                                stream.Write(resp, extPacket ? 6 : 3, resp.Length - (extPacket ? 6 : 3));
                                expectedSeq++;
                                numPackets--;
                            }
                        }
                        else
                        {
                            stream.Write(resp, 3, resp.Length - 3);
                        }
                    }

                    result = (PV3CommandResult)resp[1];
                    fullResponse = stream.ToArray();
                }
                else
                {
                    fullResponse = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Fire-and-forget: sends JumpToBoot with no payload and waits for no reply.
        /// </summary>
        internal void JumpToBoot()
        {
            SendData(null, PV3USBCommand.JumpToBoot, PV3CommandResult.OK);
        }

        public async Task<Version> GetFirmwareVersion()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.GetDeviceInfo, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }

                // The reply holds four unsigned 16-bit values read with BitConverter in host byte
                // order. On a little-endian host, bytes 01 00 02 00 05 00 03 00 give major 1,
                // minor 2, ecuType 5 and patch 3, so the Version is 1.2.5.3. Bytes past the eighth
                // are ignored.
                if (result.Data.Length >= 8)
                {
                    var major = BitConverter.ToUInt16(result.Data, 0);
                    var minor = BitConverter.ToUInt16(result.Data, 2);
                    var ecuType = BitConverter.ToUInt16(result.Data, 4);
                    var patch = BitConverter.ToUInt16(result.Data, 6);
                    return new Version(major, minor, ecuType, patch);
                }
                else
                {
                    throw new DriverException("Invalid data length returned from device");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Sends RequestFlash with no payload. SendWriteEcuCommandAsync uses the same command with
        /// a file payload and returns the status instead of throwing.
        /// </summary>
        public async Task RequestFlash()
        {
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.RequestFlash, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }

        }

        /// <summary>
        /// Sends the whole firmware image in one multi-packet transfer and allows 5 s for the
        /// device to acknowledge it. It then reports UpdateProgress messages through
        /// progressDelegate until an Event message whose first data byte is 3 arrives, and a non-OK
        /// status on that event throws DriverException.
        /// </summary>
        public async Task FlashFile(byte[] fileBytes, PV3ProgressDelegate progressDelegate)
        {
            // If we're on the USB read thread, that's a problem
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var firmwareResult = await Exchange(
                PV3USBCommand.FlashFile,
                PV3CommandResult.OK,
                fileBytes,
                5000);

            if (firmwareResult != null)
            {
                if (firmwareResult.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {firmwareResult.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
            
            // The progress subscription is disposed once the flash completes or fails, as in
            // WriteECU; until then a gap of over 10 s between progress messages ends in an unhandled OnError.
            using var progressSubscription = this.MessageReceived
                .Where((Pv3Message m) => m.Command == PV3USBCommand.UpdateProgress)
                .Timeout(TimeSpan.FromSeconds(10))
                .Subscribe((p) =>
                {
                    int percent = 0;
                    ECU_OPERATION operation = ECU_OPERATION.UNKNOWN;
                    string message = null;

                    // Payloads shorter than the 9-byte progress struct leave percent at 0 and
                    // operation UNKNOWN. Payloads of 9 or 10 bytes use the plain form, and 11 or
                    // more use the form with a string length, whose text starts at byte 11.
                    if (p.Data.Length >= Marshal.SizeOf<PV3_ECU_FLASH_PROGRESS>())
                    {
                        if (p.Data.Length >= Marshal.SizeOf<PV3_ECU_FLASH_PROGRESS_WITH_STRING>())
                        {
                            var flashProgress = bytesToStruct<PV3_ECU_FLASH_PROGRESS_WITH_STRING>(p.Data);
                            if (flashProgress.stringLength > 0)
                            {
                                message = Encoding.ASCII.GetString(
                                    p.Data, 
                                    Marshal.SizeOf<PV3_ECU_FLASH_PROGRESS_WITH_STRING>(), 
                                    (int)flashProgress.stringLength);
                            }
                            // Example: currentProgress 50 of totalProgress 200 gives 0.25 x 100 =
                            // 25 percent. The float result is truncated toward zero, so 99.9
                            // becomes 99.
                            percent = (int)(((float)flashProgress.currentProgress / (float)flashProgress.totalProgress) * 100.0f);
                            operation = flashProgress.operation;
                        }
                        else
                        {
                            var flashProgress = bytesToStruct<PV3_ECU_FLASH_PROGRESS>(p.Data);
                            percent = (int)(((float)flashProgress.currentProgress / (float)flashProgress.totalProgress) * 100.0f);
                            operation = flashProgress.operation;
                        }
                    }
                    progressDelegate?.Invoke(percent, operation, message);
                });

            // Only the status of this Event message decides success; its data beyond the first
            // byte is not read.
            Pv3Message flashStatus = (await this.MessageReceived
                .Where((Pv3Message m) => m.Command == PV3USBCommand.Event && m.Data.Length > 0 && m.Data[0] == 3)
                .FirstAsync());

            if (flashStatus.Result != PV3CommandResult.OK)
            {
                throw new DriverException("Flash did not complete successfully.");
            }
        }

        /// <summary>
        /// Marshals the start of a byte array into a sequential-layout struct. The array is pinned
        /// so the garbage collector cannot move it while PtrToStructure reads from its address, and
        /// the handle is freed even if marshalling throws. Only the first SizeOf(T) bytes are read,
        /// and a shorter array throws ArgumentException.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static T bytesToStruct<T>(byte[] data) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            if (size <= data.Length)
            {
                var gcHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    return (T)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(T));
                }
                finally
                {
                    gcHandle.Free();
                }
            }
            else
            {
                throw new ArgumentException(
                    $"Supplied data buffer is too small to marshal '{typeof(T).Name}'. Needed {size} bytes, but buffer is {data.Length} bytes long.");
            }
        }

        /// <summary>
        /// Pack=1 gives a 9-byte layout: operation as one byte at offset 0, currentProgress at
        /// offset 1 and totalProgress at offset 5.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct PV3_ECU_FLASH_PROGRESS
        {
            [MarshalAs(UnmanagedType.U1)]
            public ECU_OPERATION operation;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 currentProgress;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 totalProgress;
        }

        /// <summary>
        /// The same 9 bytes followed by a 2-byte stringLength at offset 9, making 11 bytes. When
        /// stringLength is non-zero, the progress text follows immediately at offset 11.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct PV3_ECU_FLASH_PROGRESS_WITH_STRING
        {
            [MarshalAs(UnmanagedType.U1)]
            public ECU_OPERATION operation;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 currentProgress;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 totalProgress;
            [MarshalAs(UnmanagedType.U2)]
            public UInt16 stringLength;
        }

        /// <summary>
        /// Writes a tune file to the ECU through the device. Both event waits are set up before the
        /// command is sent, so an early start (Event byte 2) or completion (Event byte 3) is
        /// captured and replayed. Busy replies are retried every 500 ms until the device accepts;
        /// the method then waits up to 120 s for the start event and follows progress until the
        /// completion event.
        /// </summary>
        public async Task WriteECU(byte[] fileData, string filename, PV3ProgressDelegate progressDelegate)
        {
            // Setup subscriptions first
            var flashStartedPlay = this.MessageReceived.Where((Pv3Message m) => m.Command == PV3USBCommand.Event && m.Data.Length > 0 && m.Data[0] == 2).Take(1).Replay(1).RefCount();
            var flashCompletePlay = this.MessageReceived.Where((Pv3Message m) => m.Command == PV3USBCommand.Event && m.Data.Length > 0 && m.Data[0] == 3).Take(1).Replay(1).RefCount();

            IDisposable resultSubscription = flashStartedPlay.Subscribe((i) => { });
            IDisposable resultSubscription2 = flashCompletePlay.Subscribe((i) => { });
            try
            {
                PV3CommandResult result = PV3CommandResult.ERR_UNKNOWN;
                do
                {
                    result = await this.SendWriteEcuCommandAsync(fileData, filename);
                    if (result == PV3CommandResult.DEVICE_BUSY_TRY_AGAIN_LATER)
                    {
                        // Thread.Sleep blocks whichever thread runs this continuation for 500 ms,
                        // and the loop repeats for as long as the device answers busy.
                        System.Threading.Thread.Sleep(500);
                    }
                } while (result == PV3CommandResult.DEVICE_BUSY_TRY_AGAIN_LATER);

                if (result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Failed to write ECU: {result}");
                }

                // Timeout throws TimeoutException if the start event has not been seen within 120
                // s; because of Replay, an event that came before this await still counts.
                await flashStartedPlay.Timeout(TimeSpan.FromSeconds(120));

                progressDelegate?.Invoke(0, ECU_OPERATION.READING, "Write started!");

                // Progress is reported only between the start and completion events; leaving the
                // using block disposes the progress subscription.
                using (SubscribeToProgress(progressDelegate, this.MessageReceived))
                {
                    var flashCompletedResult = await flashCompletePlay.FirstAsync();
                    if (flashCompletedResult.Result == PV3CommandResult.OK)
                    {
                        progressDelegate?.Invoke(100, ECU_OPERATION.READING, "ECU write completed!");
                    }
                    else
                    {
                        throw new DriverException("ECU write failed!");
                    }
                }
            }
            finally
            {
                resultSubscription.Dispose();
                resultSubscription2.Dispose();
            }
        }


        /// <summary>
        /// Builds the write payload: a header of a 4-byte header size, a type byte of 1, the 4-byte
        /// file length, the 2-byte filename length and the ASCII filename, followed by the file
        /// bytes. Example: filename "a.bin" gives a header of 4 + 1 + 4 + 2 + 5 = 16 bytes, so a
        /// 1000-byte file yields a 1016-byte payload. The status is returned rather than thrown so
        /// WriteECU can retry on busy, while a missing reply throws.
        /// </summary>
        private async Task<PV3CommandResult> SendWriteEcuCommandAsync(byte[] fileData, string filename)
        {
            var filenameBytes = Encoding.ASCII.GetBytes(filename);
            var commandDataSize = sizeof(UInt32) + 1 + sizeof(UInt32) + sizeof(UInt16) + filenameBytes.Length;

            byte[] data = new byte[commandDataSize + fileData.Length];
            int idx = 0;
            BitConverter.GetBytes((uint)commandDataSize).CopyTo(data, PostInc(ref idx, sizeof(UInt32)));
            data[idx++] = 1;
            BitConverter.GetBytes((uint)fileData.Length).CopyTo(data, PostInc(ref idx, sizeof(UInt32)));
            BitConverter.GetBytes((ushort)filenameBytes.Length).CopyTo(data, PostInc(ref idx, sizeof(UInt16)));
            filenameBytes.CopyTo(data, PostInc(ref idx, filenameBytes.Length));
            fileData.CopyTo(data, PostInc(ref idx, fileData.Length));

            var result = await Exchange(
                PV3USBCommand.RequestFlash, 
                PV3CommandResult.OK, 
                data, 
                20000);

            if (result == null)
            {
                throw new DriverException("No response from device!");
            }
            return result.Result;
        }

        /// <summary>
        /// Returns the index before advancing it by count. Example: idx 0 with count 4 returns 0
        /// and leaves idx at 4, so each field is copied to its own start and idx ends just past it.
        /// </summary>
        private static int PostInc(ref int i, int count)
        {
            var toReturn = i;
            i = i + count;
            return toReturn;
        }

        /// <summary>
        /// Reads the ECU contents as a tune-file blob. Waits are set up first for Event byte 0
        /// (read started), Event byte 1 (read completed) and the TransmitBlob message, then ReadEcu
        /// is sent, retrying every 500 ms while the device is busy. After the completion event, the
        /// blob message is awaited for up to 15 s and parsed. Cancellation is checked only between
        /// these steps, not during the waits.
        /// </summary>
        public async Task<Pv3Blob> ReadECU(PV3ProgressDelegate progressDelegate, System.Threading.CancellationToken cancel)
        {
            // If we're on the USB read thread, that's a problem
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }

            // Setup subscriptions first
            var flashStartedPlay = this.MessageReceived.Where((Pv3Message m) => m.Command == PV3USBCommand.Event && m.Data.Length > 0 && m.Data[0] == 0).Take(1).Replay(1).RefCount();
            var flashCompletePlay = this.MessageReceived.Where((Pv3Message m) => m.Command == PV3USBCommand.Event && m.Data.Length > 0 && m.Data[0] == 1).Take(1).Replay(1).RefCount();
            var blobReadPlay = this.MessageReceived.Where((Pv3Message m) => m.Command == PV3USBCommand.TransmitBlob).Take(1).Replay(1).RefCount();

            IDisposable resultSubscription = flashStartedPlay.Subscribe((i) => { });
            IDisposable resultSubscription2 = flashCompletePlay.Subscribe((i) => { });
            IDisposable resultSubscription3 = blobReadPlay.Subscribe((i) => { });
            try
            {
                progressDelegate?.Invoke(0, ECU_OPERATION.READING, "Preparing device...");

                PV3CommandResult result;
                string writeStatusMessage = null;
                do
                {
                    // Each attempt allows the device 5 s to answer.
                    var packet = await this.Exchange(PV3USBCommand.ReadEcu, PV3CommandResult.OK, null, 5000);
                    if (packet == null)
                    {
                        throw new DriverException("No Response from Device!");
                    }
                    // The reply text is kept so that a refusal can be reported with the device's
                    // own message in the exception.
                    writeStatusMessage = Encoding.ASCII.GetString(packet.Data);
                    result = packet.Result;
                    if (packet.Result == PV3CommandResult.DEVICE_BUSY_TRY_AGAIN_LATER)
                    {
                        Thread.Sleep(500);
                    }
                    cancel.ThrowIfCancellationRequested();
                } while (result == PV3CommandResult.DEVICE_BUSY_TRY_AGAIN_LATER);

                if (result == PV3CommandResult.OK)
                {
                    cancel.ThrowIfCancellationRequested();
                    // Allows only 10 s for the read to start, compared with 120 s for a write in
                    // WriteECU.
                    await flashStartedPlay.Timeout(TimeSpan.FromSeconds(10));

                    progressDelegate?.Invoke(0, ECU_OPERATION.READING, "Read started!");
                    cancel.ThrowIfCancellationRequested();

                    using (SubscribeToProgress(progressDelegate, this.MessageReceived))
                    {
                        var flashCompletedResult = await flashCompletePlay.FirstAsync();
                        if (flashCompletedResult.Result == PV3CommandResult.OK)
                        {
                            progressDelegate?.Invoke(100, ECU_OPERATION.READING, "ECU read completed!");
                        }
                        else
                        {
                            throw new DriverException("ECU read failed!");
                        }
                    }
                }
                else
                {
                    throw new DriverException($"Unable to start read: {result}, \"{writeStatusMessage}\"");
                }

                cancel.ThrowIfCancellationRequested();
                progressDelegate?.Invoke(100, ECU_OPERATION.READING, "Reading tunefile from PV3...");
                // The blob may already have arrived during the read, and blobReadPlay replays it,
                // so the 15 s limit only matters if it has not.
                var readTimeout = blobReadPlay.Timeout(TimeSpan.FromSeconds(15));
                var packetResult = await readTimeout;
                if (packetResult.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Device returned negative status while reading tunefile from device: {packetResult.Result}");
                }
                // Offset 0 means the blob header starts at the first byte of the TransmitBlob
                // payload.
                return ParseBlob(packetResult.Data, 0);
            }
            finally
            {
                resultSubscription.Dispose();
                resultSubscription2.Dispose();
                resultSubscription3.Dispose();
            }
        }

        /// <summary>
        /// Parses the layout that SendWriteEcuCommandAsync writes: header size, type byte, blob
        /// size, filename length and filename. The data starts at offset plus the header size, not
        /// right after the filename. Example: a header size of 16 and a blob size of 1024 need at
        /// least 1040 bytes past offset, and fewer throws IndexOutOfRangeException.
        /// </summary>
        private static Pv3Blob ParseBlob(byte[] data, int offset)
        {
            int cursor = 0;

            var sublength = BitConverter.ToUInt32(data, offset); 
            cursor += sizeof(UInt32);

            PV3_COMMAND_TYPE type = (PV3_COMMAND_TYPE)data[offset+cursor];
            cursor += 1;

            var blobsize = BitConverter.ToUInt32(data, offset + cursor);
            cursor += sizeof(UInt32);

            var filenameLen = BitConverter.ToUInt16(data, offset + cursor);
            cursor += sizeof(UInt16);

            var filename = Encoding.ASCII.GetString(data, offset + cursor, filenameLen);

            var toReturn = new Pv3Blob();
            toReturn.Filename = filename;

            // The check counts the bytes after the header. int minus uint is computed as long
            // here, so a header size larger than the array makes the left side negative, which
            // also throws.
            if ((data.Length - offset - sublength) < blobsize)
            {
                throw new IndexOutOfRangeException("Data returned from read blob less than indicated blob size!");
            }
            toReturn.Data = new byte[(int)blobsize];
            // [HEADER][TYPE1][LENGTH4][][][][][FN LENGTH][FILENAME][DATA]
            Buffer.BlockCopy(data, (int)(offset + sublength), toReturn.Data, 0, toReturn.Data.Length);
            return toReturn;
        }

        /// <summary>
        /// Subscribe to flash progress and invoke the callback.
        /// </summary>
        /// <param name="pd"></param>
        /// <param name="messageReceived"></param>
        /// <returns></returns>
        private static IDisposable SubscribeToProgress(PV3ProgressDelegate pd, IObservable<Pv3Message> messageReceived)
        {
            // Same decoding as the progress handler in FlashFile, except that the allowed gap
            // between progress messages is 60 s. The caller owns the returned subscription and
            // ends it by disposing it.
            var progressSub = messageReceived
                .Where((Pv3Message m) => m.Command == PV3USBCommand.UpdateProgress)
                .Timeout(TimeSpan.FromSeconds(60))
                .Subscribe((p) =>
                {
                    int percent = 0;
                    ECU_OPERATION operation = ECU_OPERATION.UNKNOWN;
                    string message = null;

                    if (p.Data.Length >= Marshal.SizeOf<PV3_ECU_FLASH_PROGRESS>())
                    {
                        if (p.Data.Length >= Marshal.SizeOf<PV3_ECU_FLASH_PROGRESS_WITH_STRING>())
                        {
                            var flashProgress = bytesToStruct<PV3_ECU_FLASH_PROGRESS_WITH_STRING>(p.Data);
                            if (flashProgress.stringLength > 0)
                            {
                                message = Encoding.ASCII.GetString(p.Data, Marshal.SizeOf<PV3_ECU_FLASH_PROGRESS_WITH_STRING>(), (int)flashProgress.stringLength);
                            }
                            percent = (int)(((float)flashProgress.currentProgress / (float)flashProgress.totalProgress) * 100.0f);
                            operation = flashProgress.operation;
                        }
                        else
                        {
                            var flashProgress = bytesToStruct<PV3_ECU_FLASH_PROGRESS>(p.Data);
                            percent = (int)(((float)flashProgress.currentProgress / (float)flashProgress.totalProgress) * 100.0f);
                            operation = flashProgress.operation;
                        }
                    }
                    if (pd != null)
                    {
                        pd?.Invoke(percent, operation, message);
                    }
                });
            return progressSub;
        }

        /// <summary>
        /// Changes pairing to the provided vin and ecu sn.  This is used when PV3 is upgrading a pair
        /// to a VIN.
        /// </summary>
        /// <param name="vin">The VIN to store.</param>
        /// <param name="ecuSn">The ECU serial number to store.</param>
        /// <param name="tuneCompat">The device tune compat to store.</param>
        /// <param name="checksumCompat">The device checksum compat to store.</param>
        /// <returns></returns>
        public async Task<PV3CommandResult> SetPairInfo(string vin, string ecuSn, string tuneCompat, string checksumCompat)
        {
            // The limits are in characters; ASCII encodes one byte per character, so each value
            // fits its 32-byte slot.
            if (vin != null && vin.Length > 32) throw new ArgumentOutOfRangeException(nameof(vin), "Length cannot exceed 32 characters.");
            if (ecuSn != null && ecuSn.Length > 32) throw new ArgumentOutOfRangeException(nameof(ecuSn), "Length cannot exceed 32 characters.");
            if (tuneCompat != null && tuneCompat.Length > 32) throw new ArgumentOutOfRangeException(nameof(tuneCompat), "Length cannot exceed 32 characters.");
            if (checksumCompat != null && checksumCompat.Length > 32) throw new ArgumentOutOfRangeException(nameof(checksumCompat), "Length cannot exceed 32 characters.");

            // The slots sit at offsets 0, 32, 64 and 96 of a zeroed 128-byte payload, so shorter
            // values are NUL-padded.
            var data = new byte[32 * 4];
            Encoding.ASCII.GetBytes(vin).CopyTo(data, 0);
            Encoding.ASCII.GetBytes(ecuSn).CopyTo(data, 32);
            Encoding.ASCII.GetBytes(tuneCompat).CopyTo(data, 64);
            Encoding.ASCII.GetBytes(checksumCompat).CopyTo(data, 96);

            var response = await Exchange(PV3USBCommand.SetPairInfo, PV3CommandResult.OK, data, 5000);
            // The status is returned to the caller instead of being turned into an exception.
            return response.Result;
        }

        /// <summary>
        /// Asks the device to pair with the vehicle it is connected to; only an OK status counts as
        /// success.
        /// </summary>
        public async Task PairToConnectedVehicle()
        {
            // If we're on the USB read thread, that's a problem
            if (Thread.CurrentThread == _readThread)
            {
                throw new InvalidOperationException("Do not call PV3 public facing commands from the read thread!");
            }
            var result = await Exchange(
                PV3USBCommand.PairToConnectedVehicle, 
                PV3CommandResult.OK, 
                null,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }

        /// <summary>
        /// Sends the production-info blob unchanged as the UpdateProductionInfo payload, which
        /// SendData splits into packets as needed, and allows 1 s for the acknowledgement.
        /// </summary>
        public async Task WriteProductionInfo(byte[] productionInfoBlob)
        {
            var result = await Exchange(
                PV3USBCommand.UpdateProductionInfo,
                PV3CommandResult.OK,
                productionInfoBlob,
                1000);

            if (result != null)
            {
                if (result.Result != PV3CommandResult.OK)
                {
                    throw new DriverException($"Negative response from device: {result.Result}");
                }
            }
            else
            {
                throw new DriverException("No Response from Device!");
            }
        }
    }
}
