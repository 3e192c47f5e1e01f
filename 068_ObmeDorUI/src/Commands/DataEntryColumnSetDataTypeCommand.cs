/*
 * Changes one data-entry column's data type and replaces its cell values, then cascades the change
 * to later pipeline steps. Execute hands InnerExecute to the validation runner, which rewrites the
 * loader's Columns and Data before calling the cascader, so the cascader sees the updated loader.
 * Revert is not supported.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DataEntryColumnSetDataTypeCommand(
    IPipeline<IFromDataEntryLoader> pipeline,
    IValidationRunner validationRunner,
    IChangeColumnStepCascader changeColumnStepCascader,
    IPipelineProvider pipelineProvider
) : ICommand
{
    private readonly IPipeline<IFromDataEntryLoader> mInnerPipeline = pipeline;
    private readonly IValidationRunner mValidationRunner = validationRunner;
    private readonly IChangeColumnStepCascader mChangeColumnStepCascader = changeColumnStepCascader;
    private readonly IPipelineProvider mPipelineProvider = pipelineProvider;

    public required ColumnId ColumnId { get; set; }
    public required DataTypeViewModel DataType { get; set; }
    public required DataEntryCellViewModel[] Cells { get; set; }

    public void Execute()
    {
        mValidationRunner.RunAndValidate(InnerExecute);
    }

    private void InnerExecute()
    {
        var initialColumns = mInnerPipeline.Loader.Columns;
        // Single throws unless exactly one column has this id; the record is copied with its new
        // type rather than changed in place.
        var updatedColumn =
            initialColumns.Single(c => c.Id == ColumnId)
            with
            {
                DataType = DataTypeViewModelConverter.FromViewModel(this.DataType, mPipelineProvider),
            };
        var updatedColumnIndex = initialColumns.IndexOf(c => c.Id == ColumnId);

        var updatedCells = Array.ConvertAll(Cells, DataEntryViewModelHelpers.FromCellViewModel);
        mInnerPipeline.Loader.Columns = initialColumns.Select(c => c.Id == ColumnId ? updatedColumn : c).ToList();
        // Each row is rebuilt with its cell at the column's index swapped for the matching entry
        // in Cells, so Cells must hold one cell per row, in row order. For example, with index 2,
        // row 0 takes Cells[0] at position 2 and keeps its other cells.
        mInnerPipeline.Loader.Data = mInnerPipeline
            .Loader.Data.Select(
                (row, rowIndex) => row.Select((cell, columnIndex) => columnIndex == updatedColumnIndex ? updatedCells[rowIndex] : cell).ToArray()
            )
            .ToArray();

        mChangeColumnStepCascader.CascadeColumnChangesInPipeline(mInnerPipeline, ColumnId);
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
