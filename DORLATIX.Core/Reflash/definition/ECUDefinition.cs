using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DORLATIX.Channels;
using DORLATIX.Reflash.definition.configuration;

namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// The definition of one ECU (one tune compatibility): which ECU it is and the live values
    /// (monitors) it can report, by their ID names.
    /// </summary>
    public class ECUDefinition
    {
        public EcuID EcuID { get; set; }

        public string Revision { get; set; }

        /// <summary>The file the definition was read from.</summary>
        public string SourceFilePath { get; set; }

        public Dictionary<string, ChannelMonitor> Monitors { get; private set; } = new Dictionary<string, ChannelMonitor>();

        /// <summary>The tune compatibility (EcuID.TuneCompat) the definition serves.</summary>
        public string TuneCompatibility
        {
            get { return EcuID?.TuneCompat; }
            set { (EcuID = EcuID ?? new EcuID()).TuneCompat = value; }
        }

        public Dictionary<string, TableDefinition> TableDefinitions { get; private set; } = new Dictionary<string, TableDefinition>();

        public Dictionary<string, Datatype> Datatypes { get; private set; } = new Dictionary<string, Datatype>();

        public List<ConfigurationAdapter> ConfigurationAdapters { get; private set; } = new List<ConfigurationAdapter>();

        public IEnumerable<TableDefinition> VisibleTableDefinitions => TableDefinitions.Values.Where(t => t.UserVisible);

        private static readonly Regex QueryForm = new Regex(@"^\s*(@@?)\s*after\s+(\w+)(?:\[(\d+),(\d+)\])?\s*(?:\+\s*(0x[0-9A-Fa-f]+|\d+))?\s*$");

        /// <summary>
        /// Answers a query over an image: "@ after T[x,y]" is the value of cell (x, y) of table T;
        /// "@@ after T[x,y]" reads that cell as a pointer (its raw value, 0 for none) into T's part
        /// of the image, giving raw + T.FinalAddressOffset. Without [x,y] the cell is [0,0]. Either
        /// may end in "+ n", added to a found answer (a null pointer stays 0).
        /// </summary>
        public int Query(string query, IList<byte> image)
        {
            Match m = QueryForm.Match(query);
            if (!m.Success)
                throw new FormatException("Not a definition query: " + query);
            TableDefinition table = TableDefinitions[m.Groups[2].Value];
            int x = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0, y = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 0;
            int add = m.Groups[5].Success ? ParseInt(m.Groups[5].Value) : 0;
            if (m.Groups[1].Value == "@")
                return (int)Math.Round(table.GetValue(x, y, this, null, image)) + add;
            long pointer = (long)table.GetValueRaw(x, y, this, null, image);
            return pointer == 0 ? 0 : (int)pointer + table.FinalAddressOffset + add;
        }

        /// <summary>A copy whose tables can be changed, added and removed without touching this one.</summary>
        public object Clone()
        {
            var copy = (ECUDefinition)MemberwiseClone();
            copy.EcuID = EcuID == null ? null : new EcuID { TuneCompat = EcuID.TuneCompat, VehicleManufacturer = EcuID.VehicleManufacturer, VehicleModel = EcuID.VehicleModel, EcuManufacturer = EcuID.EcuManufacturer, EcuModel = EcuID.EcuModel };
            copy.Monitors = new Dictionary<string, ChannelMonitor>(Monitors);
            copy.TableDefinitions = TableDefinitions.ToDictionary(t => t.Key, t => (TableDefinition)t.Value.Clone());
            copy.Datatypes = new Dictionary<string, Datatype>(Datatypes);
            copy.ConfigurationAdapters = new List<ConfigurationAdapter>(ConfigurationAdapters);
            return copy;
        }

        /// <summary>
        /// Reads a definition file: a "definition" element (tunecompat, revision) holding
        /// "datatype" elements (id, width 1/2/4, signed, little, float, mask, factor, addend, min,
        /// max) and "table" elements (id, name, group, description, address or addressstring,
        /// rel, flags and children as space-separated lists, datatype, visible) whose optional "x"
        /// and "y" elements give the axes (id, name, length, address, datatype, flags, virtual).
        /// The format is the project's own, extended for the live values (PV12Driver): the
        /// "definition" element also names the ECU (vehiclemanufacturer, vehiclemodel,
        /// ecumanufacturer, ecumodel) and holds "monitor" elements (id, name, type as a MonitorType
        /// name, _OBD_Live_Monitor_ if none, pid: the OBD identifier, datatype, source and channel:
        /// the SourceTypeID name and number of the channel posted on, components: the ids of
        /// monitors listed before it).
        /// </summary>
        public static ECUDefinition Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            var def = new ECUDefinition
            {
                SourceFilePath = path, Revision = (string)root.Attribute("revision"),
                EcuID = new EcuID
                {
                    TuneCompat = (string)root.Attribute("tunecompat"), VehicleManufacturer = (string)root.Attribute("vehiclemanufacturer"),
                    VehicleModel = (string)root.Attribute("vehiclemodel"), EcuManufacturer = (string)root.Attribute("ecumanufacturer"), EcuModel = (string)root.Attribute("ecumodel"),
                },
            };
            foreach (XElement e in root.Elements("datatype"))
            {
                def.Datatypes.Add((string)e.Attribute("id"), new Datatype
                {
                    IDName = (string)e.Attribute("id"),
                    Width = (FieldWidth)ParseInt((string)e.Attribute("width") ?? "1"),
                    Signed = (bool?)e.Attribute("signed") ?? false,
                    LittleEndian = (bool?)e.Attribute("little") ?? false,
                    Float = (bool?)e.Attribute("float") ?? false,
                    Mask = (uint)ParseInt((string)e.Attribute("mask") ?? "0"),
                    Factor = (double?)e.Attribute("factor") ?? 1,
                    Addend = (double?)e.Attribute("addend") ?? 0,
                    MinValue = (double?)e.Attribute("min") ?? 0,
                    MaxValue = (double?)e.Attribute("max") ?? 0,
                });
            }
            foreach (XElement e in root.Elements("table"))
            {
                var table = new TableDefinition
                {
                    IDName = (string)e.Attribute("id"),
                    Name = (string)e.Attribute("name") ?? (string)e.Attribute("id"),
                    Group = (string)e.Attribute("group") ?? "",
                    Description = (string)e.Attribute("description"),
                    AddressString = (string)e.Attribute("addressstring"),
                    Rel = (string)e.Attribute("rel"),
                    StaticAddress = ParseInt((string)e.Attribute("address") ?? "0"),
                    Datatype = def.Datatypes[(string)e.Attribute("datatype")],
                    UserVisible = (bool?)e.Attribute("visible") ?? false,
                };
                table.Flags.AddRange(Words(e.Attribute("flags")));
                table.Children.AddRange(Words(e.Attribute("children")));
                table.X_Axis = LoadAxis(def, e.Element("x"));
                table.Y_Axis = LoadAxis(def, e.Element("y"));
                def.TableDefinitions.Add(table.IDName, table);
            }
            foreach (XElement e in root.Elements("monitor"))
            {
                var monitor = new ChannelMonitor
                {
                    IDName = (string)e.Attribute("id"),
                    Name = (string)e.Attribute("name") ?? (string)e.Attribute("id"),
                    MonitorType = (MonitorType)Enum.Parse(typeof(MonitorType), (string)e.Attribute("type") ?? nameof(MonitorType._OBD_Live_Monitor_)),
                    IndexAddr = (uint)ParseInt((string)e.Attribute("pid") ?? "0"),
                    Channel = e.Attribute("channel") == null ? null : new ChannelID((SourceTypeID)Enum.Parse(typeof(SourceTypeID), (string)e.Attribute("source")), 0, (uint)ParseInt((string)e.Attribute("channel"))),
                };
                if (e.Attribute("datatype") != null)
                    monitor.Datatype = def.Datatypes[(string)e.Attribute("datatype")];
                monitor.Components.AddRange(Words(e.Attribute("components")).Select(c => def.Monitors[c]));
                def.Monitors.Add(monitor.IDName, monitor);
            }
            return def;
        }

        private static AxisDefinition LoadAxis(ECUDefinition def, XElement e)
        {
            var axis = new AxisDefinition { VirtualAxis = true };
            if (e != null)
            {
                axis.IDName = (string)e.Attribute("id");
                axis.Name = (string)e.Attribute("name");
                axis.Length = ParseInt((string)e.Attribute("length") ?? "1");
                axis.StaticAddress = ParseInt((string)e.Attribute("address") ?? "0");
                axis.VirtualAxis = (bool?)e.Attribute("virtual") ?? e.Attribute("datatype") == null;
                if (e.Attribute("datatype") != null)
                    axis.Datatype = def.Datatypes[(string)e.Attribute("datatype")];
                axis.Flags.AddRange(Words(e.Attribute("flags")));
            }
            return axis;
        }

        private static IEnumerable<string> Words(XAttribute attribute)
        {
            return ((string)attribute ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int ParseInt(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? (int)uint.Parse(text.Substring(2), NumberStyles.HexNumber) : int.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
