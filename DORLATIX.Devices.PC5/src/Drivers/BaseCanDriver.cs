/*
 * Drives PC5 devices over CAN by building extended-ID request frames that carry the device ID and
 * a command code, exchanging them through the Can object, and decoding the replies. Memory reads
 * are routed by address range to FRAM or flash, split into blocks of at most MaxBlockSize bytes,
 * and each whole read is done twice and compared before it is returned. FRAM writes first set the
 * device address, then send data in frames of up to 8 bytes and check the running address each
 * acknowledgement echoes. Channel status requests are cached for a repeated ID list, and most
 * single-command operations run inside Retry with a count of 3.
 */
using System;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Comms.Can;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Diagnostics;
using DORLATIX.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DORLATIX.Devices.PC5.Drivers
{
	/// <summary>
	/// Implements communications with PC5 devices over CAN.
	/// </summary>
	[DisplayName("PC5 CAN")]
	[Description("Provides device communications support for PC5 family devices over a CAN connection")]
	public class BaseCanDriver : BaseDriver
	{
		#region Constructors
		/// <summary>
		/// Creates an instance of BaseCanDriver.
		/// </summary>
		/// <param name="communication">The Can port used to communicate with the device.</param>
		/// <param name="canID">The device identifier used in CAN communications.</param>
		public BaseCanDriver (IDevice device, Can communication, int canID)
			: base (device, communication.Path)
		{
			// Save the device's CAN identifier
			deviceID = canID;
			// Every exchange in this class goes through this object; it is only assigned here.
			Communication = communication;
			this.PreferenceLevel = DeviceDriverPreference.Preferred;
			this.DriverMode = DeviceDriverMode.Original;
			this.device = device;
		}

		#endregion

		

		#region Properties

		/// <summary>
		/// The Can communication layer being used for communications with the device
		/// </summary>
		public Can Communication
		{
			get;
			private set;
		}

		#endregion

		#region Private/Protected methods

		/// <summary>
		/// Returns a token only when the communication object implements
		/// IOptionalReliabilityCommunication; otherwise the result is null, so a caller must handle
		/// null.
		/// </summary>
		protected virtual ReliabilityToken EnterReliabilityContext()
		{
			ReliabilityToken token = null;

			var cast = Communication as IOptionalReliabilityCommunication;
			if (cast != null)
			{
				token = cast.EnterReliabilityContext();
			}

			return token;
		}

		#endregion

		#region IDeviceMemoryAccess Members

		/// <summary>
		/// FRAM is tested before flash, and each region's end address is exclusive. uint plus int
		/// is evaluated as long, so a large count cannot wrap. For example, with FRAM end E,
		/// address E-4 with count 4 passes, while count 5 throws. ReadFram receives the absolute
		/// address and checks it again before making it FRAM-relative.
		/// </summary>
		public override byte[] ReadMemory (uint address, int count, ProgressDelegate progressDelegate)
		{
			if (address >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress && address < PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
			{
				if (address + count <= PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
				{
					return ReadFram (address, count, progressDelegate);
				}
				else
				{
					throw new DriverException (DisplayName, "ReadMemory", "The specified read length causes invalid device FRAM address access");
				}
			}
			else if (address >= PC5DeviceMemoryRegions.PC5FLASHAddressRangedStartAddress && address < PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
			{
				if (address + count <= PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
				{
					return ReadFlash (address, count, progressDelegate);
				}
				else
				{
					throw new DriverException (DisplayName, "ReadMemory", "The specified read length causes invalid device FLASH address access");
				}
			}
			else
			{
				throw new DriverException (DisplayName, "ReadMemory", "The specified address is invalid");
			}
		}

		/// <summary>
		/// Requests are split by region, and each region is read in one batch. The second loop
		/// applies the same range tests again to merge the results back into request order. For
		/// example, [flashA, framB, flashC] reads flash [A, C] and FRAM [B], then returns A, B, C.
		/// An oversized entry throws before any device traffic.
		/// </summary>
		public override List<byte[]> ReadMemory (List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
		{
			List<uint> framAddresses = new List<uint> ();
			List<int> framCounts = new List<int> ();
			List<uint> flashAddresses = new List<uint> ();
			List<int> flashCounts = new List<int> ();
			for (int i = 0; i < addresses.Count; i++)
			{
				// addresses and counts are indexed together, so counts must have at least as many
				// entries as addresses.
				if (addresses [i] >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress && addresses [i] < PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
				{
					if (addresses [i] + counts [i] <= PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
					{
						framAddresses.Add (addresses [i]);
						framCounts.Add (counts [i]);
					}
					else
					{
						throw new DriverException (DisplayName, "ReadMemory", "The specified read length causes invalid device FRAM address access");
					}
				}
				else if (addresses [i] >= PC5DeviceMemoryRegions.PC5FLASHAddressRangedStartAddress && addresses [i] < PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
				{
					if (addresses [i] + counts [i] <= PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
					{
						flashAddresses.Add (addresses [i]);
						flashCounts.Add (counts [i]);
					}
					else
					{
						throw new DriverException (DisplayName, "ReadMemory", "The specified read length causes invalid device FLASH address access");
					}
				}
			}
			// Results follow the order of the requested addresses, and addresses in neither
			// region are skipped without an error.
			List<byte[]> framResults = framAddresses.Count > 0 ? ReadFram (framAddresses, framCounts, progressDelegate) : new List<byte[]> ();
			List<byte[]> flashResults = flashAddresses.Count > 0 ? ReadFlash (flashAddresses, flashCounts, progressDelegate) : new List<byte[]> ();
			List<byte[]> results = new List<byte[]> ();
			int framIndex = 0;
			int flashIndex = 0;
			for (int i = 0; i < addresses.Count; i++)
			{
				if (addresses [i] >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress && addresses [i] < PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
				{
					results.Add (framResults [framIndex++]);
				}
				else if (addresses [i] >= PC5DeviceMemoryRegions.PC5FLASHAddressRangedStartAddress && addresses [i] < PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
				{
					results.Add (flashResults [flashIndex++]);
				}
			}
			return results;
		}

		/// <summary>
		/// Converts the absolute address to an offset from the FRAM start before the device
		/// request. With start S, address S+0x10 is sent as 0x10.
		/// </summary>
		public byte[] ReadFram (uint address, int count, ProgressDelegate progressDelegate)
		{
			if (address >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress && address < PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
			{
				if (address + count <= PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
				{
					return ReadDeviceMemory (MemoryType.Fram, address - PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress, count, progressDelegate);
				}
				else
				{
					throw new DriverException (DisplayName, "ReadFram", string.Format ("Invalid fram memory read of address 0x{0:X8} caused by invalid length of {1} bytes.", address, count));
				}
			}
			else
			{
				throw new DriverException (DisplayName, "ReadFram", string.Format ("Invalid fram memory read of address 0x{0:X8}.", address));
			}
		}

		/// <summary>
		/// Addresses outside FRAM are dropped without an error, so the result can have fewer
		/// entries than the request. Only in-range entries that overrun the FRAM end throw.
		/// </summary>
		public List<byte[]> ReadFram (List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
		{
			List<uint> framAddress = new List<uint> ();
			List<int> framCount = new List<int> ();
			for (int i = 0; i < addresses.Count; i++)
			{
				if (addresses [i] >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress && addresses [i] < PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
				{
					if (addresses [i] + counts [i] <= PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
					{
						// Stored relative to the FRAM start, the same way as the single-address
						// ReadFram.
						framAddress.Add (addresses [i] - PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress);
						framCount.Add (counts [i]);
					}
					else
					{
						throw new DriverException (DisplayName, "ReadFram", "Invalid size of read");
					}
				}
			}
			if (framAddress.Count > 0)
			{
				return ReadDeviceMemory (MemoryType.Fram, framAddress, framCount, progressDelegate);
			}
			else
			{
				return new List<byte[]> ();
			}
		}

		/// <summary>
		/// Accepts any address below the flash end, because a uint is never negative. The address
		/// is passed to the device unchanged, not made relative to the flash start.
		/// </summary>
		public byte[] ReadFlash (uint address, int count, ProgressDelegate progressDelegate)
		{
			if (address >= 0 && address < PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
			{
				if (address + count <= PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
				{
					return ReadDeviceMemory (MemoryType.Flash, address, count, progressDelegate);
				}
				else
				{
					throw new DriverException (DisplayName, "ReadFlash", string.Format ("Invalid flash memory read of address 0x{0:X8} caused by invalid length of {1} bytes.", address, count));
				}
			}
			else
			{
				throw new DriverException (DisplayName, "ReadFlash", string.Format ("Invalid flash memory read of address 0x{0:X8}.", address));
			}
		}

		/// <summary>
		/// Unlike the single-address form, this uses the flash start as the lower bound. It drops
		/// out-of-range addresses without an error and keeps absolute addresses.
		/// </summary>
		public List<byte[]> ReadFlash (List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
		{
			List<uint> flashAddress = new List<uint> ();
			List<int> flashCount = new List<int> ();
			for (int i = 0; i < addresses.Count; i++)
			{
				if (addresses [i] >= PC5DeviceMemoryRegions.PC5FLASHAddressRangedStartAddress && addresses [i] < PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
				{
					if (addresses [i] + counts [i] <= PC5DeviceMemoryRegions.PC5FLASHAddressRangedEndAddress)
					{
						flashAddress.Add (addresses [i]);
						flashCount.Add (counts [i]);
					}
					else
					{
						throw new DriverException (DisplayName, "ReadFlash", "Invalid size of read");
					}
				}
			}
			if (flashAddress.Count > 0)
			{
				return ReadDeviceMemory (MemoryType.Flash, flashAddress, flashCount, progressDelegate);
			}
			else
			{
				return new List<byte[]> ();
			}
		}

		/// <summary>
		/// The only check is that the whole write ends at or before the FRAM end. The address then
		/// becomes FRAM-relative, the same form that SetDeviceAddress and the echoed write
		/// addresses use. A null data array throws when its Length is read.
		/// </summary>
		public override void WriteFram (uint address, byte[] data)
		{
			if (address >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress && address + data.Length <= PC5DeviceMemoryRegions.PC5FRAMAddressRangedEndAddress)
			{
				WriteFramMemory (address - PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress, data);
			}
			else
			{
				throw new DriverException (DisplayName, "WriteFram", string.Format ("Invalid fram memory write of address 0x{0:X8}.", address));
			}
		}

		#endregion

		#region CAN Helper Methods

		/// <summary>
		/// Every request uses an extended identifier holding this driver's deviceID and the command
		/// code. Data and DLC are left for the caller to fill.
		/// </summary>
		private Frame CreateRequest (MainCANCommand command)
		{
			Frame result = new Frame (IdentifierSize.Extended);

			Protocol.SetDeviceID (result, deviceID);

			PC5CanProtocol.SetCommand (result, (int)command);
			return result;

		}

		/// <summary>
		/// Output frames keep the order of the commands, so callers can pair them with the keys
		/// from CreateListenerKeys.
		/// </summary>
		private Frame[] CreateRequests (MainCANCommand[] commands)
		{
			List<Frame> requests = new List<Frame> ();
			foreach (MainCANCommand comd in commands)
			{
				requests.Add (CreateRequest(comd));
			}
			return requests.ToArray ();
		}

		/// <summary>
		/// Reads the command back out of the frame, so the key always matches the command that was
		/// actually sent.
		/// </summary>
		private CanListenerKey CreateListenerKey (Frame request)
		{
			return CreateListenerKey ((MainCANCommand)PC5CanProtocol.GetCommand(request));
		}

		private CanListenerKey[] CreateListenerKeys(Frame[] requests)
		{
			List<CanListenerKey> keys = new List<CanListenerKey> ();
			foreach (Frame request in requests)
			{
				keys.Add (CreateListenerKey (request));
			}

			return keys.ToArray ();
		}

		/// <summary>
		/// The mask keeps bits 20-28 for the device ID, bit 12, and bits 0-10 for the command, and
		/// ignores bit 11 and bits 13-19. For example, deviceID 3 and command 0x25 give (3 &lt;&lt;
		/// 20) | 0x1000 | 0x25 = 0x301025. Bit 12 is set in the value, so only frames with that bit
		/// can match; GetActiveErrorList tests the same bit.
		/// </summary>
		private CanListenerKey CreateListenerKey (MainCANCommand command)
		{
			int mask = 0x1FF017FF;
			int commandValue = (deviceID & 0x1FF) << 20 | 0x1000 | ((int)command & 0x7FF);
			return new CanListenerKey (mask, commandValue);
		}
		#endregion

		#region IFirmwareDriver Methods
		/// <summary>
		/// Reads the firmware info 
		/// </summary>
		/// <returns>
		/// The firmware info read from the device.
		/// </returns>
		public override FirmwareInfo ReadFirmwareInfo ()
		{
			// Assigned inside the delegate, so the result is whatever the last run of the delegate
			// stored.
			FirmwareInfo FWInfo = null;
			Frame request = CreateRequest (MainCANCommand.GetFirmwareInfo);
			
			this.Retry (3, delegate ()
					{
						Frame response = Communication.Exchange (request, CreateListenerKey (request), CommsTimeout);
						if (response != null)
						{
							if (response.DLC == 8)
							{
								FWInfo = new FirmwareInfo();
								// Bytes 3 down to 0 become major, minor, build and revision. For
								// example, data 04 03 02 01 gives version 1.2.3.4.
								FWInfo.FirmwareVersion = new Version(response.Data[3], response.Data[2], response.Data[1], response.Data[0]);
								// Bytes 4-7 are read by BitConverter in the machine's byte order.
								FWInfo.SoftwareCompatibility = BitConverter.ToInt32(response.Data, 4);
							}
							else
							{
								throw new DriverException(DisplayName, "ReadFirmwareInfo", "Invalid response frame size");
							}
						}
						else
						{
							throw new DriverException(DisplayName, "ReadFirmwareInfo", "No device response frame");
						}
					});

			return FWInfo;
		}

		public override SystemBootInfo ReadSystemBootInfo ()
		{
			SystemBootInfo retVal = null;

			// Four separate commands each return one 8-byte part of a 32-byte boot-info block.
			Frame[] requests = CreateRequests(new MainCANCommand[]
			{
				MainCANCommand.GetSysBootInfo0,
				MainCANCommand.GetSysBootInfo1,
				MainCANCommand.GetSysBootInfo2,
				MainCANCommand.GetSysBootInfo3,
			});

			this.Retry (3, delegate ()
				{
					// The four frames go out together with one listener key per command; -1 is
					// passed as the expected response count.
					Frame[] response = Communication.Exchange(requests, CreateListenerKeys (requests), CommsTimeout, -1);
					if (response != null)
					{
						if (response.Length == requests.Length)
						{
							retVal = new SystemBootInfo ();
							//4 BLOCKS of 8 byte messages incoming
							byte[] flashBytes = new byte[32];
							// Each part sets its own bit (1, 2, 4, 8), so all four arriving gives
							// 15. If one command answers twice and another never answers, the
							// frame count still equals 4 but a bit is missing, and the check below
							// throws.
							byte fourResponsePacketsGot = 0;
							foreach (Frame frame in response)
							{
								if (frame.DLC == 8)
								{
									MainCANCommand theCommand = (MainCANCommand)PC5CanProtocol.GetCommand(frame);
									switch (theCommand)
									{
										case MainCANCommand.GetSysBootInfo0:
											// Parts are placed by their command code, not by
											// arrival order, so out-of-order replies still build
											// the right block.
											Array.Copy(frame.Data, 0, flashBytes, 0, 8);
											fourResponsePacketsGot |= 1;
											break;
										case MainCANCommand.GetSysBootInfo1:
											Array.Copy(frame.Data, 0, flashBytes, 8, 8);
											fourResponsePacketsGot |= 2;
											break;
										case MainCANCommand.GetSysBootInfo2:
											Array.Copy(frame.Data, 0, flashBytes, 16, 8);
											fourResponsePacketsGot |= 4;
											break;
										case MainCANCommand.GetSysBootInfo3:
											Array.Copy(frame.Data, 0, flashBytes, 24, 8);
											fourResponsePacketsGot |= 8;
											break;
										default:
											throw new DriverException(DisplayName, "ReadSystemBootInfo", "Unknown device response frame");
									}
								}
								else
								{
									throw new DriverException(DisplayName, "ReadSystemBootInfo", "Invalid response frame size");
								}
							}

							if (fourResponsePacketsGot != 15)
							{
								throw new DriverException(DisplayName, "ReadSystemBootInfo", "Missing device response frame");
							}
							else
							{
								// Deserialized only once all four 8-byte parts are in place.
								retVal.DeserializeBinary(flashBytes);
							}

						}
						else
						{
							throw new DriverException(DisplayName, "ReadSystemBootInfo", "Missing device response frame");
						}
					}
					else
					{
						throw new DriverException(DisplayName, "ReadSystemBootInfo", "No response from device.");
					}
				});
			return retVal;
		}

		#endregion

		#region Internal Memory Read and Write Methods

		/// <summary>
		/// Reads in blocks of up to MaxBlockSize bytes, and each block is one request with a 4-byte
		/// address and a 2-byte length (DLC 6). The reply is expected as ceil(blockSize / 8)
		/// frames. For example, count 600 reads blocks of 256, 256 and 88, and the last block
		/// expects 11 frames. A count of 0 returns an empty array without any exchange.
		/// </summary>
		private byte[] _UncheckedReadDeviceMemory(MemoryType memoryType, uint address, int count, ProgressDelegate progressDelegate)
		{
			byte[] data = new byte[count];

			int offset = 0;
			while (offset < count)
			{
				if (progressDelegate != null)
				{
					// Progress is reported before each block, so it never reaches 100 here. For
					// count 600 the reports are 0, 42 and 85.
					int percentage = (int)(((double)(offset) / count) * 100);
					percentage = Math.Min(100, percentage);
					percentage = Math.Max(0, percentage);
					progressDelegate(percentage, "Reading Memory".Localize());
				}

				int blockSize = Math.Min(MaxBlockSize, count - offset);
				MainCANCommand command = memoryType == MemoryType.Fram ? MainCANCommand.ReadFram : MainCANCommand.ReadFlash;
				Frame request = CreateRequest(command);
				request.DLC = 6;
				// The address is advanced by offset, so each block asks for the next part of the
				// range.
				BitConverter.GetBytes((uint)(address + offset)).CopyTo(request.Data, 0);
				BitConverter.GetBytes((ushort)blockSize).CopyTo(request.Data, 4);

				int packetCount = (int)Math.Ceiling(blockSize / 8f);
				Frame[] responses = Communication.Exchange(request, CreateListenerKey (request), CommsTimeout, packetCount);
				if (responses != null)
				{
					if (responses.Length == packetCount)
					{
						int packetOffset = 0;

						for (int i = 0; i < responses.Length; i++)
						{
							// Only acknowledged frames contribute bytes. If any frame is not an
							// ACK, packetOffset falls short and the check after the loop throws.
							if (PC5CanProtocol.GetIsACK(responses[i]))
							{
								int count2 = responses[i].DLC;

								// If we have more data than we expected, we truncate the last frame,
								//	because the last frame contains junk data for part of the 
								//	data frame.
								if (packetOffset + count2 > blockSize)
								{
									count2 = blockSize - packetOffset;
								}
								Buffer.BlockCopy(responses[i].Data, 0, data, offset + packetOffset, count2);
								packetOffset += count2;
							}
						}
						// A block counts as done only when its acknowledged frames supplied at
						// least blockSize bytes; otherwise the read fails instead of returning a
						// partial block.
						if (packetOffset >= blockSize)
						{
							offset += blockSize;
						}
						else
						{
							throw new DriverException(string.Format("PC5 CAN Driver: ReadDeviceMemory: Missing response CAN frame(s)! Expected 0x{0:X} bytes but received 0x{1:X}.", blockSize, packetOffset));
						}
					}
					else
					{
						throw new DriverException(DisplayName, "ReadDeviceMemory", string.Format("PC5 CAN Driver: ReadDeviceMemory: Received {0} response frames, expected: {1}", responses.Length, packetCount));
					}
				}
				else
				{
					throw new DriverException(DisplayName, "ReadDeviceMemory", "PC5 CAN Driver: ReadDeviceMemory: No response from device!");
				}
			}
			return data;
		}


		/// <summary>
		/// Reads the same range twice and accepts it only if both copies match byte for byte.
		/// Tracing the loop condition: i goes 0 to 1, 1 to 2, 2 to 3, then 3 &lt; 3 fails, so at
		/// most four pairs (eight reads) run before throwing. The progress callback restarts from 0
		/// for every read.
		/// </summary>
		protected byte[] ReadDeviceMemory(MemoryType memoryType, uint address, int count, ProgressDelegate progressDelegate)
		{
			int i = 0;
			byte[] memoryBytes1;
			byte[] memoryBytes2;
			bool consistent;
			do
			{
				memoryBytes1 = _UncheckedReadDeviceMemory(memoryType, address, count, progressDelegate);
				memoryBytes2 = _UncheckedReadDeviceMemory(memoryType, address, count, progressDelegate);
				consistent = memoryBytes1.SequenceEqual(memoryBytes2);
			} while((consistent == false) && (i++ < 3));

			if (consistent == false)
			{
				throw new DriverException("PC5 CAN Driver: Repeated inconsistent memory read, cannot read PC5 memory, check communication!");
			}
			return memoryBytes1;
		}


		/// <summary>
		/// Each entry is read on its own with its own double-read check, so one unstable range
		/// throws for the whole list.
		/// </summary>
		protected List<byte[]> ReadDeviceMemory(MemoryType memoryType, List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
		{
			if (addresses.Count != counts.Count)
			{
				throw new ArgumentException("Error: Addresses and counts must be the same length!", "addresses");
			}
			List<byte[]> returnListBytes = new List<byte[]> (addresses.Count);
			for (int i = 0; i < addresses.Count; i++)
			{
				returnListBytes.Add(ReadDeviceMemory(memoryType, addresses[i], counts[i], progressDelegate));
			}
			return returnListBytes;
		}

		/// <summary>
		/// writeSyncRoot is static, so FRAM writes from every driver instance run one at a time.
		/// The address is set once, and the device is expected to advance it itself: each ACK
		/// echoes the address just past the bytes it took. For example, 20 bytes at 0x100 go out as
		/// frames of 8, 8 and 4, and the expected echoes are 0x108, 0x110 and 0x114.
		/// </summary>
		protected void WriteFramMemory (uint address, byte[] data)
		{
			lock (writeSyncRoot)
			{
				bool retVal = SetDeviceAddress (address);
				if (retVal)
				{
					int offset = 0;

					// Loop over the entire data array writing bytes to the device 
					// until we run out or we get a failure.
					while (offset < data.Length && retVal)
					{
						// Caps each batch at MaxBlockSize bytes, which gives at most 32 data
						// frames per exchange.
						int blockSize = data.Length - offset;
						if (blockSize > MaxBlockSize)
						{
							blockSize = MaxBlockSize;
						}

						int packetCount = blockSize / 8;
						if (blockSize % 8 != 0)
						{
							packetCount++;
						}

						Frame[] requests = new Frame[packetCount];
						int localOffset = 0;
						for (int i = 0; i < packetCount; i++)
						{
							int blockLessTo = blockSize - localOffset;
							if (blockLessTo > 8)
							{
								blockLessTo = 8;
							}
							MainCANCommand command = MainCANCommand.WriteFram;
							Frame request = CreateRequest(command);
							request.DLC = Convert.ToByte(blockLessTo);
							Array.Copy(data, (offset + localOffset), request.Data, 0, blockLessTo);
							localOffset += blockLessTo;
							requests[i] = request;
						}

						// All frames carry the same WriteFram command, so one key built from the
						// first frame matches every reply.
						Frame[] responses = Communication.Exchange(requests, CreateListenerKey (requests [0]), CommsTimeout, -1);
						if (responses != null)
						{
							if (responses.Length == requests.Length)
							{
								for (int i = 0; i < responses.Length; i++)
								{
									if (PC5CanProtocol.GetIsACK(responses[i]))
									{
										// offset moves forward only on a matching echo, and that
										// is what advances the outer loop. Replies are compared by
										// position, so reordered traffic fails this check.
										if (BitConverter.ToUInt32(responses[i].Data, 0) == address + offset + requests[i].DLC)
										{
											offset += requests[i].DLC;
										}
										else
										{
											throw new DriverException(DisplayName, "WriteFram", "Device response frame was an invalid address. (CAN traffic may be out of order).");
										}
									}
									else
									{
										Logger.Error("PC5 CAN Driver: WriteFram, Error! Device response frame was a NAK", "");
										throw new DriverException(DisplayName, "WriteFram", "Device response frame was a NAK");
									} 
								}
							}
							else
							{
								throw new DriverException("PC5 CAN Driver: WriteFram: Error, invalid number of responses!");
							}
						}
						else
						{
							Logger.Error("PC5 CAN Driver: WriteFram, Error! No device response", "");
							throw new DriverException(DisplayName, "WriteFram", "No device response");
						}
					}
				}
				else
				{
					throw new DriverException ("Failed to set device FRAM write address!");
				}
			}

		}

		/// <summary>
		/// Sets the device memory address to be used with following WriteMemory and ReadMemory methods
		/// </summary>
		/// <returns>
		/// True if the set address is successful.
		/// </returns>
		public bool SetDeviceAddress (uint address)
		{
			bool retVal = true;

			Frame request = CreateRequest(MainCANCommand.SetAddress);
			request.DLC = 4;
			BitConverter.GetBytes(address).CopyTo(request.Data, 0);

			this.Retry (3, delegate ()
				{
					Frame response = Communication.Exchange(request, CreateListenerKey (request), CommsTimeout);
					if (response != null)
					{
						if (PC5CanProtocol.GetIsACK(response))
						{
							if (BitConverter.ToUInt32(response.Data, 0) != address)
							{
								retVal = false;
								throw new DriverException(DisplayName, "SetAddress", "Device response frame was a invalid address");
							}
							retVal = true;
						}
						else
						{
							retVal = false;
							throw new DriverException(DisplayName, "SetAddress", "Device response frame was a NAK");
						}
					}
					else
					{
						throw new DriverException(DisplayName, "SetAddress", "No device response");
					}
				});
			return retVal;
		}
		#endregion

		#region IChannel Methods

		/// <summary>
		/// Holds the last channel-ID list and the frames built for it. The list is cloned so that
		/// later changes to the caller's array do not affect the cache, and the same frame objects
		/// are sent again on the next matching call.
		/// </summary>
		private Frame[] _LastRequests;
		private DeviceChannelID[] _LastChannelIds;

		public override DeviceChannelStatus[] GetChannelStatus (DeviceChannelID[] ids)
		{
			//Cache last request  
			Frame[] requests = null;
			if (_LastChannelIds != null && _LastRequests!=null && ids.SequenceEqual(_LastChannelIds))
			{
				requests = _LastRequests;
			}
			
			DeviceChannelStatus[] channels = new DeviceChannelStatus[0];

			if (requests == null)
			{
				// Channel IDs are packed one byte each, up to 8 per frame. For example, 20 IDs
				// become 3 frames carrying 8, 8 and 4 IDs.
				int cycles = ids.Length / 8;
				if (ids.Length % 8 != 0)
					cycles++;

				requests = new Frame[cycles];

				int offset = 0;
				for (int i = 0; i < cycles; i++)
				{

					int blockLessTo = ids.Length - offset;
					if (blockLessTo > 8)
					{
						blockLessTo = 8;
					}
					MainCANCommand command = MainCANCommand.GetChannels;
					Frame request = CreateRequest(command);
					request.DLC = Convert.ToByte(blockLessTo);
					for (int j = 0; j < blockLessTo; j++)
					{
						request.Data[j] = (byte)ids[j + offset];
					}
					offset += blockLessTo;
					requests[i] = request;
				}
				_LastChannelIds = ids.Clone() as DeviceChannelID[];
				_LastRequests = requests;
			}

			// Uses a fixed 75 ms timeout instead of CommsTimeout and expects one reply per
			// requested channel.
			Frame[] responses = Communication.Exchange(requests, CreateListenerKey (requests[0]), 75, ids.Length);
			if (responses != null)
			{
				channels = new DeviceChannelStatus[responses.Length];
				for (int i = 0; i < responses.Length; i++)
				{
					// Each reply names its channel in byte 0, so results follow reply order, not
					// request order.
					var chId = (DeviceChannelID)responses[i].Data[0];
					var chType = DeviceChannelStatus.GetChannelType(chId);
					float data = 0;

					// Values start at byte 1 and are read by BitConverter in machine byte order.
					// Any type not listed leaves the value at 0.
					switch (chType)
					{
						// U8 reads byte 1 as an unsigned byte and S8 reads it as a signed byte.
						case DeviceChannelType.U8:
							data = responses[i].Data[1];
							break;
						case DeviceChannelType.S8:
							data = (sbyte)responses[i].Data[1];
							break;
						case DeviceChannelType.U16:
							data = BitConverter.ToUInt16(responses[i].Data, 1);
							break;
						case DeviceChannelType.S16:
							data = BitConverter.ToInt16(responses[i].Data, 1);
							break;
						case DeviceChannelType.U32:
							data = BitConverter.ToUInt32(responses[i].Data, 1);
							break;
						case DeviceChannelType.S32:
							data = BitConverter.ToInt32(responses[i].Data, 1);
							break;
						default:
							break;
					}

					int prec = DeviceChannelStatus.GetChannelPrecision (chId);
					if (prec > 0)
					{
						// The raw value is scaled by the channel precision. For example, raw 1234
						// with precision 2 becomes 12.34.
						data = (float)Math.Round (data / Math.Pow (10, prec), prec);
					}
					channels[i] = new DeviceChannelStatus(chId, responses[i].Timestamp, data);
				}
			}
			else
			{
				throw new DriverException(DisplayName, "GetChannelStatus", "Device response frame missing");
			}
			return channels;
		}

		#endregion

		#region IMaintenance methods

		public override bool EnterEditMode ()
		{
			bool success = false;

			Frame request = CreateRequest(MainCANCommand.EnterEditMode);

			this.Retry (3, delegate ()
				{
					// A NAK does not throw and gives false; only a missing reply throws.
					Frame response = Communication.Exchange (request, CreateListenerKey (request), CommsTimeout);
					if (response != null)
					{
						// Success follows the acknowledge flag of the reply.
						if (PC5CanProtocol.GetIsACK(response))
						{
							success = true;
						}
					}
					else
					{
						throw new DriverException(DisplayName, "EnterEditMode", "Device response frame missing");

					}
				});
			return success;
		}

		public override bool ExitEditMode ()
		{
			bool success = false;

			Frame request = CreateRequest(MainCANCommand.ExitEditMode);

			this.Retry (3, delegate ()
				{
					// Same pattern as EnterEditMode: an ACK gives true, a NAK gives false, and no
					// reply throws.
					Frame response = Communication.Exchange (request, CreateListenerKey (request), CommsTimeout);
					if (response != null)
					{
						if (PC5CanProtocol.GetIsACK(response))
						{
							success = true;
						}
					}
					else
					{
						throw new DriverException(DisplayName, "ExitEditMode", "No device response");
					}
				});

			return success;
		}

		public override bool UpdateDevice ()
		{
			bool success = false;

			Frame request = CreateRequest(MainCANCommand.UpdateDevice);
			this.Retry (3, delegate ()
				{
					// Same pattern as EnterEditMode: an ACK gives true, a NAK gives false, and no
					// reply throws.
					Frame response = Communication.Exchange (request, CreateListenerKey (request), CommsTimeout);
					if (response != null)
					{
						if (PC5CanProtocol.GetIsACK(response))
						{
							success = true;
						}
					}
					else
					{
						throw new DriverException(DisplayName, "UpdateDevice", "No response from device");
					}
				});
			return success;
		}

		public override byte[] GetActiveErrorList ()
		{
			// 44 bytes: 4 from the first status command and 8 from each of the other five (4 + 5 ×
			// 8).
			byte[] retVal = new byte[44];

			Frame[] requests = CreateRequests(new MainCANCommand[]
			{
				MainCANCommand.GetErrorStatus1,
				MainCANCommand.GetErrorStatus2,
				MainCANCommand.GetErrorStatus3,
				MainCANCommand.GetErrorStatus4,
				MainCANCommand.GetErrorStatus5,
				MainCANCommand.GetErrorStatus6
			});

			this.Retry (3, delegate ()
				{
					// Uses a fixed 1000 ms timeout. Only the total reply count is checked, not
					// which commands answered.
					Frame[] response = Communication.Exchange (requests, CreateListenerKeys (requests), 1000, -1);
					if (response != null && response.Length == requests.Length)
					{
						foreach (Frame frame in response)
						{
							// Frames without bit 12 are skipped, and their slots in the result
							// stay zero.
							if ((frame.ID & 0x1000) != 0)
							{
								MainCANCommand theCommand = (MainCANCommand)PC5CanProtocol.GetCommand(frame);
								switch (theCommand)
								{
									case MainCANCommand.GetErrorStatus1:
										Array.Copy(frame.Data, 0, retVal, 0, 4);
										break;
									case MainCANCommand.GetErrorStatus2:
										Array.Copy(frame.Data, 0, retVal, 4, 8);
										break;
									case MainCANCommand.GetErrorStatus3:
										Array.Copy(frame.Data, 0, retVal, 12, 8);
										break;
									case MainCANCommand.GetErrorStatus4:
										Array.Copy(frame.Data, 0, retVal, 20, 8);
										break;
									case MainCANCommand.GetErrorStatus5:
										Array.Copy(frame.Data, 0, retVal, 28, 8);
										break;
									case MainCANCommand.GetErrorStatus6:
										Array.Copy(frame.Data, 0, retVal, 36, 8);
										break;
									default:
										break;
								}
							}
						}
					}
					else
					{
						throw new DriverException(DisplayName, "GetActiveErrorList", "No response from device");
					}

				}
				);
			// The buffer is allocated outside the delegate, so bytes written during a failed
			// attempt stay in the result.
			return retVal;
		}

		public override bool ClearErrors ()
		{
			bool success = false;

			Frame request = CreateRequest(MainCANCommand.ClearErrors);

			this.Retry (3, delegate ()
				{
					// Same pattern as EnterEditMode: an ACK gives true, a NAK gives false, and no
					// reply throws.
					Frame response = Communication.Exchange (request, CreateListenerKey (request), CommsTimeout);
					if (response != null)
					{
						if (PC5CanProtocol.GetIsACK(response))
						{
							success = true;
						}
					}
					else
					{
						throw new DriverException(DisplayName, "ClearErrors", "No response from device");
					}

				}
				);
			return success;
		}

		#endregion

		#region IStreaming Methods

		/// <summary>
		/// Streaming is not supported over this CAN driver, and every streaming member throws
		/// NotSupportedException.
		/// </summary>
		public override bool WriteStreamConfig (PCVStreamConfig config, StreamID streamID)
		{
			throw new NotSupportedException ();
		}

		public override bool ReadStreamConfig (StreamID streamID, out bool configWasRead, out PCVStreamConfig config, out StreamStatus status)
		{
			throw new NotSupportedException ();
		}

		public override bool SuspendStreaming (StreamID streamID)
		{
			throw new NotSupportedException ();
		}

		public override bool ResumeStreaming (StreamID streamID)
		{
			throw new NotSupportedException ();
		}

		#endregion

		#region Private objects

		/// <summary>
		/// The largest number of bytes in one read request or one write batch, which is 32 frames
		/// of 8 bytes.
		/// </summary>
		private const int MaxBlockSize = 256;

		private static object readSyncRoot = new object();
		/// <summary>
		/// Static, so the FRAM write lock is shared by every BaseCanDriver instance in the process.
		/// </summary>
		private static object writeSyncRoot = new object();

		private int deviceID;

		private IDevice device;

		/// <summary>
		/// Reply timeout in milliseconds, shared by every instance; channel status and error-list
		/// reads use their own fixed values instead.
		/// </summary>
		private static int CommsTimeout = 2000; //Timeout in mSec
		private static int MaxCanExchanges = 5;


		#endregion
	}
}
