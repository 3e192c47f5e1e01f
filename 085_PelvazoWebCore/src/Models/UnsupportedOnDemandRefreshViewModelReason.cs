/*
 * Reasons an on-demand refresh is unsupported, marked for JavaScript under Pelvazo and localized
 * through UnsupportedOnDemandRefreshViewModelReasonText; values run from 0 in declaration order,
 * so reordering them changes their numbers.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Models
{
    [JavaScriptEnum(Namespace = "Pelvazo")]
    [LocalizableEnum(typeof(UnsupportedOnDemandRefreshViewModelReasonText))]
    public enum UnsupportedOnDemandRefreshViewModelReason
    {
        NonIncrementalSourceLoad,
        DataEntryMissingKey,
        NonIncrementalWarehouseLoad,
        NonAddOnlyQuickIncrementalType,
        WarehouseQueryPipeline,
        ContainsSqlStep,
        ContainsAggregateStep,
        CalculationExpensiveExpression,
        UnsupportedModel,
    }
}
