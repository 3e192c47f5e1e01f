using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.Analytics;

/// <summary>
/// Bridges <see cref="MeasureAggregationType"/> (user-facing measure configuration) and
/// <see cref="ColumnAggregationType"/> (internal data transform bookkeeping).
/// </summary>
public static class MeasureAggregationTypeExtensions
{
    /// <summary>
    /// Converts a <see cref="MeasureAggregationType"/> to its <see cref="ColumnAggregationType"/>
    /// equivalent. Returns <see cref="ColumnAggregationType.Sum"/> for unrecognised values.
    /// </summary>
    public static ColumnAggregationType ToColumnAggregationType( this MeasureAggregationType source ) =>
        source switch
        {
            MeasureAggregationType.Min => ColumnAggregationType.Min,
            MeasureAggregationType.Max => ColumnAggregationType.Max,
            MeasureAggregationType.DistinctCount => ColumnAggregationType.Count,
            _ => ColumnAggregationType.Sum,
        };
}
