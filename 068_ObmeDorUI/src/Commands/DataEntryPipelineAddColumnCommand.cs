/*
 * Adds a new column to a data-entry loader, fills it with one default value, then cascades the
 * addition to all pipeline steps. Inside the validation runner the column is appended to Columns
 * and the converted default is appended to every row of Data, so the new column and its cells both
 * take the last position. The cascader runs only after both are set. Revert is not supported.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class DataEntryPipelineAddColumnCommand(
    IPipeline<IFromDataEntryLoader> pipeline,
    IValidationRunner validationRunner,
    IAddColumnStepCascader addColumnStepCascader,
    IPipelineProvider pipelineProvider
) : ICommand
{
    private readonly IPipeline<IFromDataEntryLoader> mInnerPipeline = pipeline;
    private readonly IValidationRunner mValidationRunner = validationRunner;
    private readonly IAddColumnStepCascader mAddColumnStepCascader = addColumnStepCascader;
    private readonly IPipelineProvider mPipelineProvider = pipelineProvider;

    public required ColumnId Id { get; set; }
    public required string Name { get; set; }
    public required DataTypeViewModel DataType { get; set; }
    public required DataEntryCellViewModel DefaultValue { get; set; }

    public void Execute()
    {
        mValidationRunner.RunAndValidate(InnerExecute);
    }

    private void InnerExecute()
    {
        var newColumn = new DataEntryColumn(
            this.Id,
            this.Name,
            DataTypeViewModelConverter.FromViewModel(this.DataType, mPipelineProvider)
        );
        // The default is converted once, and that single value is appended to each row.
        DataEntryCell newCellValue = DataEntryViewModelHelpers.FromCellViewModel(this.DefaultValue);
        mInnerPipeline.Loader.Columns = [.. mInnerPipeline.Loader.Columns, newColumn];
        // With no rows, Data stays empty and only the column list grows.
        mInnerPipeline.Loader.Data = Array.ConvertAll(mInnerPipeline.Loader.Data, row => row.Append(newCellValue).ToArray());

        mAddColumnStepCascader.CascadeAddColumnForAllSteps(this.Id, mInnerPipeline);
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
