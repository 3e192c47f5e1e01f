using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using Pelvazo.DataSource.PelvazoDataSource.Api;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// The portal database's connection for the Pelvazo data source's process: the portal's own credentials, with a
/// read-only application intent (which routes to a readable secondary only where the database has one).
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
