/*
 * Holds a server, a user name, a password and an authentication mode as read-only values. They are
 * set once in the constructor.
 */
using System.Data.SqlClient;
using System.Security;
using Microsoft.SqlServer.Server;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerServerConnectionSettingSummary
    {
        /// <summary>
        /// Arguments are stored as given, with no checks on them.
        /// </summary>
        public MsSqlServerServerConnectionSettingSummary(string server, string userName, string password,
            DatabaseAuthentication authentication)
        {
            Server = server;
            UserName = userName;
            Password = password;
            Authentication = authentication;
        }

        public string Server { get; }
        public string UserName { get; }
        public string Password { get; }
        public DatabaseAuthentication Authentication { get; }
    }
}
