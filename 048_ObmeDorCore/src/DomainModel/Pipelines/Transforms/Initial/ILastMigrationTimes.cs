/*
 * Reads two facts about a staging table: its last modified time as a Maybe, which may be empty,
 * and the id of the published preview staging table. Both calls accept a cancellation token.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface ILastMigrationTimes
    {
        Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(CancellationToken cancellationToken);
        NamedTableId RetrievePublishedPreviewStagingTableId(CancellationToken cancellationToken);
    }
}
