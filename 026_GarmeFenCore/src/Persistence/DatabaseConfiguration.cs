/*
 * A connection-string value type for the application database that is built either for Windows
 * integrated security or for a SQL login. Both public constructors build the string with
 * SqlConnectionStringBuilder and hand it to the string constructor. The stored text is the Value
 * exposed as DbConnectionString. The server, database, user, password and authentication-mode
 * properties read it back through a lazily created builder.
 */
using System;
using System.Data.SqlClient;
using Destructurama.Attributed;
using Pelvazo.Cryptography;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Persistence;

public partial class DatabaseConfiguration : TypedString
{
    /// <summary>
    /// Because of Lazy, the connection string is only parsed on first access, and that one builder
    /// is reused by every property getter.
    /// </summary>
    private readonly Lazy<SqlConnectionStringBuilder> _connectionStringBuilder;

    public DatabaseConfiguration(string server, string database, string applicationName) 
        : this(GetIntegratedSecurityConnectionString(server, database, applicationName).ConnectionString)
    {
    }

    /// <summary>
    /// The password is decrypted with password.Value and placed in plain text inside the connection
    /// string.
    /// </summary>
    public DatabaseConfiguration(string server, string database, string userName, EncryptedString password, string applicationName) 
        : this(GetSqlLoginConnectionString(server, database, userName, password, applicationName).ConnectionString)
    {
    }

    public string DbConnectionString => Value;

    private static SqlConnectionStringBuilder GetIntegratedSecurityConnectionString(string server, string database, string applicationName)
    {
        var connectionStringBuilder = CreateBuilder(server, database, applicationName);
        connectionStringBuilder.IntegratedSecurity = true;

        return connectionStringBuilder;
    }

    private static SqlConnectionStringBuilder GetSqlLoginConnectionString(string server, string database, string userName, EncryptedString password, string applicationName)
    {
        var connectionStringBuilder = CreateBuilder(server, database, applicationName);
        connectionStringBuilder.UserID = userName;
        connectionStringBuilder.Password = password.Value;

        return connectionStringBuilder;
    }

    private static SqlConnectionStringBuilder CreateBuilder(string server, string database, string applicationName)
    {
        // Both login modes share these settings: pooling is always on. When the
        // NeverBlockAppDatabaseConnection switch is enabled, pool blocking after failed
        // connections is turned off, otherwise it is left to the provider's Auto behaviour.
        return new SqlConnectionStringBuilder
        {
            PoolBlockingPeriod = CoreSwitch.NeverBlockAppDatabaseConnection.Enabled ? PoolBlockingPeriod.NeverBlock : PoolBlockingPeriod.Auto,
            DataSource = server,
            InitialCatalog = database,
            ApplicationName = applicationName,
            Pooling = true
        };
    }

    /// <summary>
    /// An integrated-security connection string maps to the app-pool service account, and any other
    /// string to an alternate account.
    /// </summary>
    public AnalysisServicesLoginType Authentication => ConnectionStringBuilder.IntegratedSecurity ? AnalysisServicesLoginType.AppPoolServiceAccount : AnalysisServicesLoginType.AlternateAccount;
    public string Server => ConnectionStringBuilder.DataSource;
    public string UserName => ConnectionStringBuilder.UserID;
    /// <summary>
    /// LogMasked keeps the value out of structured logs. Each read builds a new EncryptedString
    /// from the plain-text password held in the connection string.
    /// </summary>
    [LogMasked]
    public EncryptedString Password => new(EncryptionSettingsProvider.KeyProvider, ConnectionStringBuilder.Password);
    public string Database => ConnectionStringBuilder.InitialCatalog;

    private SqlConnectionStringBuilder ConnectionStringBuilder => _connectionStringBuilder.Value;

    /// <summary>
    /// Parsing a malformed connection string here throws rather than returning a partial builder.
    /// </summary>
    private static SqlConnectionStringBuilder GetSqlConnectionStringBuilder(string dbConnectionString) => new(dbConnectionString);
}
