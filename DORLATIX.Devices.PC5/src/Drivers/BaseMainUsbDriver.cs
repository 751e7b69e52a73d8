/*
 * Implements the driver for a PC5 device's Main program over USB. Each request method builds a
 * UsbV3Message with a random route and a command code, then sends it with Communication.Exchange,
 * keyed on route and command, and waits a fixed number of milliseconds for the reply. Most calls
 * run inside Retry(3, ...) and throw DriverException on a missing reply. The stream configuration
 * calls and GetChannelStatus make a single exchange. Unsolicited Stream0 and Stream1 messages
 * arrive through the MessageReceived subscription made in the constructor and are passed to the
 * device. OnDisposingManaged removes that subscription and the optional CAN pass-through.
 */
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Comms.UsbV3;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DORLATIX.Devices.PC5.Drivers
{
    /// <summary>
    /// 
    /// </summary>
    [DisplayName("PC5 USB Main")]
    [Description("Provides device communications support for the Main program of PC5 family devices over a USB connection")]
    public class BaseMainUsbDriver : BaseUsbDriver, IDeviceDriver<UsbV3>
    {
        /// <summary>
        /// The lock is static, so FRAM writes from every instance of this driver in the process are
        /// serialized, not just writes on one connection.
        /// </summary>
        private static readonly object writeSyncRoot = new object();
        private readonly object streamConfigSync = new object();
        private StreamStatus? streamStatus = null;
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="device"></param>
        /// <param name="path"></param>
        /// <param name="canPass"></param>
        public BaseMainUsbDriver(BaseDevice device, string path, bool canPass) : base(device, path)
        {
            // The CAN pass-through is created only when requested; otherwise can stays null, and
            // disposal checks for that before disposing.
            if (canPass)
            {
                can = new CanPass(Communication, device.ID);
            }
            DriverMode = DeviceDriverMode.Main;
            // This handler is removed again in OnDisposingManaged; without that, the communication
            // object would keep invoking a disposed driver.
            Communication.MessageReceived += Communication_MessageReceived;
        }

        /// <summary>
        /// Holds the CanPass built on the same Communication with the device's ID, or null when
        /// canPass was false.
        /// </summary>
        private CanPass can;

        #region Methods

        private void Communication_MessageReceived(object sender, Comms.MessageReceivedEventArgs<UsbV3Message> e)
        {
            // Stream data is forwarded only when the owning device is a BaseDevice; for any other
            // device type, incoming messages are ignored here.
            BaseDevice baseDevice = Device as BaseDevice;
            if (baseDevice != null)
            {
                foreach (UsbV3Message message in e.Messages)
                {
                    // Only the two stream commands are acted on in this handler, and every other
                    // command code falls through the switch untouched.
                    switch ((MainUsbCommand)message.Command)
                    {
                        case MainUsbCommand.Stream0:
                            baseDevice.HandleStreamData(StreamID.Stream0, message.Data, message.Timestamp);
                            break;
                        case MainUsbCommand.Stream1:
                            baseDevice.HandleStreamData(StreamID.Stream1, message.Data, message.Timestamp);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void OnDisposingManaged()
        {
            // Base cleanup runs first, then the handler is detached, then the CAN pass-through is
            // disposed and nulled so a second call skips it.
            base.OnDisposingManaged();
            Communication.MessageReceived -= Communication_MessageReceived;
            if (can != null)
            {
                can.Dispose();
                can = null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        protected override void WriteFramMemory(uint address, byte[] data)
        {
            // 475 bytes is the largest payload accepted; with the 6-byte header, a full write
            // makes a 481-byte message body.
            int limit = 475;
            if (data.Length <= limit)
            {
                UsbV3Message request;
                // The lock is held across building the message and all retry attempts, so another
                // write cannot interleave with this one.
                lock (writeSyncRoot)
                {
                    // Body layout is address in bytes 0 to 3, length as ushort in bytes 4 to 5,
                    // then the data from byte 6. Convert.ToUInt16 cannot overflow because the
                    // length is at most 475.
                    request = new UsbV3Message(6 + data.Length);
                    request.Route = UsbV3Message.RandomRoute();
                    request.Command = (short)MainUsbCommand.WriteFramMemory;
                    BitConverter.GetBytes(address).CopyTo(request.Data, 0);
                    BitConverter.GetBytes(Convert.ToUInt16(data.Length)).CopyTo(request.Data, 4);
                    data.CopyTo(request.Data, 6);

                    // Every attempt resends the same request object, so the route and listener key
                    // stay the same across attempts.
                    Retry(3, delegate
                    {
                        UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 1250);
                        if (response != null)
                        {
                            // A reply whose first byte is non-zero is treated as a refusal by the
                            // device.
                            if (response.Data[0] != 0)
                            {
                                throw new DriverException(DisplayName, "WriteMemory", "Device response was NAK.");
                            }
                        }
                        else
                        {
                            throw new DriverException(DisplayName, "WriteMemory", "No response from device");
                        }
                    });
                }
            }
            else
            {
                throw new DriverException(DisplayName, "WriteMemory", string.Format("Length must be less than or equal to '{0}'.", limit));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override FirmwareInfo ReadFirmwareInfo()
        {
            FirmwareInfo retVal = new FirmwareInfo();
            UsbV3Message request;

            request = new UsbV3Message(0);
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.ReadFirmwareInfo;

            Retry(3, delegate
            {
                // Uses a 250 ms wait, shorter than the 500 ms used by most other requests here.
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 250);
                if (response != null)
                {
                    // The 8-byte reply holds the version bytes in reverse order and then an Int32.
                    // Example: bytes 04 03 02 01 give Version(1, 2, 3, 4), and bytes 4 to 7 become
                    // SoftwareCompatibility.
                    if (response.Data.Length == 8)
                    {
                        byte[] data = response.Data;
                        retVal.FirmwareVersion = new Version(data[3], data[2], data[1], data[0]);
                        retVal.SoftwareCompatibility = BitConverter.ToInt32(data, 4);
                    }
                    else
                    {
                        throw new DriverException(DisplayName, "ReadFirmwareInfo", "Invalid response length from device");
                    }
                }
                else
                {
                    throw new DriverException(DisplayName, "ReadFirmwareInfo", "No response from device");
                }
            });
            // retVal is filled in by the delegate through the closure; if no attempt succeeds, its
            // properties keep their default values.
            return retVal;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public override DeviceChannelStatus[] GetChannelStatus(DeviceChannelID[] ids)
        {
            // With an empty id array, nothing is sent and the empty result array is returned.
            DeviceChannelStatus[] retVal = new DeviceChannelStatus[ids.Length];
            if (ids.Length > 0)
            {
                // Build the request
                UsbV3Message request = new UsbV3Message(ids.Length);
                request.Route = UsbV3Message.RandomRoute();
                request.Command = (short)MainUsbCommand.GetChannelStatus;
                for (int idx = 0; idx < ids.Length; idx++)
                {
                    // Each channel id is sent as one byte, so the request body is one byte per
                    // requested channel, in request order.
                    request.Data[idx] = (byte)ids[idx];
                }

                // Send it and wait for the response
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request), 500);
                if (response != null)
                {
                    // Parse the response
                    int size = DeviceChannelStatus.GetResponseSize(ids);
                    if (response.Data.Length == size)
                    {
                        // pos walks the reply in the same order as ids, and each case advances it
                        // by that type's width in bytes.
                        int pos = 0;
                        for (int idx = 0; idx < ids.Length; idx++)
                        {
                            float value = 0;
                            DeviceChannelType type = DeviceChannelStatus.GetChannelType(ids[idx]);
                            // A type not listed here leaves value at 0 and pos unchanged, so the
                            // next channel is read from the same offset.
                            switch (type)
                            {
                                case DeviceChannelType.U8:
                                case DeviceChannelType.S8:
                                    // S8 is read as a signed byte, so a raw 0xFF becomes -1
                                    // rather than 255.
                                    value = type == DeviceChannelType.S8 ? (sbyte)response.Data[pos] : (int)response.Data[pos];
                                    pos += 1;
                                    break;
                                case DeviceChannelType.U16:
                                    value = BitConverter.ToUInt16(response.Data, pos);
                                    pos += 2;
                                    break;
                                case DeviceChannelType.S16:
                                    value = BitConverter.ToInt16(response.Data, pos);
                                    pos += 2;
                                    break;
                                case DeviceChannelType.U32:
                                    value = BitConverter.ToUInt32(response.Data, pos);
                                    pos += 4;
                                    break;
                                case DeviceChannelType.S32:
                                    value = BitConverter.ToInt32(response.Data, pos);
                                    pos += 4;
                                    break;
                            }

                            // The device sends scaled integers. Example: raw 1234 with precision 2
                            // becomes 12.34, and an S16 of -1000 with precision 1 becomes -100.0.
                            int precision = DeviceChannelStatus.GetChannelPrecision(ids[idx]);
                            if (precision > 0)
                            {
                                value = (float)Math.Round(value / Math.Pow(10, precision), precision);
                            }

                            // Every status from one call carries the same reply timestamp.
                            retVal[idx] = new DeviceChannelStatus(ids[idx], response.Timestamp, value);
                        }
                    }
                    else
                    {
                        throw new DriverException(DisplayName, "GetChannelStatus", "Invalid response length from device");
                    }
                }
                else
                {
                    throw new DriverException(DisplayName, "GetChannelStatus", "No response from device");
                }
            }
            return retVal;
        }

        /// <summary>
        /// 
        /// </summary>
        public override void RunBootApplication()
        {
            UsbV3Message request;

            // Send the request, but don't wait for a response
            request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.RunBootApplication;
            // The 10 ms wait means the reply is effectively not awaited, and the result of
            // Exchange is discarded.
            Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 10);

            // Uninstall so that the Mains driver won't receive a disconnect command
            Device.UninstallDriver(Path);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool EnterEditMode()
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.EnterEditMode;

            Retry(3, delegate
            {
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

                if (response != null)
                {
                    // Success needs a 1-byte reply equal to 0. A missing reply does not throw
                    // here, unlike ExitEditMode, so the method simply returns false.
                    if (response.DataLength == 1 && response.Data[0] == 0)
                    {
                        success = true;
                    }
                }
            });
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool ExitEditMode()
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.ExitEditMode;

            Retry(3, delegate
            {
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

                if (response != null)
                {
                    // A reply with any other length or value returns false without throwing; only
                    // a missing reply throws.
                    if (response.DataLength == 1 && response.Data[0] == 0)
                    {
                        success = true;
                    }
                }
                else
                {
                    throw new DriverException(DisplayName, "ExitEditMode", "No response from device");
                }
            });
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool UpdateDevice()
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.UpdateDevice;

            Retry(3, delegate
            {
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

                if (response != null)
                {
                    // Success is a 4-byte reply whose Int32 value is 0; any other reply returns
                    // false without throwing.
                    if (response.DataLength == 4 && BitConverter.ToInt32(response.Data, 0) == 0)
                    {
                        success = true;
                    }
                }
                else
                {
                    throw new DriverException(DisplayName, "UpdateDevice", "No response from device");
                }
            });
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override byte[] GetActiveErrorList()
        {
            byte[] retVal = null;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.GetActiveErrors;

            Retry(3, delegate
            {
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

                if (response != null)
                {
                    // Only a 44-byte reply is returned, as its raw byte array; a reply of any
                    // other length makes the method return null.
                    if (response.DataLength == 44)
                    {
                        retVal = response.Data;
                    }
                }
                else
                {
                    throw new DriverException(DisplayName, "GetActiveErrorList", "No response from device");
                }
            });
            return retVal;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool ClearErrors()
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.ClearErrors;

            Retry(3, delegate
            {
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

                if (response != null)
                {
                    // Uses the same 4-byte zero-status rule as UpdateDevice.
                    if (response.DataLength == 4 && BitConverter.ToInt32(response.Data, 0) == 0)
                    {
                        success = true;
                    }
                }
                else
                {
                    throw new DriverException(DisplayName, "ClearErrors", "No response from device");
                }
            });
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="config"></param>
        /// <param name="streamID"></param>
        /// <returns></returns>
        public override bool WriteStreamConfig(PCVStreamConfig config, StreamID streamID)
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.StreamConfigSet;

            // Body is the stream ID as a 2-byte ushort followed by the serialized config, with a
            // single exchange and no retry.
            byte[] configBytes = config.ToBytes();
            request.Data = new byte[2 + configBytes.Length];

            BitConverter.GetBytes((ushort)streamID).CopyTo(request.Data, 0);
            configBytes.CopyTo(request.Data, 2);

            UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

            if (response != null)
            {
                if (response.DataLength == 1)
                {
                    // The 1-byte reply is a stream status code, and only code 0 counts as success;
                    // a missing reply returns false.
                    StreamStatus status = (StreamStatus)(response.Data[0]);
                    if ((byte)status == 0)
                        success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="streamID"></param>
        /// <param name="configWasRead"></param>
        /// <param name="config"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public override bool ReadStreamConfig(StreamID streamID, out bool configWasRead, out PCVStreamConfig config, out StreamStatus status)
        {
            bool success = false;
            // The out values start at these defaults; this method never assigns config or
            // configWasRead again, so they stay null and false.
            config = null;
            status = StreamStatus.USB_STREAM_OK;
            configWasRead = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.StreamConfigGet;
            request.Data = BitConverter.GetBytes((ushort)streamID);

            UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

            if (response != null)
            {
                if (response.DataLength == 1)
                {
                    status = (StreamStatus)(response.Data[0]);

                    // success means only that a 1-byte status came back; the caller must check
                    // status to learn whether the stream is OK.
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public override bool SetBoardId(Guid guid, byte id)
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.SetBoardId;

            // Body is 20 bytes: the 16 bytes from Guid.ToByteArray, then the id widened to Int32.
            byte[] data = new byte[16 + 4];

            /*
             * Setup the command message
             */
            Array.Copy(guid.ToByteArray(), 0, data, 0, 16);
            // BitConverter uses host byte order, so on a little-endian host the id is byte 16 and
            // bytes 17 to 19 are zero.
            Array.Copy(BitConverter.GetBytes((int)id), 0, data, 16, 4);

            request.Data = data;

            /*
             * Send the Device id message to the Device
             */
            UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

            if (response != null)
            {
                if (response.DataLength == 1)
                {
                    if (response.Data[0] == 0)
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool SuspendStreaming(StreamID streamID)
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.StreamStop;
            // The stream ID is the whole 2-byte body; a 1-byte reply of 0 means the stream
            // stopped.
            request.Data = BitConverter.GetBytes((ushort)streamID);

            UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

            if (response != null)
            {
                if (response.DataLength == 1)
                {
                    if (response.Data[0] == 0)
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool ResumeStreaming(StreamID streamID)
        {
            bool success = false;

            UsbV3Message request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.StreamStart;
            // Mirrors SuspendStreaming with the StreamStart command, and success needs the same
            // 1-byte zero reply.
            request.Data = BitConverter.GetBytes((ushort)streamID);

            UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);

            if (response != null)
            {
                if (response.DataLength == 1)
                {
                    if (response.Data[0] == 0)
                    {
                        success = true;
                    }
                }
            }
            return success;
        }
        #endregion
    }
}
