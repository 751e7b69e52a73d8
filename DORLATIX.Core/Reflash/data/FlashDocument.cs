using System.Collections.Generic;
using DORLATIX.Reflash.definition;
using DORLATIX.Reflash.files.security;

namespace DORLATIX.Reflash.data
{
    /// <summary>
    /// A tune file opened for editing with its definition: the tables are read and written in the
    /// file's image, and each table edited keeps an undo chain of its states.
    /// </summary>
    public class FlashDocument
    {
        private readonly Dictionary<string, UndoChain> undoChains = new Dictionary<string, UndoChain>();

        public FlashDocument(ECUDefinition definition, BaseFile file)
        {
            Definition = definition;
            File = file;
        }

        public ECUDefinition Definition { get; }

        public BaseFile File { get; }

        public ProtectedByteArray Image => File.Image;

        public ConfigTableCollection ConfigTableCollection => File.ConfigTables;

        public UndoChain GetUndoChain(string tableID)
        {
            lock (undoChains)
            {
                if (!undoChains.TryGetValue(tableID, out UndoChain chain))
                    undoChains.Add(tableID, chain = new UndoChain(this, tableID));
                return chain;
            }
        }

        /// <summary>Readies a table for an edit: its state before the edit starts its undo chain.</summary>
        public void Prepare(string tableID)
        {
            UndoChain chain = GetUndoChain(tableID);
            if (chain.Snapshots.Count == 0)
                chain.TakeSnapshot();
        }

        /// <summary>Keeps a table's current state as the latest of its undo chain.</summary>
        public void SaveState(string tableID)
        {
            GetUndoChain(tableID).TakeSnapshot();
        }
    }
}
