/*
 * Builds command executors for Tabular databases from a shared server connection provider. It
 * creates one database annotator per executor and gives that same instance to both the executor
 * and its database creator.
 */
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.CubeClient;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Ssas.Tabular
{
    public class TabularCubeConnectionProvider
    {
        private readonly ITabularServerConnectionProvider connectionProvider;

        public TabularCubeConnectionProvider(ITabularServerConnectionProvider connectionProvider)
        {
            this.connectionProvider = connectionProvider;
        }

        public ICubeCommandExecutor CreateCommandExecutor(IReadOnlyDatabaseOwner databaseOwner)
        {
            var tabularDatabaseAnnotator = new TabularDatabaseAnnotator();
            return new TabularCubeCommandExecutor(connectionProvider, databaseOwner, new TabularCubeDatabaseCreator(tabularDatabaseAnnotator), tabularDatabaseAnnotator);
        }

        /// <summary>
        /// Fixed to Tabular for every executor this provider builds.
        /// </summary>
        public StorageEngine StorageEngine => StorageEngine.Tabular;
    }
}
