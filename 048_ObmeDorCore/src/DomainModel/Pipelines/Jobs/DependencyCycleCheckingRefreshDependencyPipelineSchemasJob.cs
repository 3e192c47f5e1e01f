/*
 * Builds two child jobs for the pipelines that the provider reports as modified: a cycle check
 * over each pipeline together with its dependents, then a refresh of the dependents' schemas.
 * CreateChildren builds the dependents lookup once, wraps every modified pipeline with it, and
 * gives the same wrappers to both children. BootstrappedChildren yields only the children that
 * exist, so it yields nothing before CreateChildren runs. The cycle detection job always comes
 * first. ErrorBehavior is Fail.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;

using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class DependencyCycleCheckingRefreshDependencyPipelineSchemasJob : BootstrappingJob
    {
        private readonly IModifiedPipelinesProvider modifiedPipelinesProvider;
        private readonly IRefreshDependentPipelineSchemasJobFactory refreshDependentPipelineSchemasJobFactory;
        private readonly IPipelineWithDependentsFactory pipelineWithDependentsFactory;
        private readonly IPipelineDependentsLookupProvider pipelineDependentsLookupProvider;

        public DependencyCycleCheckingRefreshDependencyPipelineSchemasJob(IModifiedPipelinesProvider modifiedPipelinesProvider, IRefreshDependentPipelineSchemasJobFactory refreshDependentPipelineSchemasJobFactory, IPipelineWithDependentsFactory pipelineWithDependentsFactory, IPipelineDependentsLookupProvider pipelineDependentsLookupProvider)
        {
            this.modifiedPipelinesProvider = modifiedPipelinesProvider;
            this.refreshDependentPipelineSchemasJobFactory = refreshDependentPipelineSchemasJobFactory;
            this.pipelineWithDependentsFactory = pipelineWithDependentsFactory;
            this.pipelineDependentsLookupProvider = pipelineDependentsLookupProvider;
        }

        [CanBeNull] 
        public DependencyCycleDetectionJob<PipelineWithDependents>? DependencyCycleDetectionJob { get; private set; }

        [CanBeNull] 
        public RefreshDependentPipelineSchemasJob? RefreshDependentPipelineSchemasJob { get; private set; }
        
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
        
        protected override void CreateChildren(Serilog.ILogger logger)
        {
            // The lookup is built once and reused for every modified pipeline, not rebuilt for
            // each one.
            var lookup = pipelineDependentsLookupProvider.BuildPipelineDependentsLookup();

            // The list is read when the children are created, so what the provider reports at this
            // moment decides which pipelines are checked and refreshed.
            var modifiedPipelines = modifiedPipelinesProvider.ModifiedPipelines;
            // ToList runs the factory once per pipeline, so both children see the same wrapper
            // objects. The detection job still gets its own copy of the list.
            var pipelineWithDependents = modifiedPipelines.Select(p => pipelineWithDependentsFactory.CreateForPipeline(p, lookup)).ToList();
            DependencyCycleDetectionJob = new DependencyCycleDetectionJob<PipelineWithDependents>(new DependencyCycleDetector(), pipelineWithDependents.ToList());
            RefreshDependentPipelineSchemasJob = refreshDependentPipelineSchemasJobFactory.CreateJob(pipelineWithDependents);
        }

        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                if (DependencyCycleDetectionJob != null)
                {
                    yield return DependencyCycleDetectionJob;
                }
                if (RefreshDependentPipelineSchemasJob != null)
                {
                    yield return RefreshDependentPipelineSchemasJob;
                }
            }
        }
    }
}
