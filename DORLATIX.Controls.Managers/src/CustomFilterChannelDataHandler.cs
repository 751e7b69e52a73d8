/*
 * Handler signature that receives a sender and custom filter channel data arguments.
 */
namespace DORLATIX.Controls.Managers
{
    public delegate void CustomFilterChannelDataHandler(object sender, CustomFilterChannelDataEventArgs e);
}
