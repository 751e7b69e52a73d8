// Stand-in for the cloud sign-in web service's token transaction record.
using System;

namespace DORLATIX.Web.Client
{
    /// <summary>
    /// One token transaction; the property names are the history grid's column field names.
    /// </summary>
    public class UniversalTokenTransaction
    {
        public string Id { get; set; }
        public DateTime Timestamp { get; set; }
        public string Operation { get; set; }
        public int Tokens { get; set; }
        public int StartingBalance { get; set; }
        public int EndingBalance { get; set; }
    }
}
