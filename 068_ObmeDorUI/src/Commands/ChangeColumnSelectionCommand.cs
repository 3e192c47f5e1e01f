/*
 * Turns a list of column id strings into a column selection change for the pipeline's loader and
 * hands it, with a progress dispatch id, to a background runner. Execute does not change the
 * selection itself: it builds the config and passes it to the runner with
 * ChangeColumnSelectionJobRunner as the job type.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class ChangeColumnSelectionCommand : ICommand
{
    private readonly IPipeline<ILoaderWithColumnSelection> _pipeline;
    private readonly IModellerViewScopedBackgroundRunner _changeColumnSelectionRunner;

    public ChangeColumnSelectionCommand(
        IPipeline<ILoaderWithColumnSelection> pipeline,
        IModellerViewScopedBackgroundRunner changeColumnSelectionRunner)
    {
        _pipeline = pipeline;
        _changeColumnSelectionRunner = changeColumnSelectionRunner;
    }

    public string ProgressDispatchId { get; set; } = null!;
    public IEnumerable<string> ColumnSelection { get; set; } = null!;

    public void Execute()
    {
        // ToArray materializes the mapped ids once, so the change holds a fixed array; an empty
        // selection gives an empty array, and a ColumnSelection left null makes Select throw
        // ArgumentNullException.
        var selection = ColumnSelection.Select(cid => new ColumnId(cid)).ToArray();
        var config = new ChangeColumnSelectionConfig(
            ProgressDispatchId,
            new ColumnSelectionChanges(_pipeline.Loader, selection),
            _pipeline);

        _changeColumnSelectionRunner.Run<ChangeColumnSelectionJobRunner, ChangeColumnSelectionConfig>(config);
    }

    public void Revert()
    {
    }
}
