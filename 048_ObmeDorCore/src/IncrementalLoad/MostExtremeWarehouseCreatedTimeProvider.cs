/*
 * Reads the optional minimum and maximum add-only created times of a pipeline's warehouse table
 * through the timestamp retriever. It returns these with a flag telling whether the times were
 * combined by global operation group.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    public class MostExtremeWarehouseCreatedTimeProvider : IMostExtremeWarehouseCreatedTimeProvider
    {
        private readonly ObmeDor.Core.IncrementalLoad.ITimestampRetriever _timestampRetriever;
        public MostExtremeWarehouseCreatedTimeProvider(ITimestampRetriever timestampRetriever)
        {
            _timestampRetriever = timestampRetriever;
        }

        public (Maybe<( WarehouseTimeStamp MinCreatedTime, WarehouseTimeStamp MaxCreatedTime
            )> mostExtremeTimes, bool combinedByGlobalOperationGroup) MostExtremeWarehouseCreatedTimes(
                IPipeline pipeline, 
                CancellationToken cancellationToken)
        {
            // Only the single warehouse table is read, and the retriever's result is passed back
            // unchanged.
            return _timestampRetriever.GetTimestampsFromTable(pipeline.WarehouseTableId, IncrementalLoadTimestampType.AddOnly, cancellationToken);
        }
    }
}
