/*
 * Parameterless notification signature for a graph channel change, returning nothing.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public delegate void GraphChannelChanged();
}
