using System.ComponentModel;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// A user-editable table of input-to-output points (e.g. sensor volts to temperature), kept as
    /// two parallel arrays of numTranslations slots.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TranslationTable
    {
        public readonly string inputName;
        public readonly string outputName;
        public int numTranslations;
        public int inputPrecision;
        public int outputPrecision;
        public float[] inputs;
        public float[] outputs;

        public TranslationTable(string inputName, string outputName, int numTranslations)
        {
            this.inputName = inputName;
            this.outputName = outputName;
            this.numTranslations = numTranslations;
            inputs = new float[numTranslations];
            outputs = new float[numTranslations];
        }
    }
}
