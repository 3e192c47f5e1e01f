/*
 * Contract for choosing the aggregation column settings of one pipeline column, based on an
 * aggregation template.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
    public interface IAggregationProvider
    {
        AggregationColumnSettings AggregationForColumn(IPipeline pipeline, AggregationTemplate aggregationTemplate, IColumn column);
    }
}
