// Stand-in for the Gigasoft ProEssentials charting library (not served here): the indexed properties (colors per subset, data per subset and point, table cells) that grow as they are set.
using System;
using System.Collections.Generic;

namespace Gigasoft.ProEssentials
{
    /// <summary>A one-index property; an index never set reads as the default value.</summary>
    public class PeArray<T>
    {
        private readonly Dictionary<int, T> items = new Dictionary<int, T>();
        private readonly T unset;

        internal PeArray(T unset = default(T))
        {
            this.unset = unset;
        }

        public T this[int index]
        {
            get { return items.TryGetValue(index, out T value) ? value : unset; }
            set
            {
                items[index] = value;
                if (index >= Count) Count = index + 1;
            }
        }

        /// <summary>One past the highest index set.</summary>
        internal int Count { get; private set; }

        public void Clear()
        {
            items.Clear();
            Count = 0;
        }
    }

    /// <summary>A two-index property ([subset, point] or [row, column]) that grows as it is set.</summary>
    public class PeArray2D<T>
    {
        private readonly List<T[]> rows = new List<T[]>();
        private readonly T unset;

        internal PeArray2D(T unset = default(T))
        {
            this.unset = unset;
        }

        public T this[int row, int column]
        {
            get
            {
                if (row >= rows.Count || rows[row] == null || column >= rows[row].Length) return unset;
                return rows[row][column];
            }
            set
            {
                while (rows.Count <= row) rows.Add(null);
                T[] cells = rows[row];
                if (cells == null || column >= cells.Length)
                {
                    int old = cells?.Length ?? 0;
                    Array.Resize(ref cells, Math.Max(column + 1, old * 2));
                    for (int i = old; i < cells.Length; i++) cells[i] = unset;
                    rows[row] = cells;
                }
                cells[column] = value;
                if (row >= Rows) Rows = row + 1;
                if (column >= Columns) Columns = column + 1;
            }
        }

        /// <summary>One past the highest row and column set.</summary>
        internal int Rows { get; private set; }
        internal int Columns { get; private set; }

        /// <summary>Drops every value (a whole array is about to be set).</summary>
        internal void Clear()
        {
            rows.Clear();
            Rows = Columns = 0;
        }
    }

    /// <summary>A single-precision view of a data array (the 3-D chart's X, Y and Z values).</summary>
    public class PeFloatArray2D
    {
        private readonly PeArray2D<double> values;

        internal PeFloatArray2D(PeArray2D<double> values)
        {
            this.values = values;
        }

        public float this[int subset, int point]
        {
            get { return (float)values[subset, point]; }
            set { values[subset, point] = value; }
        }
    }
}
