/*
 * Keeps tables in memory, grouped by device Guid and then by integer map position, with every
 * operation made under a lock on the storage dictionary. Readers get array snapshots, so later
 * adds do not change arrays they already hold.
 */
using DORLATIX.Maps;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.PC5.C3
{
    public class InMemoryTableStorage
    {
        /// <summary>
        /// Both inner levels are created lazily by AddTable and are never removed; ClearTables only
        /// empties a list.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<int, List<Table>>> Storage = new Dictionary<Guid, Dictionary<int, List<Table>>>();

        public IEnumerable<Guid> GetGuids()
        {
            lock (Storage)
            {
                return Storage.Keys.ToArray();
            }
        }

        public IEnumerable<int> GetMapPositions(Guid device)
        {
            lock (Storage)
            {
                // An unknown device gives an empty array rather than null.
                var toReturn = new int[0];

                Dictionary<int, List<Table>> deviceTables;
                if (Storage.TryGetValue(device, out deviceTables))
                {
                    toReturn = deviceTables.Keys.ToArray();
                }
                return toReturn;
            }
        }

        public Table[] GetTables(Guid device, int position)
        {
            lock (Storage)
            {
                // Unlike GetMapPositions, this returns null for an unknown device or position, but
                // an empty array for a position that was cleared.
                Table[] toReturn = null;

                Dictionary<int, List<Table>> deviceTables;
                List<Table> tables;

                if (Storage.TryGetValue(device, out deviceTables))
                {
                    if (deviceTables.TryGetValue(position, out tables))
                    {
                        toReturn = tables.ToArray();
                    }
                }
                return toReturn;
            }
        }

        public void ClearTables(Guid device, int position)
        {
            lock (Storage)
            {
                Dictionary<int, List<Table>> deviceTables;
                List<Table> tables;

                if (Storage.TryGetValue(device, out deviceTables))
                {
                    if (deviceTables.TryGetValue(position, out tables))
                    {
                        // The position key remains, so GetMapPositions still lists it after
                        // clearing.
                        tables.Clear();
                    }
                }
            }
        }

        public void AddTable(Guid device, int position, Table table)
        {
            lock (Storage)
            {
                Dictionary<int, List<Table>> deviceTables;
                List<Table> tables;

                // Missing device and position entries are created on first add, and duplicate
                // tables are appended without checks.
                if (!Storage.TryGetValue(device, out deviceTables))
                {
                    deviceTables = new Dictionary<int, List<Table>>();
                    Storage.Add(device, deviceTables);
                }

                if (!deviceTables.TryGetValue(position, out tables))
                {
                    tables = new List<Table>();
                    deviceTables.Add(position, tables);
                }

                tables.Add(table);
            }
        }
    }
}
