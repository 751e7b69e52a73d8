using System;
using System.Collections.Generic;
using DORLATIX.Maps;
using DORLATIX.Reflash.data;

namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// Where and how a table of a tune lives in a file's image: its cells (X_Axis.Length by
    /// Y_Axis.Length values of Datatype, X varying fastest) start at an address that is fixed
    /// (StaticBaseAddress, else StaticAddress + FinalAddressOffset) or found by a query over other
    /// tables (AddressString); a table listed in the file's configuration tables is kept there.
    /// </summary>
    public class TableDefinition : ICloneable
    {
        public string IDName { get; set; }

        public string Name { get; set; }

        public string Group { get; set; }

        public string Description { get; set; }

        /// <summary>A query (see ECUDefinition.Query) giving the table's address.</summary>
        public string AddressString { get; set; }

        /// <summary>The table this one depends on (e.g. its enable flag).</summary>
        public string Rel { get; set; }

        /// <summary>The ID names of the tables shown and hidden with this one.</summary>
        public List<string> Children { get; private set; } = new List<string>();

        public List<string> Flags { get; private set; } = new List<string>();

        public int StaticAddress { get; set; }

        /// <summary>The table's address in the image when it was placed there directly (0: none).</summary>
        public int StaticBaseAddress { get; set; }

        public int FinalAddressOffset { get; set; }

        public AxisDefinition X_Axis { get; set; } = new AxisDefinition { VirtualAxis = true };

        public AxisDefinition Y_Axis { get; set; } = new AxisDefinition { VirtualAxis = true };

        public Datatype Datatype { get; set; } = new Datatype();

        public bool UserVisible { get; set; }

        /// <summary>Whatever its maker keeps with the table.</summary>
        public object Tag { get; set; }

        public int ByteLength => X_Axis.Length * Y_Axis.Length * (int)Datatype.Width;

        /// <summary>
        /// The table's address in the image; 0 when its address query finds a null pointer or,
        /// with nullIfUnresolved, cannot be answered.
        /// </summary>
        public int CalcAddress(ECUDefinition def, IList<byte> image, bool nullIfUnresolved = false)
        {
            if (StaticBaseAddress != 0)
                return StaticBaseAddress;
            if (AddressString == null)
                return StaticAddress + FinalAddressOffset;
            try
            {
                return def.Query(AddressString, image);
            }
            catch (Exception) when (nullIfUnresolved)
            {
                return 0;
            }
        }

        public double GetValueRaw(int x, int y, ECUDefinition def, ConfigTableCollection configTables, IList<byte> image)
        {
            if (configTables != null && configTables.TryGetValue(IDName, out double[,] values))
                return values[x, y];
            return Datatype.Read(image, CellAddress(x, y, def, image));
        }

        public double GetValue(int x, int y, ECUDefinition def, ConfigTableCollection configTables, IList<byte> image, PrecisionType precision = PrecisionType.Converted)
        {
            double raw = GetValueRaw(x, y, def, configTables, image);
            return precision == PrecisionType.Raw ? raw : Datatype.Convert(raw);
        }

        /// <summary>Writes a cell; with an undo chain, the table's new state is added to it.</summary>
        public void SetValue(int x, int y, double value, ECUDefinition def, ConfigTableCollection configTables, IList<byte> image, PrecisionType precision = PrecisionType.Converted, UndoChain undoChain = null)
        {
            double raw = precision == PrecisionType.Raw ? value : Datatype.Unconvert(value);
            if (configTables != null && configTables.TryGetValue(IDName, out double[,] values))
                values[x, y] = raw;
            else
                Datatype.Write(image, CellAddress(x, y, def, image), raw);
            undoChain?.TakeSnapshot();
        }

        /// <summary>The table as a tune table (2-D; one row when it has no Y axis), made from this definition.</summary>
        public Table AsDJTable(ECUDefinition def, ConfigTableCollection configTables, IList<byte> image)
        {
            var table = new Table2D
            {
                IDName = IDName,
                Source = this,
                XAxis = new TableAxis { Values = new float[X_Axis.Length] },
                YAxis = new TableAxis { Values = new float[Y_Axis.Length] },
                Values = new float[X_Axis.Length, Y_Axis.Length],
            };
            for (int x = 0; x < X_Axis.Length; x++)
                table.XAxis[x] = (float)X_Axis.GetValue(x, def, image);
            for (int y = 0; y < Y_Axis.Length; y++)
            {
                table.YAxis[y] = (float)Y_Axis.GetValue(y, def, image);
                for (int x = 0; x < X_Axis.Length; x++)
                    table.Values[x, y] = (float)GetValue(x, y, def, configTables, image);
            }
            return table;
        }

        private int CellAddress(int x, int y, ECUDefinition def, IList<byte> image)
        {
            if (x < 0 || x >= X_Axis.Length || y < 0 || y >= Y_Axis.Length)
                throw new ArgumentOutOfRangeException(x < 0 || x >= X_Axis.Length ? nameof(x) : nameof(y));
            return CalcAddress(def, image) + (y * X_Axis.Length + x) * (int)Datatype.Width;
        }

        public object Clone()
        {
            var copy = (TableDefinition)MemberwiseClone();
            copy.Children = new List<string>(Children);
            copy.Flags = new List<string>(Flags);
            copy.X_Axis = X_Axis.Clone();
            copy.Y_Axis = Y_Axis.Clone();
            return copy;
        }
    }
}
