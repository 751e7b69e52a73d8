/*
 * Declares the abstract base for this reflash device type. The class attributes attach display,
 * description, company and type-ID metadata, and the abstract members are the commands every
 * concrete device must implement. The virtual commands default to SW_ERROR_COMMAND_NOT_SUPPORTED,
 * so a subclass overrides only what its hardware can do.
 */
using DORLATIX.Devices.Configs;
using DORLATIX.Reflash.definition;
using System;
using System.Collections.Generic;
using System.Security;

namespace DORLATIX.Devices.PV12
{
    [ConfigurationProvider("Power Vision 12 CDX")]
    [DeviceDisplayName("Power Vision 12 CDX", "CDX")]
    [DeviceDescription("Power Vision 12 CDX Reflash Tool")]
    [DeviceCompany("Brirolio Research Inc")]
    [DeviceTypeID(102)]
    [SuppressUnmanagedCodeSecurity]
    public abstract class BasePV12Device : Device
    {
        /// <summary>
        /// Volatile, so a streaming state written through IsStreaming on one thread is seen at once
        /// by readers on another.
        /// </summary>
        private volatile bool _IsStreaming;

        public BasePV12Device(byte index)
            : base(index)
        { }

        public Guid DeviceGuid { get; internal set; }

        public bool IsStreaming { get { return _IsStreaming; } protected set { _IsStreaming = value; } }

        public virtual bool CanSelectChannels { get { return false; } }

        public abstract CommandResult SendBinary(string fullFilePath);
        public abstract CommandResult GetConnectedEcuID(out EcuID id);
        public abstract CommandResult GetSupportedChannels(List<string> supported);
        public abstract CommandResult GetSelectedChannels(List<string> selected);
        public abstract CommandResult BeginStreamingChannels();
        public abstract CommandResult EndStreamingChannels();
        /// <summary>
        /// The out seed must be assigned on every path, so the default sets it to null alongside
        /// the not-supported result.
        /// </summary>
        public virtual CommandResult RequestUnmarriageSeed(out string seed) { seed = null; return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }
        public virtual CommandResult SendUnmarriageKey(string key) { return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }
        public virtual CommandResult ReadTroubleCodes(List<string> codes) { return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }
    }
}
