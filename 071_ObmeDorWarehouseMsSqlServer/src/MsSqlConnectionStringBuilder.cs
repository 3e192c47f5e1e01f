/*
 * Builds SQL Server connection strings through five static presets. Each preset creates a private
 * builder, records options through chained setters and then renders a string. The setters only
 * store values and flags. The build methods apply them to a SqlConnectionStringBuilder, and each
 * step skips options that were never set. The Tabular variant rewrites integrated security to
 * SSPI, and the PowerBI variant applies neither authentication nor the connect timeout. The type
 * system version is derived from the loaded Microsoft.SqlServer.Types assembly.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.SqlServer.Types;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlConnectionStringBuilder
    {
        private readonly MsSqlServerServerConnectionInfo _serverConnectionInfo;
        /// <summary>
        /// These fields are set only by the preset chains and are read once when the string is
        /// built.
        /// </summary>
        private bool _setApplicationName;
        private string _database;
        private bool _setTypeSystemVersion;
        private int? _timeoutInSeconds;

        /// <summary>
        /// TimeSpan.FromMinutes(10) gives 600 seconds. This preset sets no application name and no
        /// type system version.
        /// </summary>
        public static string AnalysisServicesConnectionString(MsSqlServerConnectionInfo connectionInfo) =>
            new MsSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)
                .BuildConnectionString();

        public static string TabularConnectionString(MsSqlServerConnectionInfo connectionInfo) =>
            new MsSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)  // !!! hack to try to get around "Timeout Expired. The timeout period elapsed while attempting to consume the pre-login handshake acknowledgment. This could be because the pre-login handshake failed or the server was unable to respond back in time." 
                .BuildConnectionStringForTabular();

        public static string PowerBIConnectionString(MsSqlServerConnectionInfo connectionInfo) =>
            new MsSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)
                .BuildConnectionStringForPowerBI();

        /// <summary>
        /// No database is recorded, so InitialCatalog stays unset. The connect timeout here is 60
        /// seconds.
        /// </summary>
        public static string ServerOnlyConnectionStringWithApplicationName(MsSqlServerServerConnectionInfo serverConnectionInfo) =>
            new MsSqlConnectionStringBuilder(serverConnectionInfo)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(1).TotalSeconds)
                .SetApplicationName()
                .WithTypeSystemVersion()
                .BuildConnectionString();

        /// <summary>
        /// The only preset that sets database, timeout, application name and type system version
        /// together.
        /// </summary>
        public static string ConnectionStringWithApplicationName(MsSqlServerConnectionInfo connectionInfo) =>
            new MsSqlConnectionStringBuilder(connectionInfo.ServerConnectionInfo)
                .SetDatabaseName(connectionInfo.Database)
                .SetConnectTimeout((int)TimeSpan.FromMinutes(10).TotalSeconds)
                .SetApplicationName()
                .WithTypeSystemVersion()
                .BuildConnectionString();

        /// <summary>
        /// The constructor is private, so instances exist only inside the static presets.
        /// </summary>
        private MsSqlConnectionStringBuilder(MsSqlServerServerConnectionInfo serverConnectionInfo) =>
            _serverConnectionInfo = serverConnectionInfo;

        private MsSqlConnectionStringBuilder SetApplicationName()
        {
            _setApplicationName = true;
            return this;
        }

        private MsSqlConnectionStringBuilder SetDatabaseName(string database)
        {
            _database = database;
            return this;
        }

        private MsSqlConnectionStringBuilder SetConnectTimeout(int timeoutInSeconds)
        {
            _timeoutInSeconds = timeoutInSeconds;
            return this;
        }

        private MsSqlConnectionStringBuilder WithTypeSystemVersion()
        {
            _setTypeSystemVersion = true;
            return this;
        }

        private string BuildConnectionString()
        {
            var builder = InitializeBuilder();

            SetAuthentication(builder);
            SetDatabaseName(builder);
            SetConnectTimeout(builder);
            SetApplicationName(builder);
            SetTypeSystemVersion(builder);

            return builder.ConnectionString;
        }

        /// <summary>
        /// Here the recorded connect timeout is applied.
        /// </summary>
        private string BuildConnectionStringForTabular()
        {
            var builder = InitializeBuilder();

            SetAuthentication(builder);
            SetDatabaseName(builder);
            SetConnectTimeout(builder);
            SetApplicationName(builder);
            // The Replace below matches the builder's rendering of IntegratedSecurity = true.
            // Under SQL authentication that key is absent, so the string passes through unchanged.
            SetTypeSystemVersion(builder);

            // Quick and dirty hack to set "SSPI" instead of "True" for integrated security for tabular models
            // For reference, SSPI "allows only for Negotiate or NTLM; for Microsoft Transaction Server (MTS) administrators, this setting corresponds to the MTSPackageName value." [http://msdn.microsoft.com/en-US/library/system.data.sqlclient.sqlconnection.connectionstring%28v=vs.110%29.aspx]
            return builder.ConnectionString.Replace("Integrated Security=True", "Integrated Security=SSPI");
        }

        /// <summary>
        /// SetAuthentication and SetConnectTimeout are not called here, so the string has no
        /// credentials, no integrated security and no timeout, even though the preset records 600
        /// seconds.
        /// </summary>
        private string BuildConnectionStringForPowerBI()
        {
            var builder = InitializeBuilder();

            SetDatabaseName(builder);
            SetApplicationName(builder);
            SetTypeSystemVersion(builder);

            return builder.ConnectionString;
        }

        private void SetTypeSystemVersion(SqlConnectionStringBuilder builder)
        {
            if (_setTypeSystemVersion)
            {
                // sadly we have to use the type system version that matches the MS Types assembly we're using
                builder.TypeSystemVersion = GetTypeSystemVersionForLoadedAssembly();
            }
        }

        /// <summary>
        /// Every string built here has pooling turned on. A null Server becomes an empty data
        /// source instead of throwing.
        /// </summary>
        private SqlConnectionStringBuilder InitializeBuilder() =>
            new SqlConnectionStringBuilder
            {
                Pooling = true,
                DataSource = _serverConnectionInfo.Server ?? string.Empty
            };

        private void SetAuthentication(SqlConnectionStringBuilder builder)
        {
            // Any Authentication value other than Sql falls through to integrated security.
            if (_serverConnectionInfo.Authentication == DatabaseAuthentication.Sql)
            {
                builder.UserID = _serverConnectionInfo.UserName;
                builder.Password = _serverConnectionInfo.Password;
            }
            else
                builder.IntegratedSecurity = true;
        }

        private static string GetTypeSystemVersionForLoadedAssembly()
        {
            var assemblyName = typeof(SqlGeography).Assembly.GetName();
            // An assembly version of 11.x gives "SQL Server 2012". A version such as 14.x throws
            // ArgumentOutOfRangeException from whichever build call requested the version.
            switch(assemblyName.Version.Major)
            {
                case 10:
                    return "SQL Server 2008";
                case 11:
                    return "SQL Server 2012";
                default:
                    throw new ArgumentOutOfRangeException("Major", assemblyName.Version.Major, "TypeSystemVersion unknown for loaded Microsoft.SqlServer.Types version");
            }
        }

        private void SetDatabaseName(SqlConnectionStringBuilder builder)
        {
            // A null database leaves InitialCatalog at the builder's default.
            if (_database != null)
                builder.InitialCatalog = _database;
        }

        private void SetApplicationName(SqlConnectionStringBuilder builder)
        {
            // Reads the product attribute of this class's assembly. If that attribute is missing,
            // the application name is set to null.
            if (_setApplicationName)
                builder.ApplicationName = GetType().Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        }

        private void SetConnectTimeout(SqlConnectionStringBuilder builder)
        {
            // Without a recorded value, the builder keeps its own default connect timeout.
            if (_timeoutInSeconds.HasValue)
                builder.ConnectTimeout = _timeoutInSeconds.Value;
        }
    }
}
