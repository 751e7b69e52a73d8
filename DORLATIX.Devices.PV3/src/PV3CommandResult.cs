using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PV3
{

	/// <summary>
	/// Result byte returned by the device. The numeric values have to match what the firmware
	/// sends, so members must not be reordered or inserted. Members without an explicit value count
	/// on from the one before them: ERR_OBD_IO is 2, and so on up to FLASH_ERROR_RECOVERY_MODE at
	/// 25. FLASH_ERROR_DEVICE_BUSY then jumps to 32, leaving 26 through 31 unnamed, and the members
	/// after it run 33 to 36. The Description text is the readable message for each code, and some
	/// wording differs from the XML summary, so edit the attribute when changing what users see.
	/// PREPARE_TO_SEND at 240 sits apart from the error range, and 254 and 255 are kept for generic
	/// failures so that new codes can be added below them without collisions.
	/// </summary>
	public enum PV3CommandResult : byte
	{
        /// <summary>
        /// Success
        /// </summary>
        [Description("Success")]
        OK = 0,

        /// <summary>
        /// Not enough space to upload the specified file
        /// </summary>
        [Description("There is not enough space available to write the specified file to this device.")]
        ERR_NO_SPACE = 1,

        /// <summary>
        /// There was an OBD protocol error while communicating with the ecu
        /// </summary>
        [Description("There was an OBD protocol error while communicating with the ECU.")]
		ERR_OBD_IO,

        /// <summary>
        /// There was a USB error while communicating with the cdx
        /// </summary>
        [Description("There was a USB error while communicating with the CDX.")]
		ERR_USB_IO,

        /// <summary>
        /// The device is married to a different ecu
        /// </summary>
        [Description("This device is married to a different ECU.")]
		ERR_ADULTERY,

        /// <summary>
        /// The operation being performed was cancelled
        /// </summary>
        [Description("The operation was cancelled by the user.")]
		ERR_USER_CANCEL,

        /// <summary>
        /// The target vehicle's battery was too low top safely proceed
        /// </summary>
        [Description("The target vehicle's battery was too low to safely proceed.")]
		ERR_LOW_BATTERY,

        /// <summary>
        /// The filesystem on the cdx has generated an error
        /// </summary>
        [Description("There was an error within the CDX device's filesystem.")]
		ERR_FILESYSTEM,

        /// <summary>
        /// An incorrect argument was sent to the cdx
        /// </summary>
        [Description("An incorrect argument was sent to the CDX device.")]
		ERR_ARGUMENT,

        /// <summary>
        /// A file of the wrong type was passed to the filesystem function
        /// </summary>
        [Description("The chosen file is of the wrong type for the specified operation.")]
        ERR_FILESYSTEM_FILE_TYPE,

        /// <summary>
        /// Checksum's matched in tune file and backup file when writing tune file
        /// </summary>
        [Description("There was a checksum error between the stock file and the tune file.")]
        ERR_FILESYSTEM_CHKSUM,

        /// <summary>
        /// Missing or malformed tune compatibility ID in tune file
        /// </summary>
        [Description("Missing or malformed tune compatability ID")]
        ERR_FILESYSTEM_TUNE,

        /// <summary>
        /// One of the files does not have a valid header name
        /// </summary>
        [Description("One of the files required for the current operation has an invalid header.")]
        ERR_FILESYSTEM_HEADER_FORMAT,

        /// <summary>
        /// Tune compatibility IDs do not match
        /// </summary>
        [Description("The tune compatability ID for the tune file does not match the vehicle's tune compatability ID.")]
        ERR_VEHICLE_TUNECOMPAT,

        /// <summary>
        /// Checksum Family ID does not match
        /// </summary>
        [Description("Vehicle and file trying to be flashed does not have the same CHECKSUM compatibility")]
        SW_ERROR_VEHICLE_CHECKSUMCOMPAT,

        /// <summary>
        /// GUID of the tune file does not match the device's GUID
        /// </summary>
        [Description ("GUID of tune file does not match the GUID of the device")]
        SW_ERROR_GUID_MISMATCH,

        /// <summary>
        /// Error reading the GUID from the device
        /// </summary>
        [Description("Error reading the GUID from the device")]
        SW_ERROR_GUID_CANNOT_READ,

        /// <summary>
        /// Invalid unlock key
        /// </summary>
        [Description("The specified key is not valid")]
        ERR_INVALID_UNLOCK_KEY,

        /// <summary>
        /// Error decrypting tune file
        /// </summary>
        [Description("Cryptographic Error")]
        SW_ERROR_DECRYPT,

        /// <summary>
        /// Error writing to pair info flash blocks
        /// </summary>
        [Description("Error writing vehicle pair info to flash")]
        SW_ERROR_PAIR_SAVE,

        /// <summary>
        /// Memory write error
        /// </summary>
        [Description("Memory write error")]
        SW_ERROR_MEMORY_WRITE,        

        /// <summary>
        /// Serial number already programmed
        /// </summary>
        [Description("Serial number already programmed")]
        SW_ERROR_SERIAL_EXISTS,

        /// <summary>
        /// Command not supported
        /// </summary>
        [Description("Command not supported")]
        SW_ERROR_COMMAND_NOT_SUPPORTED,

        /// <summary>
        /// No connection to the vehicle
        /// </summary>
        [Description("Cannot flash, no vehicle connected. Make sure that the key is turned on and that the engine is off.")]
        FLASH_ERROR_KEY_OFF,

        /// <summary>
        /// Need to turn off the engine before flashing
        /// </summary>
        [Description("Turn engine off before flashing")]
        FLASH_ERROR_ENGINE_RUNNING,

        /// <summary>
        /// ECU is in bootloader mode
        /// </summary>
        [Description("ECU needs to be recovered using the device")]
        FLASH_ERROR_RECOVERY_MODE,

        /// <summary>
        /// Only one operation allowed at a time
        /// </summary>
        [Description("An operation is already in progress on the device, wait until the current operation has finished.")]
        FLASH_ERROR_DEVICE_BUSY = 32,

        /// <summary>
        /// Need to purchase license before flashing
        /// </summary>
        [Description("Cannot flash, the PV3 is paired to another vehicle and no licenses found. Purchase license to flash.")]
        FLASH_ERROR_NOT_PAIRED,

        /// <summary>
        /// Need to pair to the vehicle before flashing
        /// </summary>
        [Description("Need to pair to the vehicle before we can flash")]
        FLASH_ERROR_NEED_TO_PAIR,

        /// <summary>
        /// Invalid factory reset key
        /// </summary>
        [Description("The factory reset key is not valid")]
        SW_ERROR_INVALID_FACTORYRESET_KEY,

        /// <summary>
        /// Device is busy, retry the request
        /// </summary>
        [Description("The PV3 is busy, please retry the request.")]
        DEVICE_BUSY_TRY_AGAIN_LATER,

        /// <summary>
        /// Prepare to send command
        /// </summary>
        [Description("Prepare to send command")]
        PREPARE_TO_SEND = 240,

        /// <summary>
        /// Unknown error
        /// </summary>
        [Description("Operation Failed")]
        ERR_OPERATION_FAILED = 254,

        /// <summary>
        /// A failure occured for which the firmware has no explanation
        /// </summary>
        [Description("An unknown error occurred.")]
		ERR_UNKNOWN = 255
	}

}
