namespace DORLATIX.Maps
{
    /// <summary>
    /// The map position (switchable map) a table belongs to, as the unit numbers it.
    /// </summary>
    public enum MapPosition
    {
    }
}
