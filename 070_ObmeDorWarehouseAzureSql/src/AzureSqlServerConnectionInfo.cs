/*
 * Holds the connection details for an Azure SQL server as a record. A separate plain summary class
 * carries only server, user name, password and authentication.
 */
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.Warehouse.AzureSql
{
    public record AzureSqlServerConnectionInfo(string Server, string UserName, string Password,
        AzureSqlAuthentication Authentication, OAuthTokenId AccessTokenId, string DefaultDatabase)
    {
        /// <summary>
        /// A new instance on every access: empty server, user name and password, SQL
        /// authentication, and no token id or default database.
        /// </summary>
        public static AzureSqlServerConnectionInfo Default => new(string.Empty, string.Empty, string.Empty,
            AzureSqlAuthentication.Sql, null, null);

        /// <summary>
        /// Redeclared as an init-only property that still takes the constructor's value, so
        /// with-expressions can replace it.
        /// </summary>
        public string Password { get; init; } = Password;
    }

    public class AzureSqlServerConnectionSettingSummary
    {
        public AzureSqlServerConnectionSettingSummary(string server, string userName, string password, AzureSqlAuthentication authentication)
        {
            Server = server;
            UserName = userName;
            Password = password;
            Authentication = authentication;
        }
        public string Server { get; }
        public string UserName { get; }
        public string Password { get; }

        public AzureSqlAuthentication Authentication { get; }
    }
}
