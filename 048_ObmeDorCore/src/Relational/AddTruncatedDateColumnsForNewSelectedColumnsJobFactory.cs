/*
 * Creates jobs that add truncated date columns for newly selected columns. Each job gets the
 * pipeline and selection changes passed to CreateJob, plus the one updater injected at
 * construction.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Workers;

namespace ObmeDor.Core.Relational;

public class AddTruncatedDateColumnsForNewSelectedColumnsJobFactory
{
    private readonly IAddTruncatedDateColumnUpdater _addTruncatedDateColumnUpdater;

    public AddTruncatedDateColumnsForNewSelectedColumnsJobFactory(
        IAddTruncatedDateColumnUpdater addTruncatedDateColumnUpdater
    )
    {
        _addTruncatedDateColumnUpdater = addTruncatedDateColumnUpdater;
    }

    /// <summary>
    /// Each call builds a new job. Note that the job constructor takes the changes first and the
    /// pipeline second, the reverse of this method's parameters.
    /// </summary>
    public IAddTruncatedDateColumnsForNewSelectedColumnsJob CreateJob(IPipeline pipeline, IColumnSelectionChanges changes)
        => new AddTruncatedDateColumnsForNewSelectedColumnsJob(changes, pipeline, _addTruncatedDateColumnUpdater);
}
