/*
 * Turns Azure SQL connection info into SqlClient connection strings. Each public static method
 * creates a fresh builder and records optional settings (database, connect timeout, application
 * name) through the private fluent setters. It then calls one of the two Build methods, which copy
 * those settings onto a SqlConnectionStringBuilder. An instance serves a single call, so recorded
 * settings never leak between strings. The Power BI variant differs only in leaving out all
 * authentication settings.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
    public class AzureSqlConnectionStringBuilder
    {
        private readonly AzureSqlServerConnectionInfo _serverConnectionInfo;
        /// <summary>
        /// These three settings stay unset until a fluent setter records them, and the Build
        /// methods write each one only when it is set: flag true, or value not null.
        /// </summary>
        private bool _setApplicationName;
        private int? _timeoutInSeconds;
        private string _database;

        /// <summary>
        /// The timeout is 10 minutes, so TotalSeconds 600 becomes a connect timeout of 600; no
        /// application name is added.
        /// </summary>
        public static string AnalysisServicesConnectionString(AzureSqlConnectionInfo connectionInfo)
        {
            return new AzureSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)
                .BuildConnectionString();
        }

        /// <summary>
        /// Same database and 600-second timeout as AnalysisServicesConnectionString, but with no
        /// user name, password or authentication method, whatever the authentication type.
        /// </summary>
        public static string AnalysisServicesConnectionStringForPowerBI(AzureSqlConnectionInfo connectionInfo)
        {
            return new AzureSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)
                .BuildConnectionStringForPowerBI();
        }

        /// <summary>
        /// No database is set, so the login's default database is used; the 1-minute timeout gives
        /// 60 seconds, and the product name is added as the application name.
        /// </summary>
        public static string ServerOnlyConnectionStringWithApplicationName(AzureSqlServerConnectionInfo serverConnectionInfo)
        {
            return new AzureSqlConnectionStringBuilder(serverConnectionInfo)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(1).TotalSeconds)
                .SetApplicationName()
                .BuildConnectionString();
        }

        /// <summary>
        /// Used by both connection factories whenever a database is known: database, 600-second
        /// timeout and application name.
        /// </summary>
        public static string ConnectionStringWithApplicationName(AzureSqlConnectionInfo connectionInfo)
        {
            return new AzureSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)
                .SetApplicationName()
                .BuildConnectionString();
        }

        private AzureSqlConnectionStringBuilder(AzureSqlServerConnectionInfo serverConnectionInfo)
        {
            _serverConnectionInfo = serverConnectionInfo;
        }

        private AzureSqlConnectionStringBuilder SetApplicationName()
        {
            _setApplicationName = true;
            return this;
        }

        private AzureSqlConnectionStringBuilder SetDatabaseName(string database)
        {
            _database = database;
            return this;
        }

        private AzureSqlConnectionStringBuilder SetConnectTimeout(int timeoutInSeconds)
        {
            _timeoutInSeconds = timeoutInSeconds;
            return this;
        }

        /// <summary>
        /// Authentication settings are written only on this path; every later setter skips a
        /// setting that was never recorded.
        /// </summary>
        private string BuildConnectionString()
        {
            var sqlConnectionStringBuilder = InitializeBuilder();
            SetAuthentication(sqlConnectionStringBuilder);
            SetDatabaseName(sqlConnectionStringBuilder);
            SetApplicationName(sqlConnectionStringBuilder);
            SetTimeout(sqlConnectionStringBuilder);
            return sqlConnectionStringBuilder.ConnectionString;
        }

        private string BuildConnectionStringForPowerBI()
        {
            var sqlConnectionStringBuilder = InitializeBuilder();
            SetDatabaseName(sqlConnectionStringBuilder);
            SetApplicationName(sqlConnectionStringBuilder);
            SetTimeout(sqlConnectionStringBuilder);
            return sqlConnectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// Pooling is switched on explicitly, and a null server becomes an empty data source rather
        /// than null.
        /// </summary>
        private SqlConnectionStringBuilder InitializeBuilder()
        {
            return new SqlConnectionStringBuilder
            {
                Pooling = true,
                DataSource = _serverConnectionInfo.Server ?? "",
            };
        }

        private void SetAuthentication(SqlConnectionStringBuilder sqlConnectionStringBuilder)
        {
            // Sql maps to SqlPassword and User maps to ActiveDirectoryPassword, both with the
            // stored user name and password. Entra writes nothing, because the connection
            // factories attach the token to the SqlConnection itself. Any other enum value throws
            // ArgumentOutOfRangeException.
            switch (_serverConnectionInfo.Authentication)
            {
                case AzureSqlAuthentication.Sql:
                    sqlConnectionStringBuilder.UserID = _serverConnectionInfo.UserName;
                    sqlConnectionStringBuilder.Password = _serverConnectionInfo.Password;
                    sqlConnectionStringBuilder.Authentication = SqlAuthenticationMethod.SqlPassword;
                    break;
                case AzureSqlAuthentication.User:
                    sqlConnectionStringBuilder.UserID = _serverConnectionInfo.UserName;
                    sqlConnectionStringBuilder.Password = _serverConnectionInfo.Password;
                    sqlConnectionStringBuilder.Authentication = SqlAuthenticationMethod.ActiveDirectoryPassword;
                    break;
                case AzureSqlAuthentication.Entra:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetDatabaseName(SqlConnectionStringBuilder builder)
        {
            if (_database != null)
            {
                builder.InitialCatalog = _database;
            }
        }

        private void SetApplicationName(SqlConnectionStringBuilder builder)
        {
            if (_setApplicationName)
            {
                // The name comes from the AssemblyProduct attribute of the assembly holding this
                // class; if that attribute is absent the value is null.
                builder.ApplicationName = GetType().Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
            }
        }

        private void SetTimeout(SqlConnectionStringBuilder builder)
        {
            // A timeout of 0 is still written, because only null is skipped.
            if (_timeoutInSeconds != null)
            {
                builder.ConnectTimeout = _timeoutInSeconds.Value;
            }
        }
    }
}
