/*
 * Serves a device driver's memory calls from a FlashDocument's in-memory image instead of from
 * hardware. Every read, write and erase first maps the device address to an image offset with
 * PC5DefinitionAdapter.ToFileOffset, using the DeviceType given to the constructor. It then reads
 * or writes bytes through flashDoc.Image. Progress callbacks are optional and are invoked only
 * once the image has been read or changed. Boot information is a fixed set of sizes and addresses
 * plus the stored board ID, and the edit-mode, update and error calls report success without
 * touching the image.
 */
using System;
using System.Collections.Generic;

using DORLATIX.Devices;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Design.Delegates;
using DORLATIX.Channels;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Reflash.data;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
	class DefinitionDriver : BaseDriver
	{
		#region Instance

		/// <summary>
		/// The document, board ID and device type are kept for the driver's lifetime, and every
		/// later address translation uses this DeviceType.
		/// </summary>
		public DefinitionDriver(IDevice device, FlashDocument flashDoc, BoardID bID, SourceTypeID type)
			: base(device, "FlashDoc")
		{
			this.flashDoc = flashDoc;
			this.boardID = bID;

			// We don't want to be check for silence, because reading/writing is virtually instant.
			this.ExpirationTime = Int32.MaxValue;

			this.DeviceType = type;
		}

		#endregion

		#region Drivers.IDriver Members

		public override byte[] ReadMemory(uint address, int count, ProgressDelegate progressDelegate)
		{
			address = PC5DefinitionAdapter.ToFileOffset(DeviceType, address);

			// Reads exactly count bytes starting at the translated offset; the uint offset is cast
			// to int for the image API.
			byte[] block = flashDoc.Image.GetBlock((int)address, count);

			if (progressDelegate != null)
				progressDelegate(100, "Done.");

			return block;
		}

		public override List<byte[]> ReadMemory(List<uint> addresses, List<Int32> counts, ProgressDelegate progressDelegate)
		{
			// Addresses and counts are paired by index, so the two lists must be the same length;
			// otherwise nothing is read and DriverException is thrown.
			if (addresses.Count == counts.Count)
			{
				List<byte[]> blocks = new List<byte[]>(addresses.Count);

				// Each address is translated on its own, so the blocks may come from unrelated
				// parts of the image and are returned in the order requested.
				for (int i = 0; i < addresses.Count; i++)
				{
					uint address = addresses[i];
					address = PC5DefinitionAdapter.ToFileOffset(DeviceType, address);

					uint count = (uint)counts[i];

					byte[] subBlock = flashDoc.Image.GetBlock((int)address, (int)count);

					blocks.Add(subBlock);
				}

				// Progress is reported once, after every block has been read.
				if (progressDelegate != null)
					progressDelegate.Invoke(100, "Done.");

				return blocks;
			}
			else
				throw new DriverException("Read: number of addresses not the same as counts.");
		}

		/// <summary>
		/// Writes are applied in array order, so a later write to an overlapping range overwrites
		/// an earlier one.
		/// </summary>
		public void WriteMemory(MemoryWrite[] writes, bool encrypted, ProgressDelegate progressDelegate)
		{
			for (int i = 0; i < writes.Length; i++)
			{
				uint address = PC5DefinitionAdapter.ToFileOffset(this.DeviceType, writes[i].Address);

				flashDoc.Image.PutBlock(writes[i].Data, (int)address);

				// Progress climbs with each write and is truncated to int: with three writes it
				// reports 33, 66 and 100.
				if (progressDelegate != null)
					progressDelegate((int)((Single)(i + 1) / (Single)writes.Length * 100), "Done.");
			}
		}

		public override void WriteFram(uint address, byte[] data)
		{
			address = PC5DefinitionAdapter.ToFileOffset(this.DeviceType, address);
			flashDoc.Image.PutBlock(data, (int)address);
		}

		public override void WriteFlash(uint address, byte[] data, bool encrypted, ProgressDelegate progressDelegate)
		{
			// Only plain data is placed in the image; an encrypted write throws before any
			// progress is reported.
			if (!encrypted)
			{
				address = PC5DefinitionAdapter.ToFileOffset(this.DeviceType, address);
				flashDoc.Image.PutBlock(data, (int)address);
			}
			else
			{
				throw new NotSupportedException();
			}

			if (progressDelegate != null)
				progressDelegate(100, "Done.");
		}

		/// <summary>
		/// The values are fixed rather than read from the image, and MainAppEndAddress is FlashSize
		/// minus one, the last byte of that range.
		/// </summary>
		public override SystemBootInfo ReadSystemBootInfo()
		{
			return new SystemBootInfo
				  {
					  BoardID = boardID,
					  HardwareVersion = 0,
					  BootloaderVersion = new Version(),

					  FlashSize = 512000,
					  FramSize = 32768,
					  ConfigurationAddress = 20480,
					  MainAppStartAddress = 163840,
					  MainAppEndAddress = 511999,
				  };
		}

		public override bool EraseFlashSector(Int32 sectorNum)
		{
			// Sectors are 4096 bytes, so sector 3 starts at device address 12288 before
			// translation; every byte of the sector is then set to 0xFF.
			uint address = PC5DefinitionAdapter.ToFileOffset(this.DeviceType, (uint)sectorNum * 4096);

			for (int i = 0; i < 4096; i++)
			{
				flashDoc.Image[(int)(address + i)] = 0xFF;
			}

			return true;
		}

		/// <summary>
		/// These calls leave the image untouched and report success.
		/// </summary>
		public override bool EnterEditMode()
		{
			return true;
		}

		public override bool ExitEditMode()
		{
			return true;
		}

		public override bool UpdateDevice()
		{
			return true;
		}

		public override bool ClearErrors()
		{
			return true;
		}

		public override bool WriteStreamConfig(PCVStreamConfig config, StreamID streamID)
		{
			throw new NotImplementedException();
		}

		public override bool ReadStreamConfig(StreamID streamID, out Boolean configWasRead, out PCVStreamConfig config, out StreamStatus status)
		{
			throw new NotImplementedException();
		}

		public override bool SuspendStreaming(StreamID streamID)
		{
			throw new NotImplementedException();
		}

		public override bool ResumeStreaming(StreamID streamID)
		{
			throw new NotImplementedException();
		}

		#endregion

		private readonly FlashDocument flashDoc;
		private BoardID boardID;

		private SourceTypeID DeviceType;
	}
}
