using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    /// <summary>
    /// Decodes the OBD answers of Harley-Davidson ECUs (see OBDMessageProcessor).
    /// </summary>
    public class HarleyMessageProcessor : OBDMessageProcessor
    {
        public HarleyMessageProcessor(ECUDefinition definition, byte fileIndex)
            : base(definition, fileIndex)
        {
        }
    }
}
