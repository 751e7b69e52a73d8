/*
 * Defines the channel IDs this provider publishes and builds the Channel objects that pair each ID
 * with a ChannelInfo setting its name, category, visibility, allowed range and precision. The IDs
 * are static and shared by every instance, and the static constructor sets FileIndex on most of
 * them before any use. CreateSupportedChannels builds fresh ChannelInfo objects on each call.
 * Dispose only flips a flag, since the class holds no other resources.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using System;

namespace DORLATIX.Devices.PV12
{
    /// <summary>
    /// A channel provider for observed chanells from the PVCX
    /// </summary>
    public class PV12ChannelProvider : ChannelProvider, IDisposable
    {
        /// <summary>
        /// Every ID uses this provider's source type and 0 as the second argument and differs in
        /// the third: 0 for packets, 1 to 8 for the two wideband sensors, 100 and 101 for the
        /// analog inputs, 200 for debug.
        /// </summary>
        public static readonly ChannelID PacketRXChannelID = new ChannelID(SourceTypeID.PowerVision12, 0, 0, ChannelTypeID.Unknown, 255);

        /// <summary>
        /// Odd numbers 1, 3, 5, 7 belong to sensor 1 and even numbers 2, 4, 6, 8 to sensor 2, so
        /// each sensor's AFR, ready, error and diagnostic channels interleave.
        /// </summary>
        public static readonly ChannelID WidebandO2Channel1AFR = new ChannelID(SourceTypeID.PowerVision12, 0, 1, ChannelTypeID.AirFuelRatio, 255);
        public static readonly ChannelID WidebandO2Channel2AFR = new ChannelID(SourceTypeID.PowerVision12, 0, 2, ChannelTypeID.AirFuelRatio, 255);
        public static readonly ChannelID WidebandO2Channel1SensorReady = new ChannelID(SourceTypeID.PowerVision12, 0, 3, ChannelTypeID.Unknown, 255);
        public static readonly ChannelID WidebandO2Channel2SensorReady = new ChannelID(SourceTypeID.PowerVision12, 0, 4, ChannelTypeID.Unknown, 255);
        public static readonly ChannelID WidebandO2Channel1SensorError = new ChannelID(SourceTypeID.PowerVision12, 0, 5, ChannelTypeID.Unknown, 255);
        public static readonly ChannelID WidebandO2Channel2SensorError = new ChannelID(SourceTypeID.PowerVision12, 0, 6, ChannelTypeID.Unknown, 255);
        public static readonly ChannelID WidebandO2Channel1DiagnosticCode = new ChannelID(SourceTypeID.PowerVision12, 0, 7, ChannelTypeID.Unknown, 255);
        public static readonly ChannelID WidebandO2Channel2DiagnosticCode = new ChannelID(SourceTypeID.PowerVision12, 0, 8, ChannelTypeID.Unknown, 255);
        public static readonly ChannelID A2DVoltageChannelID = new ChannelID(SourceTypeID.PowerVision12, 0, 100, ChannelTypeID.Unknown, 255);
        /// <summary>
        /// Has the AirFuelRatio channel type like the two wideband AFR IDs, but is numbered with
        /// the analog inputs and is paired with the 10 to 18 info for the analog pin.
        /// </summary>
        public static readonly ChannelID WidebandO2ChannelAnalog = new ChannelID(SourceTypeID.PowerVision12, 0, 101, ChannelTypeID.AirFuelRatio, 255);

        public static readonly ChannelID DebugChannel = new ChannelID(SourceTypeID.PowerVision12, 0, 200, ChannelTypeID.Unknown, 255);
        /// <summary>
        /// Unlike the infos built per call below, this is one static instance, so a change to it is
        /// seen by every user; it allows the full double range and has Debug visibility.
        /// </summary>
        public static readonly ChannelInfo DebugChannelInfo = new ChannelInfo()
        {
            AbreviatedSourceName = "PVCX",
            SourceName = "Power Vision CX",
            Visibility = ChannelVisibility.Debug,
            AlwaysLogged = true,
            Category = "Debug",
            Name = "Debug",
            MinAllowed = double.MinValue,
            MaxAllowed = double.MaxValue,
            Precision = 4,
            SupportsMultiples = true,
            SupportsSingleValue = false,
            Description = "A debug channel"
        };

        /// <summary>
        /// Set once by Dispose(bool) and checked there, so repeated Dispose calls do nothing more.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Static field initializers run before this body, so every ID already exists here.
        /// Readonly stops the fields being reassigned but not their properties, so these writes
        /// change the shared instances. PacketRXChannelID and DebugChannel are left out and keep
        /// whatever FileIndex ChannelID gives them.
        /// </summary>
        static PV12ChannelProvider()
        {
            WidebandO2Channel1AFR.FileIndex = 255;
            WidebandO2Channel2AFR.FileIndex = 255;
            WidebandO2Channel1SensorReady.FileIndex = 255;
            WidebandO2Channel2SensorReady.FileIndex = 255;
            WidebandO2Channel1SensorError.FileIndex = 255;
            WidebandO2Channel2SensorError.FileIndex = 255;
            WidebandO2Channel1DiagnosticCode.FileIndex = 255;
            WidebandO2Channel2DiagnosticCode.FileIndex = 255;
            A2DVoltageChannelID.FileIndex = 255;
            WidebandO2ChannelAnalog.FileIndex = 255;
        }

        private object changedSync = new object();

        /// <summary>
        /// Passes the base class the same source type used in every ChannelID above.
        /// </summary>
        public PV12ChannelProvider() :
            base(SourceTypeID.PowerVision12)
        { }

        /// <summary>
        /// Builds new ChannelInfo objects on every call, so a caller changing a returned info does
        /// not affect later calls; only the ChannelIDs are shared. The info variable names do not
        /// follow the ID numbering, so the return statement at the end is where each pairing is
        /// fixed.
        /// </summary>
        public override Channel[] CreateSupportedChannels()
        {
            // Precision -1 and a range of -255 to 255 set this packet-event channel apart from the
            // measured values; it is Advanced rather than hidden and, like every info here,
            // AlwaysLogged.
            var PacketRXChannelInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.Advanced,
                AlwaysLogged = true,
                Category = "Debug",
                Name = "OBD Packet RX'd",
                MinAllowed = -255d,
                MaxAllowed = 255d,
                Precision = -1,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Fired when an OBD packet is receieved by the PVCX",
            };

            // Despite its variable name, this info goes to WidebandO2ChannelAnalog (101), not
            // WidebandO2Channel1AFR; its 10 to 18 range is narrower than the 8 to 30 used for the
            // two wideband sensors.
            var WidebandO2Channel1ChannelInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "8 Pin Connector Inputs",
                Name = "Air Fuel Ratio A",
                MinAllowed = 10.0,
                MaxAllowed = 18.0,
                Precision = 2,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Air Fuel Ratio as metered by the PVCX via the analog pin",
                UnitId = new UnitID((byte)UnitTypeID.AirFuelRatio, (byte)AirFuelRatio.AFRUnitID.AFR)
            };

            // Attached to WidebandO2Channel1AFR (ID 1), so the channel named Air Fuel Ratio 1
            // comes from this Channel2 variable.
            var WidebandO2Channel2ChannelInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Air Fuel Ratio 1",
                MinAllowed = 8.0,
                MaxAllowed = 30.0,
                Precision = 2,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Air Fuel Ratio as metered by the PVCX over the CAN bus",
                UnitId = new UnitID((byte)UnitTypeID.AirFuelRatio, (byte)AirFuelRatio.AFRUnitID.AFR)
            };

            // Attached to WidebandO2Channel2AFR (ID 2) and identical to the previous info apart
            // from its name.
            var WidebandO2Channel3ChannelInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Air Fuel Ratio 2",
                MinAllowed = 8.0,
                MaxAllowed = 30.0,
                Precision = 2,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Air Fuel Ratio as metered by the PVCX over the CAN bus",
                UnitId = new UnitID((byte)UnitTypeID.AirFuelRatio, (byte)AirFuelRatio.AFRUnitID.AFR)
            };

            // Ready and error flags use a 0 to 1 range at precision 0 and set no UnitId, unlike
            // the AFR infos.
            var WidebandO2Channel1SerivceReadyInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Sensor 1 Ready",
                MinAllowed = 0.0,
                MaxAllowed = 1.0,
                Precision = 0,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Flag indicating if Wideband Sensor 1 has been heated or not"
            };

            var WidebandO2Channel2SerivceReadyInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Sensor 2 Ready",
                MinAllowed = 0.0,
                MaxAllowed = 1.0,
                Precision = 0,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Flag indicating if Wideband Sensor 2 has been heated or not"
            };

            var WidebandO2Channel1ErrorInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Sensor 1 Error",
                MinAllowed = 0.0,
                MaxAllowed = 1.0,
                Precision = 0,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Flag indicating if there is an error with Wideband Sensor 1"
            };

            var WidebandO2Channel2ErrorInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Sensor 2 Error",
                MinAllowed = 0.0,
                MaxAllowed = 1.0,
                Precision = 0,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Flag indicating if there is an error with Wideband Sensor 2"
            };

            // Diagnostic codes span 0 to 255, the range of one byte, and are Advanced rather than
            // hidden, unlike the ready and error flags.
            var WidebandO2Channel1DiagnosticCodeInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.Advanced,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Sensor 1 Diagnostic Code",
                MinAllowed = 0.0,
                MaxAllowed = 255.0,
                Precision = 0,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Diagnostic code for Wideband Sensor 1"
            };

            var WidebandO2Channel2DiagnosticCodeInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.Advanced,
                AlwaysLogged = true,
                Category = "Wideband Input",
                Name = "Sensor 2 Diagnostic Code",
                MinAllowed = 0.0,
                MaxAllowed = 255.0,
                Precision = 0,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Diagnostic code for Wideband Sensor 2"
            };

            // Paired with A2DVoltageChannelID (100); the 0 to 5 range is in volts by its
            // description, yet it sets no UnitId while the AFR infos do.
            var Analog1ChannelInfo = new ChannelInfo()
            {
                AbreviatedSourceName = "PVCX",
                SourceName = "Power Vision CX",
                Visibility = ChannelVisibility.None,
                AlwaysLogged = true,
                Category = "8 Pin Connector Inputs",
                Name = "Analog Voltage",
                MinAllowed = 0.0,
                MaxAllowed = 5.0,
                Precision = 2,
                SupportsMultiples = true,
                SupportsSingleValue = false,
                Description = "Analog voltage as read by the PVCX",
            };

            // Eleven channels in ID order 0, 1 to 8, 100, 101; this array alone ties each ID to
            // its info, so moving an info to another ID means editing only this list.
            return new Channel[]
            {
                new Channel(PacketRXChannelID, PacketRXChannelInfo),

                new Channel(WidebandO2Channel1AFR, WidebandO2Channel2ChannelInfo),
                new Channel(WidebandO2Channel2AFR, WidebandO2Channel3ChannelInfo),
                new Channel(WidebandO2Channel1SensorReady, WidebandO2Channel1SerivceReadyInfo),
                new Channel(WidebandO2Channel2SensorReady, WidebandO2Channel2SerivceReadyInfo),
                new Channel(WidebandO2Channel1SensorError, WidebandO2Channel1ErrorInfo),
                new Channel(WidebandO2Channel2SensorError, WidebandO2Channel2ErrorInfo),
                new Channel(WidebandO2Channel1DiagnosticCode, WidebandO2Channel1DiagnosticCodeInfo),
                new Channel(WidebandO2Channel2DiagnosticCode, WidebandO2Channel2DiagnosticCodeInfo),
                new Channel(A2DVoltageChannelID, Analog1ChannelInfo),
                new Channel(WidebandO2ChannelAnalog, WidebandO2Channel1ChannelInfo)
            };
        }

        #region IDisposable

        /// <summary>
        /// Dispose this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize the object after an explicit Dispose, which
            // matters for a subclass that adds a finalizer; this class declares none.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposed flag changes and the disposing argument is not read, so both paths
            // behave the same and a second call does nothing.
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        #endregion
    }
}
