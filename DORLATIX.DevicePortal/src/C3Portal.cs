/*
 * Gives portal callers lists of C3 device source identifiers by passing each request to C3Devices.
 * This class holds no state and does no filtering or caching, so the contents and order of each
 * list come from C3Devices.
 */
using System.Collections.Generic;

using DORLATIX.Channels;
using DORLATIX.Devices.PC5.C3;

namespace DORLATIX.DevicePortal
{
    public static class C3Portal
    {
        /// <summary>
        /// Paired with the Associated variant below. Which devices count as associated is decided
        /// inside C3Devices.
        /// </summary>
        public static List<SourceTypeID> GetPC5TypeC3Devices()
        {
            return C3Devices.GetPC5TypeDevices();
        }
        public static List<SourceTypeID> GetAssociatedPC5TypeDevices()
        {
            return C3Devices.GetAssociatedPC5TypeDevices();
        }

        public static List<SourceTypeID> GetDFC5TypeC3Devices()
        {
            return C3Devices.GetDFC5TypeDevices();
        }
        public static List<SourceTypeID> GetAssociatedDFC5TypeDevices()
        {
            return C3Devices.GetAssociatedDFC5TypeDevices();
        }

        /// <summary>
        /// Returns C3 devices of every type together, unlike the per-type methods.
        /// </summary>
        public static List<SourceTypeID> GetAllC3Devices()
        {
            return C3Devices.GetAllC3Devices();
        }
        public static List<SourceTypeID> GetAllAssociatedDevices()
        {
            return C3Devices.GetAllAssociatedDevices();
        }

        public static List<SourceTypeID> GetAssociatedSFMTypeDevices()
        {
            return C3Devices.GetAssociatedSFMTypeDevices();
        }
        public static List<SourceTypeID> GetAssociatedIGNTypeDevices()
        {
            return C3Devices.GetAssociatedIGNTypeDevices();
        }
        /// <summary>
        /// Forwards to GetPC6Devices, whose name differs from this method's.
        /// </summary>
        public static List<SourceTypeID> GetPC6TypeDevices()
        {
            return C3Devices.GetPC6Devices();
        }
    }
}
