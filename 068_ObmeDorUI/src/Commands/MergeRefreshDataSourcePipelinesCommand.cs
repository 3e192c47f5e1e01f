/*
 * Starts the merge refresh of data source pipeline schemas as background work scoped to the
 * modeller view. ProgressDispatchId is passed in the runner's config, and Revert does nothing.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UICore;
using ObmeDor.UI.Warehouses.Job;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class MergeRefreshDataSourcePipelinesCommand : ICommand
{
    private readonly IModellerViewScopedBackgroundRunner _refreshPipelinesBackgroundRunner;

    public MergeRefreshDataSourcePipelinesCommand(IModellerViewScopedBackgroundRunner refreshPipelinesBackgroundRunner)
    {
        _refreshPipelinesBackgroundRunner = refreshPipelinesBackgroundRunner;
    }

    /// <summary>
    /// Marked required, so the compiler rejects an object initializer that leaves it out.
    /// </summary>
    public required string ProgressDispatchId { get; set; }

    public void Execute()
    {
        _refreshPipelinesBackgroundRunner.Run<MergeRefreshDataSourcePipelinesSchemasRunner, RefreshDataSourcePipelinesSchemasRunnerConfig>(new RefreshDataSourcePipelinesSchemasRunnerConfig(ProgressDispatchId));
    }

    public void Revert()
    {
    }
}
