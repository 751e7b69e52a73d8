/*
 * Holds a device's FRAM and flash images and edits the feature flags stored inside them. The
 * getters follow a chain of pointers: a 24-byte default address table at flash offset 20480 gives
 * the location of the FRAM address table, which in turn gives the location of the 44-byte feature
 * table. Each address becomes a FramData offset once 0x80000000 is removed. PutFeatureAddressTable
 * writes a serialized feature table back into FramData in place, and DisableRevXTend runs the
 * whole chain in that order.
 */
using System;
using DORLATIX.Devices.PC5.Configs;

namespace DORLATIX.Devices.PC5.Solutions
{
	public class StoredDevice
	{
		public byte[] FramData { get; set; }
		public byte[] FlashData { get; set; }
		public SystemBootInfo BootInfo { get; set; }
		public int MapType { get; set; }
		
		public ushort DeviceType { get; internal set; }
		
		/// <summary>
		/// Returns true only when RevXtend was set, and then clears both RevXtend and RevLimit and
		/// writes the feature table back into FramData; when RevXtend is already off nothing is changed.
		/// </summary>
		public bool DisableRevXTend()
		{
			bool ret = false;
			var addressTable = GetDefaultAddressTable();
			var framAddressTable = GetFramAddressTable(addressTable);
			var featureAddressTable = GetFeatureAddressTable(framAddressTable);
			var flags = featureAddressTable.GetValue("Flags") as FeatureFlags;
			if ((bool)flags.GetValue("RevXtend"))
			{
				ret = true;
				flags.SetValue("RevXtend", false);
				flags.SetValue("RevLimit", false);
				PutFeatureAddressTable(featureAddressTable, framAddressTable);
			}
			return ret;
		}
		
		public DefaultAddressTable GetDefaultAddressTable()
		{
			byte[] data = new byte[24];
			System.Buffer.BlockCopy(FlashData, 20480, data, 0, data.Length);
			DefaultAddressTable table = new DefaultAddressTable();
			table.DeserializeBinary(data);
			return table;
		}

		/// <summary>
		/// Addresses at or above 0x80000000 lose that bit to become offsets, e.g. 0x80000100
		/// becomes 0x100; smaller addresses pass through unchanged.
		/// </summary>
		private static uint FixupFramAddress(uint address)
		{
			if (address >= 0x80000000)
				address -= 0x80000000;
			return address;
		}

		public FramAddressTable GetFramAddressTable(DefaultAddressTable defaultAddressTable)
		{
			// Reads 68 bytes at the table's address; the first four bytes hold the table's total
			// size, which is set on Size before the same 68 bytes are deserialized.
			byte[] framAddressTableSizeData = new byte[68];
			System.Buffer.BlockCopy(FramData, (int)FixupFramAddress(defaultAddressTable.FramAddressTableConfigurationAddress), framAddressTableSizeData, 0, framAddressTableSizeData.Length);
			int totalSize = BitConverter.ToInt32(framAddressTableSizeData, 0);
			FramAddressTable framAddressTable = new FramAddressTable() { Size = (uint)totalSize };
			framAddressTable.DeserializeBinary(framAddressTableSizeData);
			return framAddressTable;
		}
		
		public FeatureAddressTable GetFeatureAddressTable(FramAddressTable framAddressTable)
		{
			FeatureAddressTable featureAddressTable = new FeatureAddressTable();
			
			byte[] featureAddressTableData = new byte[44];
			System.Buffer.BlockCopy(FramData, (int)FixupFramAddress(framAddressTable.FeatureAddressTableConfigurationAddress), featureAddressTableData, 0, featureAddressTableData.Length);
			featureAddressTable.DeserializeBinary(featureAddressTableData);
			
			return featureAddressTable;
		}

		public int PutFeatureAddressTable(FeatureAddressTable featureAddressTable, FramAddressTable framAddressTable)
		{
			byte[] data = featureAddressTable.SerializeBinary();
			// Overwrites FramData in place at the same offset that GetFeatureAddressTable reads
			// from, so a later read sees the change; returns the number of bytes written.
			System.Buffer.BlockCopy(data, 0, FramData, (int)FixupFramAddress(framAddressTable.FeatureAddressTableConfigurationAddress), data.Length);
			return data.Length;
		}
	}
}
