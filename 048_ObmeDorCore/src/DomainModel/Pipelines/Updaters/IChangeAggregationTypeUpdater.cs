/*
 * Declares the operation that switches the aggregation type of one existing output column on an
 * aggregate step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using AggregationColumnSettings = ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.AggregationColumnSettings;
using ColumnAggregationType = ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.ColumnAggregationType;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IChangeAggregationTypeUpdater
    {
        /// <summary>
        /// The output column id picks the setting to change, and the implementation shown requires
        /// exactly one match.
        /// </summary>
        void ChangeAggregationType(IAggregateStep step, ColumnId outputColumnId,
            ColumnAggregationType aggregationType);
    }
}
