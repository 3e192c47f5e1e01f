/*
 * Builds data source references over PublishedDataSourceResource. It works the same way as the
 * other data source reference factory: the state is wrapped in a persisted reference backed by the
 * repository, then in a DataSourceReference sharing this factory's hydrater and additional-sources
 * provider.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Source;
    using ObmeDor.UI.Resources.Repository;

    /// <inheritdoc />
    public class PublishedDataSourceReferenceFactory : IDataSourceReferenceFactory
    {
        private readonly IRepository repository;
        private readonly IDataSourceHydrater hydrater;
        private readonly IAdditionalDataSourcesProvider additionalDataSourcesProvider;

        public PublishedDataSourceReferenceFactory(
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
            // Only the resource type argument differs from the other factory, and it decides which
            // kind of stored resource the persisted reference resolves. A new pair is built on
            // every call.
            return new DataSourceReference<PublishedDataSourceResource>(
                new PersistedDataSourceReference<PublishedDataSourceResource>(repository, dataSourceReferenceState),
                hydrater,
                additionalDataSourcesProvider);
        }
    }
}
