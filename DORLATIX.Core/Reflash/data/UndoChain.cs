using System.Collections.Generic;
using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash.data
{
    /// <summary>
    /// The states one table of a flash document has had: each snapshot is the table's bytes at
    /// that time, oldest first.
    /// </summary>
    public class UndoChain
    {
        private readonly FlashDocument document;
        private readonly string tableID;

        internal UndoChain(FlashDocument document, string tableID)
        {
            this.document = document;
            this.tableID = tableID;
        }

        internal List<byte[]> Snapshots { get; } = new List<byte[]>();

        public void TakeSnapshot()
        {
            TableDefinition table = document.Definition.TableDefinitions[tableID];
            int address = table.CalcAddress(document.Definition, document.Image);
            Snapshots.Add(document.Image.GetBlock(address, table.ByteLength));
        }
    }
}
