/*
 * Turns one PVMDevice into the unit's three stored blocks. PopulateMapBinaries walks the tables in
 * order, appending each table's axes and encoded values to the secondary block and writing its
 * headers into the primary block, with the device addresses of those bytes. EncodeValues packs a
 * table's values by the kind its channel code selects, and EncodeNotes lays the notes out in fixed
 * slots. The caller supplies the device addresses where the primary and secondary blocks will sit,
 * and every address in the output is computed from them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// Lays out a unit's map as the three blocks the unit stores (the form MapReader reads back):
    /// the primary block is the table list (header count, header address) followed by the table
    /// headers; the secondary block holds the axes and table values; the tertiary block holds the
    /// notes, 256 bytes per map position from position 1 (128 for a CMDM).
    /// </summary>
    public static class PVMWriter
    {
        public static void PopulateMapBinaries(PVMDevice device, uint primaryAddress, uint secondaryAddress, out byte[] primaryBinary, out byte[] secondaryBinary, out byte[] tertiaryBinary)
        {
            var secondary = new List<byte>();
            var headers = new List<byte>();
            int count = 0;
            // Appends a chunk to the secondary block and returns its device address, which is the
            // secondary base plus the bytes already placed; with a base of 0x1000 and 192 bytes
            // placed, the next chunk lands at 0x10C0.
            Func<byte[], int> place = bytes =>
            {
                int address = (int)(secondaryAddress + (uint)secondary.Count);
                secondary.AddRange(bytes);
                return address;
            };
            foreach (PVMTable table in device.Tables)
            {
                // An axis with more than 47 points makes ToBinary throw PVMException, which
                // abandons the whole export; a table with no Y axis stores address 0.
                int xAxis = place(table.XAxis.ToBinary());
                int yAxis = table.YAxis == null ? 0 : place(table.YAxis.ToBinary());
                int data = place(EncodeValues(device, table));
                // Axes and values are written once per table, and every header for the table
                // points at that same data.
                var channels = table.Channels.Count > 0 ? table.Channels : new List<int> { PVMTable.GetDeviceChannelIndex(table.Channel) };
                // With no gears set, one header covers all the unit's gears; with 5 gears the id
                // is (1 << 5) - 1 = 0x1F.
                var gears = table.Gears.Count > 0 ? table.Gears : new List<PVMTableGear> { (PVMTableGear)((1 << device.SystemInfo.NumberOfGears) - 1) };
                foreach (int channel in channels)
                {
                    foreach (PVMTableGear gear in gears)
                    {
                        // One header is written for each pairing of channel and gear; the channel
                        // code keeps the table's base code and swaps its index, so 0xD1 written
                        // for channel 3 becomes 0xD0 + 3 = 0xD3.
                        headers.AddRange(new PVMTableHeader
                        {
                            DataAddress = data,
                            XAxisAddress = xAxis,
                            YAxisAddress = yAxis,
                            Channel = (byte)(table.Channel - PVMTable.GetDeviceChannelIndex(table.Channel) + channel),
                            TableClass = table.TableClass,
                            Dimension = table.YAxis == null ? TableDimension.X_AXIS_ONLY : TableDimension.X_AXIS_AND_Y_AXIS,
                            Position = (byte)table.Position,
                            TableId = (byte)gear,
                        }.ToBinary());
                        count++;
                    }
                }
            }

            // The primary block is the header count, then the headers' address with the top bit
            // cleared, then the headers; the address is the primary base plus 8 because the
            // headers follow those two 4-byte fields.
            var primary = new List<byte>(BitConverter.GetBytes(count));
            primary.AddRange(BitConverter.GetBytes((int)((primaryAddress + 8) & 0x7FFFFFFF)));
            primary.AddRange(headers);
            primaryBinary = primary.ToArray();
            secondaryBinary = secondary.ToArray();
            tertiaryBinary = EncodeNotes(device);
        }

        /// <summary>
        /// Values go out column by column (all X for the first Y point, then the next), each scaled
        /// by 10^precision into the channel's integer or float kind.
        /// </summary>
        private static byte[] EncodeValues(PVMDevice device, PVMTable table)
        {
            // The channel code alone chooses the storage kind and the scale, so 0x7A at precision
            // 1 stores -2.5 as the short -25.
            TableChannelInfo info = PVMTable.GetChannelInfo(table.Channel);
            double scale = Math.Pow(10, info.Precision);
            var bytes = new List<byte>();
            for (int y = 0; y < table.Values.GetLength(1); y++)
            {
                for (int x = 0; x < table.Values.GetLength(0); x++)
                {
                    double value = table.Values[x, y];
                    switch (info.ChannelType)
                    {
                        case TableChannelType.UNSIGNED_INT_08:
                            bytes.Add((byte)Math.Round(value * scale));
                            break;
                        case TableChannelType.SIGNED_INT_08:
                            bytes.Add((byte)(sbyte)Math.Round(value * scale));
                            break;
                        // With DSThreshold 20 and DSSlope 2, an advance of 30 becomes 20 + 10 / 2
                        // = 25, which is stored as 25 + 100 = 125.
                        case TableChannelType.ADVANCE:
                            // Undo the dual slope MapReader applies above DSThreshold.
                            if (device.DSSlope > 0 && value > device.DSThreshold)
                                value = device.DSThreshold + (value - device.DSThreshold) / device.DSSlope;
                            bytes.Add((byte)Math.Round((value + 100) * scale));
                            break;
                        case TableChannelType.UNSIGNED_INT_16:
                            bytes.AddRange(BitConverter.GetBytes((ushort)Math.Round(value * scale)));
                            break;
                        case TableChannelType.SIGNED_INT_16:
                            bytes.AddRange(BitConverter.GetBytes((short)Math.Round(value * scale)));
                            break;
                        case TableChannelType.FLOAT:
                            bytes.AddRange(BitConverter.GetBytes((float)Math.Round(value * scale)));
                            break;
                        // Codes with no kind get -1 from GetChannelInfo and fall through to 4-byte
                        // ints.
                        default:
                            bytes.AddRange(BitConverter.GetBytes((int)Math.Round(value * scale)));
                            break;
                    }
                }
            }
            return bytes.ToArray();
        }

        private static byte[] EncodeNotes(PVMDevice device)
        {
            // The buffer ends at the highest note position, so notes at position 3 with 256-byte
            // slots give 768 bytes and the third slot starts at offset 512. A null Notes array or
            // no positive position gives an empty block.
            int size = device.Type == PVMDeviceType.CMDM ? 128 : 256;
            int positions = 0;
            foreach (PVMDeviceNotes notes in device.Notes ?? new PVMDeviceNotes[0])
                positions = Math.Max(positions, notes?.position ?? 0);
            var data = new byte[positions * size];
            foreach (PVMDeviceNotes notes in device.Notes ?? new PVMDeviceNotes[0])
            {
                if (notes != null && notes.position > 0 && notes.Notes != null)
                {
                    byte[] text = Encoding.UTF8.GetBytes(notes.Notes);
                    // At most size - 1 bytes are copied, so each slot keeps at least one trailing
                    // zero byte.
                    Array.Copy(text, 0, data, (notes.position - 1) * size, Math.Min(text.Length, size - 1));
                }
            }
            return data;
        }
    }
}
