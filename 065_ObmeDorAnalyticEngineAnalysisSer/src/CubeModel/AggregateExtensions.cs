/*
 * Maps the model's measure aggregation kinds onto Analysis Services aggregate functions, one case
 * per kind, so a measure can be translated before it is serialised.
 */
using System;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

public static class AggregateExtensions
{
    public static AggregateFunction GetAnalysisServicesType(this CMeasureAggregationType type)
    {
        // Average is not mapped and throws NotImplementedException. Any value not listed, such as
        // an undefined integer cast to the enum, throws ArgumentException.
        return type switch
        {
            CMeasureAggregationType.Sum =>
                AggregateFunction.Sum,
            CMeasureAggregationType.Min =>
                AggregateFunction.Min,
            CMeasureAggregationType.Max =>
                AggregateFunction.Max,
            CMeasureAggregationType.Average =>
                throw new NotImplementedException("Average function not implemented in Analysis Services"),
            CMeasureAggregationType.DistinctCount =>
                AggregateFunction.DistinctCount,
            CMeasureAggregationType.LastNonEmpty =>
                AggregateFunction.LastNonEmpty,
            CMeasureAggregationType.LastChild =>
                AggregateFunction.LastChild,
            _ =>
                throw new ArgumentException("type does not correspond to a known Analysis Services aggregation function"),
        };
    }
}
