using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    /// <summary>
    /// Decodes the OBD answers of Bosch ME17 ECUs of Can-Am vehicles (see OBDMessageProcessor).
    /// </summary>
    public class CanAmME17MessageProcessor : OBDMessageProcessor
    {
        public CanAmME17MessageProcessor(ECUDefinition definition, byte fileIndex)
            : base(definition, fileIndex)
        {
        }
    }
}
