using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using Pelvazo.DataSource.PelvazoDataSource.Api;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The portal database's connection, opened read-only, for the Pelvazo data source's process.
/// </summary>
[SingleInstance(As = new[] { typeof(IPelvazoDatabaseConnectionDetailsProvider) })]
public class PelvazoDatabaseConnectionDetailsProvider : IPelvazoDatabaseConnectionDetailsProvider
{
    private readonly IDatabaseConfigurationStore databaseConfigurationStore;

    public PelvazoDatabaseConnectionDetailsProvider(IDatabaseConfigurationStore databaseConfigurationStore)
    {
        this.databaseConfigurationStore = databaseConfigurationStore;
    }

    public Task<PelvazoDatabaseConnectionSettings> GetReadOnlyConnectionSettings()
    {
        var configuration = databaseConfigurationStore.DatabaseConfiguration;
        var connectionString = configuration == null
            ? null
            : new SqlConnectionStringBuilder(configuration.DbConnectionString) { ApplicationIntent = ApplicationIntent.ReadOnly }.ConnectionString;

        return Task.FromResult(new PelvazoDatabaseConnectionSettings { ConnectionString = connectionString });
    }
}
