using System;
using System.Collections.Generic;

namespace DORLATIX.Diagnostics
{
    /// <summary>
    /// Tags the log entries the current thread writes while the tag is alive, e.g.
    /// using (new OptionalTags("LoadManager")) { Logger.Debug(...); }. Tags nest.
    /// </summary>
    public sealed class OptionalTags : IDisposable
    {
        [ThreadStatic]
        static Stack<string> tags;

        public OptionalTags(string tag)
        {
            if (tags == null)
                tags = new Stack<string>();
            tags.Push(tag);
        }

        public void Dispose()
        {
            if (tags != null && tags.Count > 0)
                tags.Pop();
        }

        /// <summary>
        /// The current thread's tags, outermost first, e.g. "[LoadManager] "; empty when none.
        /// </summary>
        internal static string Current
        {
            get
            {
                if (tags == null || tags.Count == 0)
                    return string.Empty;
                var list = tags.ToArray();
                Array.Reverse(list);
                return "[" + string.Join("][", list) + "] ";
            }
        }
    }
}
