/*
 * Starts a schema refresh for the given pipelines as a background job, passing the optional
 * progress dispatch id. Revert throws, so the refresh cannot be undone.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

public class RefreshSchemaCommand(IModellerViewScopedBackgroundRunner refreshSchemaBackgroundRunner) : ICommand
{
    public string? ProgressDispatchId { get; set; }

    public IEnumerable<DomainObjectId>? PipelineIds { get; set; }

    public void Execute()
    {
        // PipelineIds must be set, or ToList throws; the ids are copied into a list for the job
        // config.
        refreshSchemaBackgroundRunner.Run<RefreshSchemaJobRunner, RefreshSchemaConfig>(new RefreshSchemaConfig(PipelineIds!.ToList(), ProgressDispatchId), true);
    }

    public void Revert()
    {
        throw new NotSupportedException();
    }
}
