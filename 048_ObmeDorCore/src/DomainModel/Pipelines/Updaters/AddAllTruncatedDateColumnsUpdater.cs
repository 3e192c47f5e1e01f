/*
 * Adds a truncated-date column for each DateTime column in a step's pre-calculation schema,
 * skipping the warehouse created-time and modified-time columns. Two static helpers pick the
 * columns, and each chosen column is handed to the injected single-column updater along with a
 * newly generated column id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AddAllTruncatedDateColumnsUpdater : IAddAllTruncatedDateColumnsUpdater
    {
        private readonly IAddTruncatedDateColumnUpdater _addTruncatedDateColumnUpdater;

        public AddAllTruncatedDateColumnsUpdater(IAddTruncatedDateColumnUpdater addTruncatedDateColumnUpdater)
        {
            _addTruncatedDateColumnUpdater = addTruncatedDateColumnUpdater;
        }

        public void AddAllTruncatedDateColumns(IPipeline pipeline, IStep step)
        {
            var dateTimeColumnsForTruncation = GetDateTimeColumnsForTruncation(step);
            foreach (var column in dateTimeColumnsForTruncation)
            {
                // A new GUID is made for each column, so every added column gets its own id, while
                // the source column keeps its existing id.
                _addTruncatedDateColumnUpdater.AddTruncatedDateColumn(pipeline, step, column.Id, new ColumnId(Guid.NewGuid().ToString()));
            }
        }

        private static IEnumerable<IColumn> GetDateTimeColumnsForTruncation(IStep step)
        {
            // Where is deferred, so the schema's columns are filtered one by one as the loop in
            // AddAllTruncatedDateColumns advances.
            return step.GetPreCalculationSchema().Columns.Where(ShouldCreateTruncatedDateColumn);
        }

        private static bool ShouldCreateTruncatedDateColumn(IColumn c) => c.DataType is DateTimeDataType &&
                                                                      !c.IsWarehouseModifiedTimeColumn() &&
                                                                      !c.IsWarehouseCreatedTimeColumn();
    }
}
