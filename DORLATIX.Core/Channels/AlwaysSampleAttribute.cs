using System;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Marks a channel that is sampled whenever its source is live, whether or not anything
    /// asked for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public sealed class AlwaysSampleAttribute : Attribute
    {
    }
}
