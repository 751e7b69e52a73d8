/*
 * Handlers receive the sender and the axis, mode, values and deviation.
 */
namespace DORLATIX.Controls.Managers.Grids
{
    public delegate void EditGridAxisEventHandler( object sender, EditGridAxisEventArgs e );
}
