/*
 * Chooses the incremental process type, together with a reason, for one measure group or one
 * dimension. Both methods take the pipeline, the load type, a nullable last-processed time and the
 * creation times looked up from the warehouse. The measure group method also takes the partitions
 * available to it.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeObjectProcessTypeJudge
    {
        ProcessTypeAndReason MeasureGroupIncrementalProcessType(
            MeasureGroupSpecifier measureGroup,
            IPipeline pipeline,
            IReadOnlyList<PartitionSpecifier> availablePartitions,
            ProcessDataLoadType processDataLoadType,
            DateTime? lastProcessedTimestamp,
            WarehouseCreatedTimesLookup createdTimesFromWarehouse);

        ProcessTypeAndReason DimensionIncrementalProcessType(
            DimensionSpecifier dimension,
            IPipeline pipeline,
            ProcessDataLoadType processDataLoadType,
            DateTime? lastProcessedTimestamp,
            WarehouseCreatedTimesLookup createdTimesFromWarehouse);
    }
}
