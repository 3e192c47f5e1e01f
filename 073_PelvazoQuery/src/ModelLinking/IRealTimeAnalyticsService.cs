/*
 * Declares a service contract that checks which pipelines of a cube connection support real time
 * and refreshes data for named measure groups, plus localizable enums naming why a pipeline is
 * unsupported or skipped.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Localization;

namespace Pelvazo.Query.ModelLinking;

public interface IRealTimeAnalyticsService
{
    /// <summary>
    /// The nullable result leaves room for a third answer besides yes and no.
    /// </summary>
    bool? HasRealTimeSupportedPipelines(ICubeConnectionInfo connection);
    IEnumerable<RealTimePipelineResults> RetrieveRealTimeSupport(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames);
    
    Task<IRefreshResult> RefreshData(
        ICubeConnectionInfo connection,
        IReadOnlyList<string> measureGroupNames,
        string companyId);
}

[Serializable]
[LocalizableEnum(typeof(UnsupportedRealTimeReasonText))]
public enum UnsupportedRealTimeReason
{
    NonIncrementalSourceLoad,
    NonIncrementalWarehouseLoad,
    WarehouseQueryPipeline,
    ContainsSqlStep,
    ContainsAggregateStep,
    CalculationExpensiveExpression,
    UnsupportedModel
}

[Serializable]
[LocalizableEnum(typeof(SkipRealTimeReasonText))]
public enum SkipRealTimeReason
{
    DateTimePipeline,
    DisabledDataSource
}
