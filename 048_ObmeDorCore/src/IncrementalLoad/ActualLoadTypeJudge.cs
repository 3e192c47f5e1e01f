/*
 * Decides which load a pipeline run actually performs. A requested full load is returned at once;
 * otherwise the stored timestamp for the pipeline's table is read from the repository. An invalid
 * stored timestamp forces a full load. A valid one gives an add-and-update load starting from its
 * modified time, or an add-only load starting from its created time.
 */
using System;
using System.Threading;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Owns no state beyond the timestamp repository and the table id generator, so a call to
    /// GetActualLoadType depends only on its arguments and what the repository returns.
    /// </summary>
    internal class ActualLoadTypeJudge
    {
        private readonly IWarehouseIncrementalLoadTimestampRepository _repository;
        private readonly IProcessTableIdGenerator _tableIdGenerator;

        public ActualLoadTypeJudge(IWarehouseIncrementalLoadTimestampRepository repository, IProcessTableIdGenerator tableIdGenerator)
        {
            _repository = repository;
            _tableIdGenerator = tableIdGenerator;
        }

        /// <summary>
        /// Compares the processIncrementalLoadType with its timestamps in the database and returns information about what the actual load type is for the particular run
        /// </summary>
        public ActualLoadType GetActualLoadType(IPipeline pipeline, ProcessIncrementalLoadType processIncrementalLoadType, CancellationToken cancellationToken)
        {
            // Returning here means no repository query is made when the caller already asked for a
            // full load.
            if (processIncrementalLoadType == ProcessIncrementalLoadType.FullLoad)
                return ActualLoadType.FullLoad;

            // Retrieve the previous timestamps
            ITableId tableId = pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges
                ? _tableIdGenerator.CreateChangeTrackingTableId(pipeline)
                : pipeline.WarehouseTableId;

            // Change-tracking pipelines keep their timestamp under a generated change-tracking
            // table id, not the warehouse table id, so the id chosen above decides which record is
            // read.
            var timestampResult = _repository.RetrieveTimestamp(tableId, cancellationToken);

            // Match throws ArgumentOutOfRangeException if the repository returns a timestamp that
            // is neither the invalid nor the valid record.
            return timestampResult.Match(
                invalid => ActualLoadType.FullLoad,
                valid => GetActualLoadTypeForValidTimestamp(valid, processIncrementalLoadType));
        }

        private static ActualLoadType GetActualLoadTypeForValidTimestamp(ValidWarehousePipelineTimestamp timestamp, ProcessIncrementalLoadType processIncrementalLoadType)
        {
            switch (processIncrementalLoadType)
            {
                case ProcessIncrementalLoadType.AddAndUpdate:
                    // Add-and-update starts from ModifiedTime so that updated rows are picked up
                    // as well as new ones.
                    return ActualLoadType.AddAndUpdateFrom(timestamp.ModifiedTime);
                case ProcessIncrementalLoadType.AddOnly:
                    // Add-only starts from CreatedTime, because only newly created rows matter.
                    return ActualLoadType.AddOnlyFrom(timestamp.CreatedTime);
                case ProcessIncrementalLoadType.FullLoad:
                    return ActualLoadType.FullLoad;
                default:
                    // Any ProcessIncrementalLoadType value not listed above ends here.
                    throw new InvalidOperationException();
            }
        }
    }
}
