/*
 * Declares the operations that add a column aggregation to an aggregate step or set its primary
 * key and row count aggregations.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ICreateAggregationUpdater
    {
        /// <summary>
        /// Each operation takes the step to change and the settings for a single aggregated output
        /// column.
        /// </summary>
        void AddAggregation(IAggregateStep step, AggregationColumnSettings aggregation);
        void SetPrimaryKeyAggregation(IAggregateStep step, PrimaryKeyAggregationColumnSettings aggregation);
        void SetRowCountAggregation(IAggregateStep step, RowCountAggregationColumnSettings aggregation);
    }
}
