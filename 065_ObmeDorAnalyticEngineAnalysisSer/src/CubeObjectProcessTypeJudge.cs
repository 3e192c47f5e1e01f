/*
 * Chooses an Analysis Services process type, with a reason, for a measure group or a dimension.
 * Each kind has a fallback type: ProcessFull for measure groups and ProcessUpdate for dimensions.
 * A Full Refresh request returns the fallback at once. Measure groups also need exactly one
 * partition with the generated partition id. Both kinds then share GetIncrementalProcessType,
 * which compares the warehouse's created times with the last-processed timestamp. Only when the
 * warehouse has no load since the last process does the pipeline's configured incremental type
 * decide, and only Add becomes ProcessAdd.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using ProcessType = Microsoft.AnalysisServices.ProcessType;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = [typeof(ICubeObjectProcessTypeJudge)])]
    internal class CubeObjectProcessTypeJudge : ICubeObjectProcessTypeJudge
    {
        /// <summary>
        /// This reason text is returned only when the configured incremental type decided the
        /// result.
        /// </summary>
        public const string UsingConfiguredProcessType = "Using configured process type";
        private readonly IAnalysisServicesCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly IDerivedIncrementalLoadTypeConfiguration _derivedIncrementalLoadTypeConfiguration;

        public CubeObjectProcessTypeJudge(IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator,
            IDerivedIncrementalLoadTypeConfiguration derivedIncrementalLoadTypeConfiguration)
        {
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _derivedIncrementalLoadTypeConfiguration = derivedIncrementalLoadTypeConfiguration;
        }

        public ProcessTypeAndReason MeasureGroupIncrementalProcessType(
            MeasureGroupSpecifier measureGroup,
            IPipeline pipeline,
            IReadOnlyList<PartitionSpecifier> availablePartitions,
            ProcessDataLoadType processDataLoadType,
            DateTime? lastProcessedTimestamp,
            WarehouseCreatedTimesLookup createdTimesFromWarehouse)
        {
            if (processDataLoadType == ProcessDataLoadType.FullRefresh)
            {
                return new ProcessTypeAndReason(ProcessType.ProcessFull, "Full Refresh requested");
            }

            // ProcessFull is forced when there are zero partitions, more than one, or a single one
            // whose id differs from the generated id. The count test runs first, so index 0 is
            // never read on an empty list.
            if (availablePartitions.Count != 1 || availablePartitions[0].Id != _cubeIdentifiersGenerator.GeneratePartitionId())
            {
                return new ProcessTypeAndReason(ProcessType.ProcessFull, "Pelvazo partition not found");
            }

            var warehouseCreatedTimes = createdTimesFromWarehouse.GetMeasureGroupTime(measureGroup.Id);

            return GetIncrementalProcessType(pipeline, processDataLoadType, lastProcessedTimestamp,
                ProcessType.ProcessFull, warehouseCreatedTimes);
        }


        public ProcessTypeAndReason DimensionIncrementalProcessType(
            DimensionSpecifier dimension,
            IPipeline pipeline,
            ProcessDataLoadType processDataLoadType,
            DateTime? lastProcessedTimestamp,
            WarehouseCreatedTimesLookup createdTimesFromWarehouse)
        {
            if (processDataLoadType == ProcessDataLoadType.FullRefresh)
            {
                // Dimensions answer a Full Refresh with ProcessUpdate, their fallback type, not
                // ProcessFull.
                return new ProcessTypeAndReason(ProcessType.ProcessUpdate, "Full Refresh requested");
            }

            var warehouseCreatedTimes = createdTimesFromWarehouse.GetDimensionTime(dimension.Id);

            return GetIncrementalProcessType(pipeline, processDataLoadType, lastProcessedTimestamp,
                ProcessType.ProcessUpdate, warehouseCreatedTimes);
        }

        private ProcessTypeAndReason GetIncrementalProcessType(
            IPipeline pipeline,
            ProcessDataLoadType processDataLoadType,
            DateTime? lastProcessedTimestamp,
            ProcessType updatingProcessType,
            WarehouseCreatedTimestamps warehouseCreatedTimes)
        {
            // If either time is missing, the fallback type is returned. A missing time comes from
            // the warehouse having no entry or from empty cube timestamps.
            if (warehouseCreatedTimes == null || lastProcessedTimestamp == null)
            {
                return new ProcessTypeAndReason(updatingProcessType, "Warehouse or Cube never processed");
            }

            // The latest of the earliest created times marks the newest load.
            var mostRecentLoad = warehouseCreatedTimes.EarliestCreatedTimes.Max();

            // Example: earliest created times of 10:00 and 12:00 against a last process at 11:00
            // give 12:00 > 11:00, so the fallback is returned. A null MostRecentFullLoad takes no
            // part in the check.
            if (mostRecentLoad > lastProcessedTimestamp || (warehouseCreatedTimes.MostRecentFullLoad != null && warehouseCreatedTimes.MostRecentFullLoad.Value > lastProcessedTimestamp))
            {
                return new ProcessTypeAndReason(updatingProcessType, "Full load performed since last process");
            }

            // Only Add maps to ProcessAdd. Any other configured incremental type keeps the
            // fallback.
            var processType = PipelineIncrementalType(pipeline, processDataLoadType) == IncrementalLoadType.Add
                ? ProcessType.ProcessAdd
                : updatingProcessType;

            return new ProcessTypeAndReason(processType, UsingConfiguredProcessType);
        }

        private IncrementalLoadType PipelineIncrementalType(IPipeline pipeline,
            ProcessDataLoadType processDataLoadType)
        {
            var pipelineType = _derivedIncrementalLoadTypeConfiguration.Get(pipeline);

            // Any type other than Default uses the quick incremental type. Full Refresh never
            // reaches this point, because both public methods return earlier for it.
            if (processDataLoadType != ProcessDataLoadType.Default)
            {
                return pipelineType.QuickIncrementalType;
            }

            return pipelineType.DefaultIncrementalType;
        }
    }
}
