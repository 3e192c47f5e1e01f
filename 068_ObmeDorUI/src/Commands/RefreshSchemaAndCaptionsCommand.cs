/*
 * Starts a background schema refresh for the given pipelines through a runner scoped to the
 * modeller view. Before the run, the container is configured with a schema job factory that also
 * refreshes pipeline captions. The pipeline input schema job factory is decorated with a loader
 * variant that refreshes input schema and captions. The job runner gets the pipeline IDs and the
 * progress dispatch ID; Revert throws NotSupportedException.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using Pelvazo.Web.Core.Commands;
using Pelvazo.DependencyInjection;
using ObmeDor.UICore;

namespace ObmeDor.UI.Commands
{
    public class RefreshSchemaAndCaptionsCommand : ICommand
    {
        private readonly IModellerViewScopedBackgroundRunner _refreshSchemaBackgroundRunner;

        public RefreshSchemaAndCaptionsCommand(IModellerViewScopedBackgroundRunner refreshSchemaBackgroundRunner)
        {
            _refreshSchemaBackgroundRunner = refreshSchemaBackgroundRunner;
        }

        public string ProgressDispatchId { get; set; }
        public IEnumerable<DomainObjectId> PipelineIds { get; set; }

        public void Execute()
        {
            _refreshSchemaBackgroundRunner.WithConfiguration(b =>
            {
                b.RegisterType<RefreshSchemaAndPipelineCaptionsJobFactory>().As<IRefreshSchemaJobFactory>();
                b.RegisterDecorated<IRefreshPipelineInputSchemaJobFactory>(
                        typeof(RefreshPipelineInputSchemaJobFactory), typeof(RefreshPipelineLoaderInputSchemaAndCaptionsJobFactory))
                    .As<IRefreshPipelineInputSchemaJobFactory>();
            }).Run<RefreshSchemaJobRunner, RefreshSchemaConfig>(new RefreshSchemaConfig(PipelineIds.ToList(), ProgressDispatchId));
        }

        public void Revert()
        {
            throw new System.NotSupportedException();
        }
    }
}
