/*
 * Holds the server, authentication method and credentials used to connect; the password may be
 * null.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Persistence.Sql.Configuration
{
    public class SqlServerConnectionInfo
    {
        public string Server { get; set; }

        public ConnectionAuthenticationMethod ConnectionAuthenticationMethod { get; set; }

        public string UserName { get; set; }

        [CanBeNull]
        public string Password { get; set; }
    }
}
