/*
 * Chooses between a full and an add-only incremental Tableau refresh for one pipeline, and gives
 * the reason. The checks run in order and the first match wins. They are: an explicit full
 * refresh, missing warehouse or Tableau history, a warehouse load newer than the last Tableau
 * process, and finally the pipeline's configured incremental type, where only Add allows an
 * incremental refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Tableau;
using Pelvazo.Collections;

namespace ObmeDor.UI.Tableau
{
    internal class TableauRefreshTypeJudge : ITableauRefreshTypeJudge
    {
        private readonly IDerivedIncrementalLoadTypeConfiguration derivedLoaderIncrementalLoadTypeConfiguration;

        public TableauRefreshTypeJudge(IDerivedIncrementalLoadTypeConfiguration derivedLoaderIncrementalLoadTypeConfiguration)
        {
            this.derivedLoaderIncrementalLoadTypeConfiguration = derivedLoaderIncrementalLoadTypeConfiguration;
        }

        public RefreshTypeAndReason RefreshType(IPipeline pipeline, ProcessDataLoadType processDataLoadType, DateTime? lastProcessedTimestamp, IReadOnlyDictionary<IPipeline, WarehouseCreatedTimestamps> createdTimesFromWarehouse)
        {
            if (processDataLoadType == ProcessDataLoadType.FullRefresh)
                return new RefreshTypeAndReason(Tableau.RefreshType.Full, "Full Refresh requested");

            // Looks up this pipeline's warehouse creation times. When this yields null, the next
            // check forces a full refresh.
            var warehouseCreatedTimes = createdTimesFromWarehouse.Get(pipeline);
            return GetIncrementalProcessType(pipeline, processDataLoadType, lastProcessedTimestamp, warehouseCreatedTimes);
        }

        private RefreshTypeAndReason GetIncrementalProcessType(IPipeline pipeline, ProcessDataLoadType processDataLoadType, DateTime? lastProcessedTimestamp, WarehouseCreatedTimestamps warehouseCreatedTimes)
        {
            if (warehouseCreatedTimes == null || !lastProcessedTimestamp.HasValue)
                return new RefreshTypeAndReason(Tableau.RefreshType.Full, "Warehouse or Tableau data source never processed");

            // Example: with the last process at 10:00, a most recent full load at 11:00 gives
            // Full. So does any latest earliest-created time after 10:00. With both at 09:00, the
            // configured type decides.
            if (warehouseCreatedTimes.EarliestCreatedTimes.Max() > lastProcessedTimestamp 
                || warehouseCreatedTimes.MostRecentFullLoad is {} mostRecentFullLoad && mostRecentFullLoad > lastProcessedTimestamp)
                return new RefreshTypeAndReason(Tableau.RefreshType.Full, "Full load performed since last process");

            var configuredProcessType = PipelineIncrementalType(pipeline, processDataLoadType);
            // Any configured type other than Add gets a full refresh.
            return configuredProcessType != IncrementalLoadType.Add 
                ? new RefreshTypeAndReason(Tableau.RefreshType.Full, "Add & Update incremental not supported")
                : new RefreshTypeAndReason(Tableau.RefreshType.AddOnlyIncremental, "Using configured process type");
        }

        private IncrementalLoadType PipelineIncrementalType(IPipeline pipeline, ProcessDataLoadType processDataLoadType)
        {
            var configuration = derivedLoaderIncrementalLoadTypeConfiguration.Get(pipeline);
            // Default processing reads the default incremental type. Every other non-full load
            // type reads the quick incremental type.
            return processDataLoadType switch
            {
                ProcessDataLoadType.Default => configuration.DefaultIncrementalType,
                _ => configuration.QuickIncrementalType
            };
        }
    }

    /// <summary>
    /// Pairs the chosen refresh type with a readable reason string.
    /// </summary>
    internal class RefreshTypeAndReason
    {
        public RefreshTypeAndReason(RefreshType processType, string reason)
        {
            ProcessType = processType;
            Reason = reason;
        }

        public RefreshType ProcessType { get; }
        public string Reason { get; }
    }
}
