namespace DORLATIX.Reflash.definition
{
    /// <summary>A table definition as an editor shows it: the axes of the table it stands for.</summary>
    public class TableDefinitionAdapter
    {
        private readonly TableDefinition definition;

        public TableDefinitionAdapter(TableDefinition definition)
        {
            this.definition = definition;
        }

        public AxisDefinition X_Axis => definition.X_Axis;

        public AxisDefinition Y_Axis => definition.Y_Axis;
    }
}
