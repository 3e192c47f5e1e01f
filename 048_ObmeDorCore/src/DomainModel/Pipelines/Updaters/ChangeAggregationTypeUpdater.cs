/*
 * Changes how one output column of an aggregate step is aggregated by finding that column's
 * setting and changing its aggregation type in place.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using AggregationColumnSettings = ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.AggregationColumnSettings;
using ColumnAggregationType = ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.ColumnAggregationType;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class
        ChangeAggregationTypeUpdater : IChangeAggregationTypeUpdater
    {
        public void ChangeAggregationType(IAggregateStep step, ColumnId outputColumnId,
            ColumnAggregationType aggregationType)
        {
            // Single throws if no setting, or more than one, has this output column id.
            var setting = step.AggregateSettings.ColumnSettings
                .Single(a => a.OutputColumnId == outputColumnId);
            // Only the setting is changed here, and no column cascade runs afterwards.
            setting.ColumnAggregationType = aggregationType;
        }
    }
}
