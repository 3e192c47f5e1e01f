/*
 * Maps a column of one pipeline step onto another column, or resets that column's mapping when
 * both ids are equal; the updater call runs inside the validation runner.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class MapColumnCommand : ICommand
{
    private readonly IMapColumnUpdater _mapColumnUpdater;
    private readonly IValidationRunner _validationRunner;
    private readonly IPipeline _pipeline;

    public MapColumnCommand(IMapColumnUpdater mapColumnUpdater, IValidationRunner validationRunner, IPipeline pipeline)
    {
        _mapColumnUpdater = mapColumnUpdater;
        _validationRunner = validationRunner;
        _pipeline = pipeline;
    }

    public required Guid StepId { get; set; }

    public required string FromColumnId { get; set; }

    public required string ToColumnId { get; set; }

    public void Execute()
    {
        // The ids are wrapped before the runner starts, so an exception from the ColumnId
        // constructor is raised outside RunAndValidate.
        ColumnId fromId = new(FromColumnId);
        ColumnId toId = new(ToColumnId);
        _validationRunner.RunAndValidate(() => Run(fromId, toId));
    }

    private void Run(ColumnId fromColumnId, ColumnId columnId)
    {
        // The choice compares the raw strings ordinally: "a" to "a" resets the mapping of a, while
        // "a" to "b" maps a onto b.
        if (FromColumnId == ToColumnId)
        {
            _mapColumnUpdater.ResetMapping(_pipeline, StepId, fromColumnId);
        }
        else
        {
            _mapColumnUpdater.MapColumn(_pipeline, StepId, fromColumnId, columnId);
        }
    }

    public void Revert()
    {
    }
}
