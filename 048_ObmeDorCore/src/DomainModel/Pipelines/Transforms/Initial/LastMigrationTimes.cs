/*
 * Forwards the staging last-modified lookup and the published preview id lookup to the matching
 * repositories of one table repository.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

internal class LastMigrationTimes : ILastMigrationTimes
{
    private readonly ITableRepository tableRepository;

    public LastMigrationTimes(ITableRepository tableRepository)
    {
        this.tableRepository = tableRepository;
    }

    /// <summary>
    /// An empty result means the staging table has no recorded modification, which the preview code
    /// reads as not yet populated.
    /// </summary>
    public Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(CancellationToken cancellationToken)
        => tableRepository.StagingTableRepository.RetrieveStagingTableLastModifiedTime(cancellationToken);

    public NamedTableId RetrievePublishedPreviewStagingTableId(CancellationToken cancellationToken)
        => tableRepository.PreviewStagingTableRepository.RetrievePublishedTableId(cancellationToken);
}
