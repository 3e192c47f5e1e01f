/*
 * Chooses between a full and an add-only incremental Tableau refresh for a pipeline, and gives a
 * reason for the choice.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// No access modifier is given, so the interface and the enum are internal to this assembly.
    /// </summary>
    interface ITableauRefreshTypeJudge
    {
        RefreshTypeAndReason RefreshType(IPipeline pipeline, ProcessDataLoadType processDataLoadType,
            DateTime? lastProcessedTimestamp,
            IReadOnlyDictionary<IPipeline, WarehouseCreatedTimestamps> createdTimesFromWarehouse);
    }

    /// <summary>
    /// The refresh kinds that a RefreshTypeAndReason can report.
    /// </summary>
    enum RefreshType
    {
        Full,
        AddOnlyIncremental
    }
}
