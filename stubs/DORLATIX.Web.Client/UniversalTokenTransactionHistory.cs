// Stand-in for the cloud sign-in web service's paged token transaction history.
using System.Collections.Generic;

namespace DORLATIX.Web.Client
{
    public class UniversalTokenTransactionHistory
    {
        public List<UniversalTokenTransaction> Transactions { get; set; }
        public bool HasNextPage { get; set; }
    }
}
