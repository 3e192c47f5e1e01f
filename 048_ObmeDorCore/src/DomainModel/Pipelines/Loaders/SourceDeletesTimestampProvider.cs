/*
 * Works out the warehouse timestamp up to which source deletes count as captured for one source
 * table materialization, choosing the method by the definition's timestamp tracking type. With
 * ProcessedAt it reads the staging table's materialized range from the repository; with
 * LastIncremental it parses the incremental timestamp text; with None there is none. A null result
 * means no timestamp is available.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

[SingleInstance(As = new[] { typeof(ISourceDeletesTimestampProvider) })]
public class SourceDeletesTimestampProvider : ISourceDeletesTimestampProvider
{
    public async Task<WarehouseTimeStamp?> GetTimestamp(
        ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalTimestamp timestamp,
        ISourceLoadRepository sourceLoadRepository,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        var timestampTrackingType = await materializationDefinition.GetTimestampTrackingType(cancellationToken).ConfigureAwait(false);

        switch (timestampTrackingType)
        {
            case TimestampTrackingType.None:
                return null;
                
            case TimestampTrackingType.ProcessedAt:
                // A staging table that has not been materialized yields null rather than an error.
                var range = sourceLoadRepository.GetMaterializedRange(materializationDefinition.StagingTableId, cancellationToken);

                return range.Match(
                    materialized => materialized.DeletesCapturedTo,
                    notMaterialized => null);
                
            case TimestampTrackingType.LastIncremental:
                // DateTime.TryParse uses the current culture here, and a value it cannot parse
                // falls through to a debug log and null instead of throwing.
                if (DateTime.TryParse(timestamp.Value, out var timestampAsDateTime))
                {
                    return WarehouseTimeStamp.FromDbDateTime(timestampAsDateTime);
                }

                logger.Debug("Unable to parse incremental timestamp value '{TimestampValue}' as DateTime", timestamp.Value);
                return null;

            default:
                throw new ArgumentOutOfRangeException(nameof(timestampTrackingType), timestampTrackingType, null);
        }
    }
}
