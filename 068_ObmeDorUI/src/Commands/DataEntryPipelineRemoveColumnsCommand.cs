/*
 * Removes a set of columns from a data-entry loader and drops their cells from every row. It then
 * hands the removed ids to the cascader for the initial step. All of this runs inside the
 * validation runner; Revert is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DataEntryPipelineRemoveColumnsCommand(
    IPipeline<IFromDataEntryLoader> pipeline,
    IValidationRunner validationRunner,
    IRemoveColumnsCascader removeColumnsCascader
) : ICommand
{
    private readonly IPipeline<IFromDataEntryLoader> mInnerPipeline = pipeline;
    private readonly IValidationRunner mValidationRunner = validationRunner;
    private readonly IRemoveColumnsCascader mRemoveColumnsCascader = removeColumnsCascader;

    public required List<ColumnId> ColumnIds { get; set; }

    public void Execute()
    {
        mValidationRunner.RunAndValidate(InnerExecute);
    }

    private void InnerExecute()
    {
        // Duplicate ids collapse in the set, and ids with no matching column are ignored.
        var removedIds = ColumnIds.ToHashSet();
        // These are the positions of the columns to keep, in order. For columns A, B and C with B
        // removed this is [0, 2], so Columns becomes A, C and each row keeps cells 0 and 2.
        var retainedIndices = mInnerPipeline.Loader.Columns
            .Select((_, i) => i)
            .Where(i => !removedIds.Contains(mInnerPipeline.Loader.Columns[i].Id))
            .ToArray();
        mInnerPipeline.Loader.Columns = Array.ConvertAll(retainedIndices, i => mInnerPipeline.Loader.Columns[i]);
        mInnerPipeline.Loader.Data = Array.ConvertAll(mInnerPipeline.Loader.Data, row =>
            Array.ConvertAll(retainedIndices, i => row[i])
        );

        mRemoveColumnsCascader.RemoveFromInitialStep(mInnerPipeline, ColumnIds);
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
