using System;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// The portal database's server and name from the configured connection; the server version is read from SQL Server
/// each time and is null when no connection can be made (the heartbeat reads an empty version as no database).
/// </summary>
[SingleInstance(As = [typeof(ISqlServerConnectionInfoProvider)])]
public class SqlServerConnectionInfoProvider(IDatabaseConfigurationStore databaseConfigurationStore) : ISqlServerConnectionInfoProvider
{
    public string ServerVersion
    {
        get
        {
            var configuration = databaseConfigurationStore.DatabaseConfiguration;
            if (configuration == null)
                return null;
            try
            {
                using var connection = new SqlConnection(configuration.DbConnectionString);
                connection.Open();
                return connection.ServerVersion;
            }
            catch (Exception e) when (e is SqlException or InvalidOperationException)
            {
                return null;
            }
        }
    }

    public string ServerName => databaseConfigurationStore.DatabaseConfiguration?.Server;

    public string DatabaseName => databaseConfigurationStore.DatabaseConfiguration?.Database;
}
