/*
 * Shared identifiers for these devices: board IDs, CAN IDs, USB product IDs, encryption modes and
 * CAN device roles, plus the delegate types for USB and CAN device-change events and for
 * per-channel value callbacks.
 */
using System;
using System.Collections.Generic;
using DORLATIX.Channels;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.PC5.Channels;

namespace DORLATIX.Devices.PC5
{
    #region Enums
    /// <summary>
    /// Board codes are sparse, with Unknown at 0x00 and Invalid at 0xFF. Several boards have a
    /// separate 6-series code, for example PC6 at 0x3D beside PC5 at 0x01.
    /// </summary>
    public enum BoardID
    {
        Unknown = 0x00,
        PC5 = 0x01,
        SFM = 0x02,
        IGN = 0x03,
        ArcticCat = 0x04,
        TBR = 0x05,
        DFC = 0x06,
        DFI = 0x07,
        TAB = 0x08,
        O2Modifier = 0x09,
        Rhinehart = 0x0A,
        Freedom = 0x0B,
        FuelMoto = 0x0C,
        PCFC = 0x0D,
        MELDEVOMarineSFM = 0x15,
        MELDEVOMarine = 0x17,
        PC5Ex = 0x1A,
        DYNA2000 = 0x1B,
        DYNA3000 = 0x1C,
        DFS = 0x1D,
        CDI = 0x1F,
        CDIArcticCat = 0x20,
        ETEC = 0x21,
        MELDEVOMarineIGN = 0x22,
        TelnoRio = 0x23,
        LorreriaFusion = 0x24,
        HC = 0x33,
        CDIPolaris = 0x34,
        PC6 = 0x3D,
        ArcticCat6 = 0x40,
        DFC6 = 0x42,
        FuelMoto6 = 0x48,
        PCFC6 = 0x49,
        CDI6 = 0x5B,
        CDIArcticCat6 = 0x5C,
        HC6 = 0x6F,
        CDIPolaris6 = 0x70,
        Invalid = 0xFF,
        // Brand names some code uses for the boards above.
        Welvavia = Rhinehart,
        SelviTro = FuelMoto,
        SelviTro6 = FuelMoto6,
        CDIObleVia = CDIArcticCat,
        CDIRensaren = CDIPolaris,
    }

    public enum CanID
    {
        /// <summary>
        /// PC5 and CMDM share 0xC0, so a value of 0xC0 cannot tell them apart and converting it to
        /// a name yields only one of them.
        /// </summary>
        PC5 = 0xC0,
        CMDM = 0xC0,
        SFM = 0xC2,
        IM5 = 0xC3,
        PC6 = 0xC8,
        DYNA2000 = 0xCF,
    };

    /// <summary>
    /// Backed explicitly by int. INVALID is 0, which is also the default of an uninitialised
    /// ProductID.
    /// </summary>
    public enum ProductID : int
    {
        INVALID = 0x0000,
        PC5 = 0x502,
        BOOT = 0x503,
        SFM = 0x504,
        IM5 = 0x505,
        DFC5 = 0x506,
        PC6 = 0x5F2,
        DFC6 = 0x5F6,
    }

    public enum Encryption
    {
        Generic = 0x00,
        Specific = 0x01,
        None = 0x02,
    }

    /// <summary>
    /// The members have no explicit values, so they run from PRIMARY at 0 to PC6 at 4, and
    /// inserting a member shifts the later ones.
    /// </summary>
    public enum CANDEVICE
    {
		PRIMARY,
		SECONDARY,
		IGNITION,
		LORRERIA,
        PC6
	};
    #endregion

    #region Delegates
    //delegate declarations
    public delegate void PC5DeviceChangedEventUSBHandler(bool bootDevice, Guid guid, string path, List<HidInfo> discoveredDevices, EventSource eventSource);
    public delegate void PC5DeviceChangedEventCANHandler(Guid guid, DORLATIX.Devices.Comms.Can.Can can, int canID, BoardID boardID);
    /// <summary>
    /// Handler shape for channel-received events: source type, base channel ID, value and
    /// timestamp. The three handlers in PC5NetChannelValueProvider match it.
    /// </summary>
    internal delegate void onPC5ChannelReceived(SourceTypeID srcType, DeviceChannelID pc5Id, float value, DateTime timestamp);
    #endregion
}
