/*
 * Internal byte-sized enum naming the clicked grid button, with implicit values 0 to 2.
 */
namespace DORLATIX.Controls.Managers.Grids
{
    enum GridButtonClicked : byte
    {
        XButtonClicked,
        YButtonClicked,
        DataButtonClicked
    }
}
