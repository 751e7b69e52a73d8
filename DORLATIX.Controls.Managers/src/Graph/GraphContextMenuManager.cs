using DevExpress.XtraBars;
using DORLATIX.Suite;

namespace DORLATIX.Controls.Managers.Graph
{
    /// <summary>
    /// The channel menu of the graph's axis labels: the suite's channel context menu (channels by
    /// device and category, search, pick counts) on the graph's popup menu.
    /// </summary>
    public class GraphContextMenuManager : ChannelContextMenu
    {
        public GraphContextMenuManager(PopupMenu popupMenu)
            : base(popupMenu)
        {
        }
    }
}
