/*
 * Callback signature that carries one boolean check value and returns nothing.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public delegate void DisplayAucChangedEvent(bool check);
}
