namespace DORLATIX.LoadControl
{
    /// <summary>
    /// Called when the load control source or a set point changes.
    /// </summary>
    public delegate void LoadControlChangedEvent(object sender, LoadControlChangedArgs e);
}
