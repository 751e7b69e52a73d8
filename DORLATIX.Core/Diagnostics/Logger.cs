/*
 * Formats each entry as a local timestamp, a level, the calling thread's OptionalTags prefix and
 * the message, with any details on the following lines, and writes it to Trace and the console.
 * Every public method goes through Write and differs only in the level label and in where the
 * message and details come from.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace DORLATIX.Diagnostics
{
    /// <summary>
    /// The suite's log: each entry is one timestamped line written to Trace (and so to any
    /// listener a host adds) and to the console.
    /// </summary>
    public static class Logger
    {
        static readonly object sync = new object();

        static void Write(string level, string message, string details)
        {
            // For example, Warning("x") inside a LoadManager tag gives "<time> [WARN]
            // [LoadManager] x".
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, OptionalTags.Current, message);
            // Null or empty details add nothing, so E(string) and Log(string) write one line.
            if (!string.IsNullOrEmpty(details))
                line += Environment.NewLine + details;

            // Holding the lock across both writes keeps entries in the same order in Trace and on
            // the console when threads log at once.
            lock (sync)
            {
                Trace.WriteLine(line);
                Console.WriteLine(line);
            }
        }

        public static void Info(string message, string details = "")
        {
            Write("INFO", message, details);
        }

        public static void Debug(string message, string details = "")
        {
            Write("DEBUG", message, details);
        }

        public static void Warning(string message, string details = "")
        {
            Write("WARN", message, details);
        }

        public static void Error(string message, string details = "")
        {
            Write("ERROR", message, details);
        }

        public static void E(string message)
        {
            Write("ERROR", message, null);
        }

        public static void E(Exception ex, string message)
        {
            Write("ERROR", message, ex?.ToString());
        }

        public static void Log(string message)
        {
            Write("LOG", message, null);
        }

        public static void Log(Exception ex)
        {
            // A null exception writes an empty message and no details.
            Write("LOG", ex?.Message, ex?.ToString());
        }

        public static void Log(string message, string details)
        {
            Write("LOG", message, details);
        }

        public static void Log(Exception ex, string message)
        {
            Write("LOG", message, ex?.ToString());
        }

        public static void WriteLine(string format, params object[] args)
        {
            // Without args the format is written as it is, so braces in it cannot make
            // string.Format throw.
            Write("LOG", args == null || args.Length == 0 ? format : string.Format(format, args), null);
        }

        /// <summary>
        /// Text of the given items for a log entry's details, one per line.
        /// </summary>
        public static string GetString(params object[] items)
        {
            if (items == null)
                return string.Empty;
            // Null items show as "null" instead of empty lines.
            return string.Join(Environment.NewLine, items.Select(i => i?.ToString() ?? "null"));
        }
    }
}
