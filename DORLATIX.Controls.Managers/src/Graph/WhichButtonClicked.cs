/*
 * Byte enum recording which of six Y buttons or the X button was clicked.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    internal enum WhichButtonClicked : byte
    {
        Y1ButtonClicked,
        Y2ButtonClicked,
        // added for the 6 y case.
        Y3ButtonClicked,
        Y4ButtonClicked,
        Y5ButtonClicked,
        Y6ButtonClicked,
        XButtonClicked,
        /// <summary>
        /// None is value 7, after every button value.
        /// </summary>
        None,
    }
}
