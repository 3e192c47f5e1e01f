using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Opens a data context on the configured portal database; throws
    /// DatabaseNotConfiguredException while no database is configured.
    /// </summary>
    [SingleInstance]
    public class ZentaRelConnector
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;

        public ZentaRelConnector(IDatabaseConfigurationStore databaseConfigurationStore)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
        }

        public PelvazoDBDataContext FetchContext()
        {
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            return new PelvazoDBDataContext(configuration.DbConnectionString);
        }
    }
}
