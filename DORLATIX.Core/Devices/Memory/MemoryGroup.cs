using System.Collections.Generic;

namespace DORLATIX.Devices.Memory
{
    /// <summary>
    /// A named memory of a device (e.g. "Flash") and its sectors in address order.
    /// </summary>
    public class MemoryGroup
    {
        public MemoryGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public List<MemorySector> Sectors { get; } = new List<MemorySector>();
    }
}
