using System;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Comms.Can;
using DORLATIX.Devices.Comms.UsbV3;

namespace DORLATIX.Devices.Utilities
{
    /// <summary>
    /// The CAN port of a PC5-family unit reached through its USB link: frames are passed in
    /// CanPass messages both ways. Made, it turns passing on in the unit and installs itself as
    /// the CAN port "&lt;USB path&gt;\&lt;device ID&gt;\PORT0"; disposed, it turns passing off and goes.
    /// A pass message carries the identifier (4 bytes), the length (1) and 8 data bytes.
    /// </summary>
    public class CanPass : Can, IDisposable
    {
        private const short SetCanPassCfg = 0x2100;
        private const short CanPassCommand = 0x2102;
        private const short CanPassWithTime = 0x2103;
        private const int PassPriority = 10;

        private readonly UsbV3 usb;

        public CanPass(UsbV3 usb, DeviceID device)
            : base(usb.Path + "\\" + device + "\\PORT0", PassPriority)
        {
            this.usb = usb;
            usb.MessageReceived += Usb_MessageReceived;
            SetPassing(true);
            CommsService.Install(this);
        }

        private void SetPassing(bool on)
        {
            var request = new UsbV3Message(1) { Route = UsbV3Message.RandomRoute(), Command = SetCanPassCfg };
            request.Data[0] = (byte)(on ? 1 : 0);
            // Turning passing off is not waited for: the link may be closing.
            usb.Exchange(request, new UsbV3ListenerKey(request), on ? 250 : 0);
        }

        protected override void Transmit(Frame frame)
        {
            var message = new UsbV3Message(13) { Route = UsbV3Message.RandomRoute(), Command = CanPassCommand };
            BitConverter.GetBytes(frame.ID).CopyTo(message.Data, 0);
            message.Data[4] = frame.DLC;
            frame.Data.CopyTo(message.Data, 5);
            usb.Exchange(message, new UsbV3ListenerKey(message), 0);
        }

        private void Usb_MessageReceived(object sender, MessageReceivedEventArgs<UsbV3Message> e)
        {
            foreach (UsbV3Message message in e.Messages)
            {
                if ((message.Command == CanPassCommand || message.Command == CanPassWithTime) && message.DataLength >= 13)
                {
                    var frame = new Frame(IdentifierSize.Extended) { ID = BitConverter.ToInt32(message.Data, 0), DLC = message.Data[4], Timestamp = message.Timestamp };
                    Array.Copy(message.Data, 5, frame.Data, 0, 8);
                    Receive(frame);
                }
            }
        }

        public void Dispose()
        {
            CommsService.Uninstall(this);
            usb.MessageReceived -= Usb_MessageReceived;
            try
            {
                SetPassing(false);
            }
            catch (Exception)
            {
                // The unit may already be gone.
            }
        }
    }
}
