/*
 * Drives a PC5-family bootloader over USB. Each operation builds a UsbV3Message with a fresh
 * random route and a command ID, sends it through Communication.Exchange, and waits for the reply
 * matched by route and command. Reset, erase and flash-write run through Retry with a delegate
 * that throws DriverException on a missing, malformed or NAK reply. Starting the main application
 * is a single exchange whose reply is not checked. Flash writes are capped at 4096 bytes per
 * message and serialized by a lock shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Comms.UsbV3;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Diagnostics;

namespace DORLATIX.Devices.PC5.Drivers
{
    [DisplayName("PC5 USB Boot")]
    [Description("Provides device communications support for the Boot program of PC5 family devices over a USB connection")]
    public class BaseBootUsbDriver : BaseUsbDriver, IDeviceDriver<UsbV3>
    {
        /// <summary>
        /// Because this is static, writes from every driver instance in the process are serialized,
        /// not just the writes of one device.
        /// </summary>
        private static readonly object writeSyncRoot = new object();    

        public BaseBootUsbDriver(IDevice device, string path)
            : base(device, path)
        {
            // Marks this driver as talking to the bootloader, not to the main application.
            DriverMode = DeviceDriverMode.Bootloader;       
        }

        /// <summary>
        /// Sends the encryption type as one byte; Convert.ToByte throws OverflowException for
        /// values outside 0..255 before anything is sent.
        /// </summary>
        public override bool ResetHashCode(int encryptionType)          
        {
            var success = false;

            var request = new UsbV3Message(1);
            // The random route together with the command forms the listener key, so the reply is
            // paired with this request and not with another one.
            request.Route = UsbV3Message.RandomRoute();                 
            request.Command = (short)CommandID.USB_RESET_ENCRYPTION_TYPE;
            request.Data[0] = Convert.ToByte(encryptionType);

            // The delegate signals failure only by throwing, and success becomes true only on a
            // one-byte reply of 0x00, so the method returns false unless some attempt got that
            // reply.
            Retry(3, delegate
            {
                var response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route,request.Command), 500);  
                                                                        

                if (response != null)
                {
                    if (response.DataLength == 1)
                    {
                        // The bare blocks that follow act as else branches: each preceding if body
                        // ends in return or throw, so control reaches a block only when its test
                        // failed.
                        if (response.Data[0] == 0x00)
                        {
                            success = true;
                            return;
                        }
                        {
                            throw new DriverException(DisplayName,"ResetHash", string.Format("Device response is NAK"));
                        }
                    }
                    {
                        throw new DriverException(DisplayName,"ResetHash", string.Format("Device response invalid data length"));
                    }
                }
                {
                    throw new DriverException(DisplayName,"ResetHash", string.Format("No device response"));
                }
            });

            return (success);
        }

        /// <summary>
        /// Sends the command with no payload and does not look at the reply, so nothing here checks
        /// whether the device answered.
        /// </summary>
        public override void RunMainApplication()   
                                                    
        {
            var request = new UsbV3Message();
            request.Route = DORLATIX.Devices.Comms.UsbV3.UsbV3Message.RandomRoute();
            request.Command = (short) CommandID.USB_RUN_MAIN_APPLICATION;

            Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);      
                                                                                                             
                                                                                                             
                                                                                                            

        }

        /// <summary>
        /// Follows the same request and reply rules as ResetHashCode, with the sector number as the
        /// single data byte; sectors above 255 or below 0 throw OverflowException in
        /// Convert.ToByte.
        /// </summary>
        public override bool EraseFlashSector(int sectorNumber)
        {

            var success = false;

            var request = new UsbV3Message(1);

            request.Route = UsbV3Message.RandomRoute();                 
            request.Command = (short) CommandID.USB_ERASE_MAIN_FLASH;
            request.Data[0] = Convert.ToByte(sectorNumber);

            Retry(3, delegate
            {
                var response = Communication.Exchange(request, new UsbV3ListenerKey(request.Route, request.Command), 500);  
                                                                                                               

                if (response != null)
                {
                    if (response.DataLength == 1)
                    {
                        if (response.Data[0] == 0x00)
                        {
                            success = true;
                            return;
                        }
                        {
                            throw new DriverException(DisplayName, "EraseSector", string.Format("Device response is NAK on sector {0}", sectorNumber));
                        }
                    }
                    {
                        throw new DriverException(DisplayName, "EraseSector", string.Format("Device response invalid data length on sector {0}", sectorNumber));
                    }
                }
                {
                    throw new DriverException(DisplayName, "EraseSector", string.Format("No device response on sector {0}", sectorNumber));
                }
            });

            return (success);
        }

        protected override void WriteFlashMemory(uint address, byte[] data, bool encrypted)
        {
            // Larger blocks are rejected rather than split, so callers must chunk data to at most
            // 4096 bytes.
            const int MAX_DATA_LENGTH = 4096;

            if (data.Length <= MAX_DATA_LENGTH)
            {
                lock (writeSyncRoot)       
                {
                    // Payload layout: a 4-byte address at 0, a 2-byte length at 4 and the data
                    // from 6, numbers in the machine's byte order via BitConverter. For example,
                    // 256 bytes at 0x28000 make a 262-byte payload with length bytes 0x00 0x01 on
                    // a little-endian host.
                    var request = new UsbV3Message(6 + data.Length);
                    request.Route = UsbV3Message.RandomRoute();             
                    // Supports encrypted device bootloaders.
                    if (!encrypted)
                    {
                        request.Command = (short)CommandID.USB_WRITE_MAIN_FLASH_ADDRESS;
                    }
                    else
                    {
                        request.Command = (short)CommandID.USB_WRITE_ENCRYPTED_ADDRESS;
                    }
                    BitConverter.GetBytes(address).CopyTo(request.Data, 0);
                    // The 4096 cap keeps this length well inside UInt16, so Convert.ToUInt16
                    // cannot overflow here.
                    BitConverter.GetBytes(Convert.ToUInt16(data.Length)).CopyTo(request.Data, 4);
                    data.CopyTo(request.Data, 6);

                    Retry(3, new RetryMethod(delegate                     
                    {
                        // Writes pass 1250 as the wait value, where reset and erase pass 500.
                        var response = Communication.Exchange(request,
                                                                             new UsbV3ListenerKey(request.Route, request.Command),
                                                                             1250);  
                                                                                     
                        // A reply counts as an ACK when its first data byte is 0; unlike erase and
                        // reset, its length is not checked.
                        if (response != null)
                        {
                            if (response.Data[0] != 0)
                            {
                                throw new DriverException(DisplayName, "WriteMemory", string.Format("Device response was NAK."));
                            }
                        }
                        else
                        {
                            throw new DriverException(DisplayName, "WriteMemory", string.Format("No response from device"));
                        }
                    }));
                }
            }
            else
            {
                throw new DriverException(DisplayName, "WriteMemory", string.Format("Length must be less than or equal to '{0}'.", MAX_DATA_LENGTH));
            }
        }
    }
}
