/*
 * Parameterless notification signature for changed graph properties, with no arguments.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public delegate void GraphPropertiesChangedEvent();

}
