using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    /// <summary>
    /// Decodes the OBD answers of Honda ECUs (see OBDMessageProcessor).
    /// </summary>
    public class HondaMessageProcessor : OBDMessageProcessor
    {
        public HondaMessageProcessor(ECUDefinition definition, byte fileIndex)
            : base(definition, fileIndex)
        {
        }
    }
}
