/*
 * Builds data source references over DataSourceResource. Each call wraps the given reference state
 * in a persisted reference backed by the repository, then in a DataSourceReference that shares
 * this factory's hydrater and additional-sources provider.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Source;
    using ObmeDor.UI.Resources.Repository;

    /// <inheritdoc />
    public class DataSourceReferenceFactory : IDataSourceReferenceFactory
    {
        private readonly IRepository repository;
        private readonly IDataSourceHydrater hydrater;
        private readonly IAdditionalDataSourcesProvider additionalDataSourcesProvider;

        public DataSourceReferenceFactory(
            IRepository repository,
            IDataSourceHydrater hydrater,
            IAdditionalDataSourcesProvider additionalDataSourcesProvider)
        {
            this.repository = repository;
            this.hydrater = hydrater;

            this.additionalDataSourcesProvider = additionalDataSourcesProvider;
        }

        /// <inheritdoc/>
        public IDataSourceReference CreateDataSourceProxy(IDataSourceReferenceState dataSourceReferenceState)
        {
            // A new pair of reference objects is built on every call; nothing is cached or shared
            // between calls for the same state.
            return new DataSourceReference<DataSourceResource>(
                new PersistedDataSourceReference<DataSourceResource>(repository, dataSourceReferenceState),
                hydrater,
                additionalDataSourcesProvider);
        }
    }
}
