/*
 * Writes a dictionary of part records to a text file as one block per record: a PartNumber line, a
 * Description line, one key=value line per entry in the record's values map, then an "End Record"
 * line and a blank line.
 */
using System.Collections.Generic;
using System.IO;

namespace DORLATIX.Devices.PC5.Configs.RecordFiles
{
    public class PcDbRecord
    {
        public string PartNumber { get; set; } = "";
        public string Description { get; set; } = "";

        /// <summary>
        /// Extra fields, written after Description in the dictionary's enumeration order; keys and
        /// values go out as-is, with no escaping of "=" or line breaks.
        /// </summary>
        public Dictionary<string, string> values = new Dictionary<string, string>();

        public PcDbRecord() { }
        
        public PcDbRecord(string partNumber, string description)
        {
            PartNumber = partNumber;
            Description = description;
        }
    }

    public static class RecFileExporter
    {
        public static void SavePcDbFile(string filename, Dictionary<string, PcDbRecord> PcRecords)
        {
            // Creates or overwrites the file. An empty dictionary leaves an empty file, and the
            // outer dictionary keys are never written.
            using (StreamWriter writer = new StreamWriter(filename))
            {
                foreach (PcDbRecord record in PcRecords.Values)
                {
                    writer.WriteLine("PartNumber=" + record.PartNumber);
                    writer.WriteLine("Description=" + record.Description);
                    foreach (KeyValuePair<string, string> keyPair in record.values)
                    {
                        writer.WriteLine(keyPair.Key + "=" + keyPair.Value);
                    }
                    writer.WriteLine("End Record");
                    writer.WriteLine("");

                }
            }
        }
    }
}
