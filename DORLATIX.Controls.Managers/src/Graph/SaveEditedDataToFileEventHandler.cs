/*
 * Handler signature that receives a sender and graph data changed by an edit.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public delegate void SaveEditedDataToFileEventHandler(object sender, GraphDataChangedFromEditEventArgs e);
}
