/*
 * Renames one data-entry column inside the validation runner. It replaces the loader's column
 * record with a renamed copy and leaves the data rows as they are. Then the name updater carries
 * the new name through the pipeline by column id. Revert is not supported.
 */
using System;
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
public class DataEntryColumnSetNameCommand(
    IPipeline<IFromDataEntryLoader> pipeline,
    IValidationRunner validationRunner,
    IChangeColumnNameUpdater changeColumnNameUpdater
) : ICommand
{
    private readonly IPipeline<IFromDataEntryLoader> mInnerPipeline = pipeline;
    private readonly IValidationRunner mValidationRunner = validationRunner;
    private readonly IChangeColumnNameUpdater mChangeColumnNameUpdater = changeColumnNameUpdater;

    public ColumnId ColumnId { get; set; }
    public string Name { get; set; }

    public void Execute()
    {
        mValidationRunner.RunAndValidate(InnerExecute);
    }
    private void InnerExecute()
    {
        var initialColumns = mInnerPipeline.Loader.Columns;
        // Single throws unless exactly one column has this id; the list is rebuilt around the
        // copy, so the other columns keep their positions.
        var updatedColumn =
            initialColumns.Single(c => c.Id == ColumnId)
            with
            {
                ColumnName = this.Name,
            };

        mInnerPipeline.Loader.Columns = initialColumns.Select(c => c.Id == ColumnId ? updatedColumn : c).ToList();
        mChangeColumnNameUpdater.UpdateColumnNameInPipeline(mInnerPipeline, ColumnId);
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
