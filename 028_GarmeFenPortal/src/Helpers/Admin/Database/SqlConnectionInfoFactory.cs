/*
 * Turns the admin DatabaseConfig model into SQL connection info for the configured database. The
 * normal variant follows the server's ConnectAs choice. The elevated variant uses separate Windows
 * credentials when impersonation is requested and otherwise falls back to the normal connection.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql.Configuration;
using GarmeFen.Portal.Models.Admin.Database;

namespace GarmeFen.Portal.Helpers.Admin.Database
{
    [SingleInstance(As = new[] { typeof(ISqlConnectionInfoFactory) })]
    public class SqlConnectionInfoFactory : ISqlConnectionInfoFactory
    {
        public SqlDatabaseConnectionInfo CreateElevatedDatabaseConnectionInfo(DatabaseConfig configuration)
        {
            return new SqlDatabaseConnectionInfo()
            {
                DatabaseName = configuration.DatabaseName,
                ServerConnectionInfo = CreateElevatedServerConnectionInfo(configuration),
            };
        }

        public SqlDatabaseConnectionInfo CreateDatabaseConnectionInfo(DatabaseConfig configuration)
        {
            return new SqlDatabaseConnectionInfo()
            {
                DatabaseName = configuration.DatabaseName,
                ServerConnectionInfo = CreateServerConnectionInfo(configuration),
            };
        }

        private static SqlServerConnectionInfo CreateElevatedServerConnectionInfo(DatabaseConfig configuration)
        {
            // Without Impersonate, the elevated connection is the same as the normal one. With it,
            // the server comes from ServerConfig, but the user and password come from
            // ElevatedCredentials.
            return !configuration.ElevatedCredentials.Impersonate 
                ? CreateServerConnectionInfo(configuration)
                : new SqlServerConnectionInfo
                  {
                      Server = configuration.ServerConfig.Server,
                      ConnectionAuthenticationMethod = ConnectionAuthenticationMethod.ImpersonateWindowsUser,
                      UserName = configuration.ElevatedCredentials.DomainUserName,
                      Password = configuration.ElevatedCredentials.Password,
                  };
        }

        private static SqlServerConnectionInfo CreateServerConnectionInfo(DatabaseConfig configuration)
        {
            // Each supported ConnectAs value picks its own authentication method and credentials,
            // and any other value throws ArgumentOutOfRangeException.
            switch (configuration.ServerConfig.ConnectAs)
            {
                case Pelvazo.Web.Core.Models.ConnectAsAccount.AppPoolServiceAccount:
                    // App pool mode passes only the account name, with no password.
                    return new SqlServerConnectionInfo()
                    {
                        Server = configuration.ServerConfig.Server,
                        ConnectionAuthenticationMethod = ConnectionAuthenticationMethod.AppPoolServiceAccount,
                        UserName = configuration.ServerConfig.AppPoolServiceAccount
                    };
                case Pelvazo.Web.Core.Models.ConnectAsAccount.SqlUser:
                    // SQL user mode copies the user name and password from ServerConfig as given;
                    // no stored password is substituted here.
                    return new SqlServerConnectionInfo()
                    {
                        Server = configuration.ServerConfig.Server,
                        ConnectionAuthenticationMethod = ConnectionAuthenticationMethod.SqlUser,
                        UserName = configuration.ServerConfig.UserName,
                        Password = configuration.ServerConfig.Password,
                    };
                default:
                    // The exception names the configuration argument, not the ConnectAs value.
                    throw new ArgumentOutOfRangeException(nameof(configuration));
            }
        }
    }
}
