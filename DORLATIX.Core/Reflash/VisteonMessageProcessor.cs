using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    /// <summary>
    /// Decodes the OBD answers of Visteon ECUs (see OBDMessageProcessor).
    /// </summary>
    public class VisteonMessageProcessor : OBDMessageProcessor
    {
        public VisteonMessageProcessor(ECUDefinition definition, byte fileIndex)
            : base(definition, fileIndex)
        {
        }
    }
}
