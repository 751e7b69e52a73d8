namespace DORLATIX.Devices.PC5.Drivers
{
    /// <summary>
    /// Where the PC5 family's memories sit in its address space; each end address is the first
    /// address past the region.
    /// </summary>
    public static class PC5DeviceMemoryRegions
    {
        public const uint PC5FLASHAddressRangedStartAddress = BaseDevice.FlashStartAddress;
        public const uint PC5FLASHAddressRangedEndAddress = BaseDevice.FlashStartAddress + BaseDevice.FlashSize;
        public const uint PC5FRAMAddressRangedStartAddress = BaseDevice.FramStartAddress;
        public const uint PC5FRAMAddressRangedEndAddress = BaseDevice.FramStartAddress + BaseDevice.FramSize;
    }
}
