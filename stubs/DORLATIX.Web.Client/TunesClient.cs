// Stand-in for the cloud account sign-in web service (account token and token history): state is kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DORLATIX.Web.Client
{
    /// <summary>
    /// Signs in with the credentials it is given: any non-empty user name and password get a
    /// token; empty ones are refused. The token is base64 JSON holding the user and its expiry.
    /// </summary>
    public static class TunesClient
    {
        /// <summary>How long a token issued by this stand-in stays valid.</summary>
        static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(24);
        const int HistoryPageSize = 25;

        static readonly object sync = new object();
        static readonly List<UniversalTokenTransaction> transactions = new List<UniversalTokenTransaction>();

        public static string Username { get; private set; }
        public static string Password { get; private set; }
        public static string ApiToken { get; private set; }

        /// <summary>
        /// Sets the credentials for the next authentication and drops any current token.
        /// </summary>
        public static void LoadCredentials(string username, string password)
        {
            lock (sync)
            {
                Username = username;
                Password = password;
                ApiToken = null;
            }
        }

        public static Task<string> AuthenticateAsync()
        {
            lock (sync)
            {
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                {
                    ApiToken = null;
                    return Task.FromException<string>(new InvalidCredentialException("Invalid username or password."));
                }

                var payload = new JObject
                {
                    ["user"] = Username,
                    ["exp"] = new DateTimeOffset(DateTime.UtcNow + TokenLifetime).ToUnixTimeSeconds()
                };
                ApiToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(payload.ToString(Formatting.None)));
                return Task.FromResult(ApiToken);
            }
        }

        public static bool IsSignedIn()
        {
            string token = ApiToken;
            return token != null && GetTokenExpDate(token) > DateTime.UtcNow;
        }

        /// <summary>
        /// The token's expiry in UTC; DateTime.MinValue (long expired) for a token that cannot be read.
        /// </summary>
        public static DateTime GetTokenExpDate(string token)
        {
            try
            {
                var payload = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(token)));
                return DateTimeOffset.FromUnixTimeSeconds((long)payload["exp"]).UtcDateTime;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// One page (1-based) of the signed-in account's token transactions, oldest first.
        /// </summary>
        public static Task<UniversalTokenTransactionHistory> GetTokenTransactionHistory(int page)
        {
            if (!IsSignedIn())
                return Task.FromException<UniversalTokenTransactionHistory>(new AuthenticationException("Not signed in."));

            lock (sync)
            {
                var history = new UniversalTokenTransactionHistory
                {
                    Transactions = transactions.Skip((page - 1) * HistoryPageSize).Take(HistoryPageSize).ToList(),
                    HasNextPage = transactions.Count > page * HistoryPageSize
                };
                return Task.FromResult(history);
            }
        }

        /// <summary>
        /// Records a transaction as the service would when tokens are spent or bought; the
        /// history lists only what was recorded here.
        /// </summary>
        public static void RecordTokenTransaction(UniversalTokenTransaction transaction)
        {
            lock (sync)
                transactions.Add(transaction);
        }
    }
}
