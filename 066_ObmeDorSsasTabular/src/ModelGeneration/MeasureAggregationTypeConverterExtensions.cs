/*
 * Maps the domain aggregation type to the Tabular AggregateFunction used on a column. Only Max,
 * Min, DistinctCount and Sum have a match. Every other value, including the snapshot types, falls
 * through to None.
 */
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Ssas.Tabular.ModelGeneration
{
    internal static class MeasureAggregationTypeConverterExtensions
    {
        public static AggregateFunction ToTabularAggregationFunction(this MeasureAggregationType aggregationType)
        {
            switch (aggregationType)
            {
                case MeasureAggregationType.Max:
                    return AggregateFunction.Max;
                case MeasureAggregationType.Min:
                    return AggregateFunction.Min;
                case MeasureAggregationType.DistinctCount:
                    return AggregateFunction.DistinctCount;
                case MeasureAggregationType.Sum:
                    return AggregateFunction.Sum;
                default:
                    return AggregateFunction.None;
            }
        }
    }
}
