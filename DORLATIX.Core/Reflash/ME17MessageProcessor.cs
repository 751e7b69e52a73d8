using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    /// <summary>
    /// Decodes the OBD answers of Bosch ME17 ECUs (see OBDMessageProcessor).
    /// </summary>
    public class ME17MessageProcessor : OBDMessageProcessor
    {
        public ME17MessageProcessor(ECUDefinition definition, byte fileIndex)
            : base(definition, fileIndex)
        {
        }
    }
}
