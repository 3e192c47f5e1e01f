/*
 * Queues a full schema refresh of the data source's pipelines on the background runner. The runner
 * runs FullRefreshDataSourcePipelinesSchemasRunner with a config that carries only the progress
 * dispatch id. ProgressDispatchId is required, so the command cannot be created without it. Revert
 * is empty, so no undo is offered.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands 
{
    [UsedInTypeScript]
    public class FullRefreshDataSourcePipelinesCommand : ICommand
    {
        private readonly IModellerViewScopedBackgroundRunner refreshPipelinesBackgroundRunner;

        public FullRefreshDataSourcePipelinesCommand(IModellerViewScopedBackgroundRunner refreshPipelinesBackgroundRunner)
        {
            this.refreshPipelinesBackgroundRunner = refreshPipelinesBackgroundRunner;
        }

        public required string ProgressDispatchId { get; set; }

        public void Execute()
        {
            RefreshDataSourcePipelinesSchemasRunnerConfig config = new RefreshDataSourcePipelinesSchemasRunnerConfig(ProgressDispatchId);
            refreshPipelinesBackgroundRunner.Run<FullRefreshDataSourcePipelinesSchemasRunner, RefreshDataSourcePipelinesSchemasRunnerConfig>(config);
        }

        public void Revert() { /* Not required */ }
    }
}
