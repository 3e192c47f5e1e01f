/*
 * Creates one RefreshDataSourceTablesJob per data source and passes on the relationship provider,
 * cache invalidator and table fetcher it was given, so every job it creates shares those same
 * collaborators.
 */
using ObmeDor.Core.Source;
namespace ObmeDor.UI.DataSource;

public class RefreshDataSourceTablesJobFactory : IRefreshDataSourceTablesJobFactory
{
    private readonly IDataSourceRelationshipsProvider dataSourceRelationshipsProvider;
    private readonly ICacheInvalidator cacheInvalidator;
    private readonly ISourceTablesFetcher sourceTablesFetcher;

    public RefreshDataSourceTablesJobFactory(
        IDataSourceRelationshipsProvider dataSourceRelationshipsProvider,
        ICacheInvalidator cacheInvalidator,
        ISourceTablesFetcher sourceTablesFetcher)
    {
        this.dataSourceRelationshipsProvider = dataSourceRelationshipsProvider;
        this.cacheInvalidator = cacheInvalidator;
        this.sourceTablesFetcher = sourceTablesFetcher;
    }

    public IRefreshDataSourceTablesJob CreateJob(IConfiguredDataSource dataSource)
    {
        // Each call makes a new job, and nothing is kept between data sources.
        return new RefreshDataSourceTablesJob(dataSource, dataSourceRelationshipsProvider, cacheInvalidator, sourceTablesFetcher);
    }
}
