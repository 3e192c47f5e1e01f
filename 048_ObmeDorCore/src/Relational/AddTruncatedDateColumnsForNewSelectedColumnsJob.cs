/*
 * For each newly selected column, finds that column in the schema of the pipeline's first step and
 * asks the updater to add a truncated-date column for it. Only date-time columns qualify, and the
 * warehouse created-time and modified-time columns are left out. Every added column gets a fresh
 * id, and the ids are collected in a list that callers read after the job has run. Errors in the
 * job make it fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational;

[NoAutomaticRegistration]
public class AddTruncatedDateColumnsForNewSelectedColumnsJob : Job, IAddTruncatedDateColumnsForNewSelectedColumnsJob
{
    private readonly IColumnSelectionChanges _columnSelectionChanges;
    private readonly IPipeline _pipeline;
    private readonly IAddTruncatedDateColumnUpdater _addTruncatedDateColumnUpdater;
    /// <summary>
    /// Filled only while PerformAction runs, in the order columns are processed, so
    /// AddedTruncatedDateColumns is empty until then.
    /// </summary>
    private readonly List<ColumnId> _addedTruncatedDateColumns;

    public AddTruncatedDateColumnsForNewSelectedColumnsJob(
        IColumnSelectionChanges columnSelectionChanges,
        IPipeline pipeline,
        IAddTruncatedDateColumnUpdater addTruncatedDateColumnUpdater)
    {
        _columnSelectionChanges = columnSelectionChanges;
        _pipeline = pipeline;
        _addTruncatedDateColumnUpdater = addTruncatedDateColumnUpdater;
        _addedTruncatedDateColumns = new List<ColumnId>();
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public IReadOnlyList<ColumnId> AddedTruncatedDateColumns => _addedTruncatedDateColumns;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        // When no columns are being added, the schema lookup is skipped, and so is the call to
        // First() on the steps.
        if (_columnSelectionChanges.ColumnsToBeAdded.None())
        {
            return;
        }

        // The pipeline needs at least one step, because First() throws when there are none.
        IPipelineTableSchema postStepSchema = _pipeline.Steps.First().GetSchema();

        foreach (ColumnId columnId in _columnSelectionChanges.ColumnsToBeAdded.Select(c => c.Id))
        {
            // The indexer can return null for a column that is not in this schema, and such
            // columns are skipped.
            IColumn? column = postStepSchema[columnId];
            if (column == null || !ShouldCreateTruncatedDateColumn(column))
            {
                continue;
            }

            // A new GUID-based id per column, so two columns never share an id, even when the same
            // column is processed again.
            ColumnId truncatedColumnId = new ColumnId(Guid.NewGuid().ToString());
            // The id is recorded before the updater call, so it is listed even if that call
            // throws.
            _addedTruncatedDateColumns.Add(truncatedColumnId);
            _addTruncatedDateColumnUpdater.AddTruncatedDateColumn(
                _pipeline,
                _pipeline.Steps.First(),
                columnId,
                truncatedColumnId);
        }
    }

    private static bool ShouldCreateTruncatedDateColumn(IColumn c)
    {
        // Only date-time columns qualify, minus the two warehouse timestamp columns used for
        // incremental load.
        return c.DataType is DateTimeDataType
               && !WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(c)
               && !WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(c);
    }
}
