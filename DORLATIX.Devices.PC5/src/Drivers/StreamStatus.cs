/*
 * Stream result codes as a byte, numbered from 0 in declaration order, so USB_STREAM_OK is 0 and
 * USB_STREAM_NOT_INITIALIZED is 11.
 */
namespace DORLATIX.Devices.PC5.Drivers
{
    public enum StreamStatus : byte
    {
        USB_STREAM_OK,
        USB_STREAM_IS_ACTIVE,
        USB_STREAM_IS_SUSPENDED,
        USB_STREAM_DONE,
        USB_STREAM_BAD_PTR,
        USB_STREAM_RESUME_FAILURE,
        USB_STREAM_BAD_CHAN,
        USB_STREAM_BAD_INTF,
        USB_STREAM_NO_MSG_BUFFER_AVAILABLE,
        USB_STREAM_SEND_FAILURE,
        USB_STREAM_BAD_SLEEP_PERIOD,
        USB_STREAM_NOT_INITIALIZED,
	}
}
