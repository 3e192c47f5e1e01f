/*
 * Rebuilds a configured data source's table list as a background job. The cached tables are
 * invalidated first. Fresh tables and their relationships are then fetched, and each table is
 * rebuilt with keys taken from its relationships before the list is written back to the data
 * source. A DataSourceException is logged and kept on the job, which makes IsInError true, instead
 * of escaping. Any other exception is logged and rethrown.
 */
using Serilog;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon;
using SourceTable = ObmeDor.Core.Source.SourceTable;
using Pelvazo.DataSource.Api.Common.Schema;
namespace ObmeDor.UI.DataSource;

public class RefreshDataSourceTablesJob : AsyncJob, IRefreshDataSourceTablesJob
{
    private readonly IConfiguredDataSource dataSource;
    private readonly IDataSourceRelationshipsProvider dataSourceRelationshipsProvider;
    private readonly ICacheInvalidator cacheInvalidator;
    private ISourceTablesFetcher sourceTablesFetcher;

    public RefreshDataSourceTablesJob(
        IConfiguredDataSource dataSource,
        IDataSourceRelationshipsProvider dataSourceRelationshipsProvider,
        ICacheInvalidator cacheInvalidator,
        ISourceTablesFetcher sourceTablesFetcher)
    {
        this.dataSource = dataSource;
        this.dataSourceRelationshipsProvider = dataSourceRelationshipsProvider;
        this.cacheInvalidator = cacheInvalidator;
        this.sourceTablesFetcher = sourceTablesFetcher;
    }

    /// <summary>
    /// Holds the failure caught by PerformActionAsync and stays null until such a failure occurs.
    /// </summary>
    public DataSourceException DataSourceException { get; private set; }

    public IConfiguredDataSource DataSource => dataSource;

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override bool IsInError => DataSourceException != null;

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            await UpdateSourceTables(logger, cancellationToken).ConfigureAwait(false);
        }
        catch (DataSourceException ex)
        {
            // A handled failure ends here without a rethrow, so the job reports the error through
            // IsInError.
            LogError(logger, ex);
            DataSourceException = ex;
        }
        catch (Exception ex)
        {
            LogError(logger, ex);
            throw;
        }
    }

    private void LogError(ILogger logger, Exception ex)
    {
        logger.Warning(ex, "An error occurred whilst refreshing the schema for data source: {DataSource}", dataSource.Name);
    }

    private async Task UpdateSourceTables(ILogger logger, CancellationToken cancellationToken)
    {
        // Invalidation runs first, so the cached tables are dropped even if a later fetch fails.
        cacheInvalidator.InvalidateTables(dataSource);

        logger.Debug("Loading tables for {DataSource}", dataSource.Name);
        var tables = await sourceTablesFetcher.FetchSourceTables(dataSource, cancellationToken).ConfigureAwait(false);
        logger.Debug("Finished loading tables for {DataSource}. {Count} tables found", dataSource.Name, tables.Count);

        // Relationships are requested only for the table IDs that were just fetched.
        var relationships = await dataSourceRelationshipsProvider.GetRelationshipsFromDataSource(dataSource, tables.Select(t => t.TableId).ToList(), cancellationToken)
            .ConfigureAwait(false);
        logger.Debug("Finished loading relationships for {DataSource}", dataSource.Name);

        // Groups relationships by their foreign-key table. For example, two relationships with
        // ForeignKey Orders and PrimaryKeys Customers and Products give Orders the list
        // [Customers, Products].
        var relationshipsLookup = relationships.ToLookup(r => r.ForeignKey);

        dataSource.UpdateSourceTables(new RelatedSourceTables(tables.Select(t =>
        {
            // A table with no relationships gets an empty key list rather than being skipped.
            IEnumerable<SourceRelationship> tableRelationships = !relationshipsLookup.Contains(t.TableId)
                ? new List<SourceRelationship>()
                : relationshipsLookup[t.TableId];
            var primaryKeys = tableRelationships.Select(r => r.PrimaryKey).ToList();

            return new SourceTable(t.TableId, t.Description, t.Label, t.RowCount, t.SelectByDefault, t.Module, primaryKeys, t.IsHidden, t.IsCustom);
        })));

        logger.Debug("Finished updating source tables for {DataSource}", dataSource.Name);
    }
}
