/*
 * Adds a truncated date column, derived from an existing column in one pipeline step, and then
 * imports date relationships for the new column. Both calls run inside one validation runner call.
 * The import is given the id of the column the updater adds, so it must come after the add.
 */
using System;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class AddTruncatedDateColumnCommand : ICommand
{
    private IAddTruncatedDateColumnUpdater _addTruncatedDateColumnUpdater;
    private IDateRelationshipImporter _dateRelationshipImporter;
    private IValidationRunner _validationRunner;
    private IPipeline _pipeline;

    public AddTruncatedDateColumnCommand(IAddTruncatedDateColumnUpdater addTruncatedDateColumnUpdater,
        IDateRelationshipImporter dateRelationshipImporter,
        IValidationRunner validationRunner,
        IPipeline pipeline)
    {
        _addTruncatedDateColumnUpdater = addTruncatedDateColumnUpdater;
        _dateRelationshipImporter = dateRelationshipImporter;
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public Guid StepId { get; set; }

    public string ColumnId { get; set; }

    public string TruncatedColumnId { get; set; }

    public void Execute()
    {
        _validationRunner.RunAndValidate(() =>
        {
            // The new column's id is built once and reused, so the updater and the relationship
            // import refer to the same column.
            ObmeDor.Core.Relational.ColumnId columnId = new ObmeDor.Core.Relational.ColumnId(TruncatedColumnId);
            // ColumnId names the source column and TruncatedColumnId names the column to create.
            // The step is resolved from StepId through the pipeline indexer.
            _addTruncatedDateColumnUpdater.AddTruncatedDateColumn(_pipeline, _pipeline[StepId], new ObmeDor.Core.Relational.ColumnId(ColumnId), columnId);
            _dateRelationshipImporter.ImportForColumn(_pipeline, columnId);
        });
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
