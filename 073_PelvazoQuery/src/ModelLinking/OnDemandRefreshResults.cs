/*
 * Reason codes for on-demand refresh: why a pipeline can't be refreshed incrementally, why it is
 * skipped, and why processing failed.
 */
using System;

namespace Pelvazo.Query.ModelLinking
{
    [Serializable]
    public enum UnsupportedOnDemandRefreshReason
    {
        /// <summary>
        /// Values are implicit and count up from 0, so default(UnsupportedOnDemandRefreshReason) is
        /// NonIncrementalSourceLoad, not None. Inserting a member anywhere but the end shifts every
        /// later number.
        /// </summary>
        NonIncrementalSourceLoad,
        DataEntryMissingKey,
        NonIncrementalWarehouseLoad,
        NonAddOnlyQuickIncrementalType,
        WarehouseQueryPipeline,
        ContainsSqlStep,
        ContainsAggregateStep,
        CalculationExpensiveExpression,
        UnsupportedModel,
        /// <summary>Stored for a pipeline that isn't unsupported.</summary>
        None
    }

    [Serializable]
    public enum SkipOnDemandRefreshReason
    {
        /// <summary>
        /// Here too default is DateTimePipeline (0), while None is 2.
        /// </summary>
        DateTimePipeline,
        DisabledDataSource,
        /// <summary>Stored for a pipeline that isn't skipped.</summary>
        None
    }

    public enum RefreshFailedProcessingReason
    {
        TimedOut,
        AlreadyProcessing,
        MissingModel,
        UnpublishedModel,
        Failed,
        Cancelled
    }
}
