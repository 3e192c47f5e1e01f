/*
 * Tells a parallel job scheduler how to run one pipeline's preview loader job: which jobs must
 * finish before it, which constraints apply, and how errors are handled. The prerequisite jobs are
 * drawn from two lists shared across pipelines. One is the finalizer jobs of the pipelines the
 * loader depends on. The other is the data script jobs whose scripts appear in the warehouse
 * operation's data script dependencies. Both are worked out lazily, each time the Dependencies
 * sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview;

internal class ParallelPreviewLoaderJobDefinition : IParallelJobDefinition
{
    private IPreviewLoaderJob                            previewLoaderJob;
    /// <summary>
    /// Finalizer jobs of every pipeline. Only those whose Pipeline is one of the loader's
    /// dependencies become prerequisites.
    /// </summary>
    private IReadOnlyList<IFinalizePreviewJob>           allFinalizerJobs;
    private IReadOnlyList<IProcessScriptJob<IDataScript>> allDataScriptJobs;
    /// <summary>
    /// Per-source constraints. Constraints appends materializeAllSourcesConstraint after them.
    /// </summary>
    private IReadOnlyList<DataSourceJobConstraint>       dataSourceConstraints;
    private IJobConstraint                               materializeAllSourcesConstraint;
    private IWarehouseOperationWithDependenciesFactory   warehouseOperationWithDependenciesFactory;
    private JobErrorBehavior                             parallelErrorBehavior;

    /// <summary>
    ///     Creates a parallel job definition for the preview loader job.
    /// </summary>
    /// <param name="previewLoaderJob">The preview loader job.</param>
    /// <param name="allFinalizerJobs">All the pipelines' finalizer jobs.</param>
    /// <param name="allDataScriptJobs">All the pipelines' data script jobs.</param>
    /// <param name="dataSourceConstraints">The data source constraints (materializing source are included in the dependencies).</param>
    /// <param name="materializeAllSourcesConstraint">A constraint that materializes all loader sources at once.</param>
    /// <param name="warehouseOperationWithDependenciesFactory">The warehouse operation with dependencies factory.</param>
    /// <param name="parallelErrorBehavior">The parallel error behavior.</param>
    public                                               ParallelPreviewLoaderJobDefinition(IPreviewLoaderJob previewLoaderJob, IReadOnlyList<IFinalizePreviewJob> allFinalizerJobs, IReadOnlyList<IProcessScriptJob<IDataScript>> allDataScriptJobs, IReadOnlyList<DataSourceJobConstraint> dataSourceConstraints, IJobConstraint materializeAllSourcesConstraint, IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory, JobErrorBehavior parallelErrorBehavior)
    {
        this.previewLoaderJob                       = previewLoaderJob;
        this.allFinalizerJobs                       = allFinalizerJobs;
        this.allDataScriptJobs                      = allDataScriptJobs;
        this.dataSourceConstraints                  = dataSourceConstraints;
        this.materializeAllSourcesConstraint        = materializeAllSourcesConstraint;
        this.warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        this.parallelErrorBehavior                  = parallelErrorBehavior;
    }

    public IJob                          Job   => previewLoaderJob;
    
    /// <summary>
    /// As an iterator, this calls the factory and rebuilds the lookup set each time it is
    /// enumerated, so the result follows the pipeline's state at that moment.
    /// </summary>
    public IEnumerable<IJob> Dependencies
    {
        get {
            var operationDependencies = warehouseOperationWithDependenciesFactory.CreateForPipeline(previewLoaderJob.Pipeline).Dependencies;

            // A set gives quick lookups in the filter below. For example, if the loader depends on
            // pipelines A and B and there are finalizer jobs for A, B and C, only A's and B's are
            // yielded, in list order.
            var loaderDependencies = previewLoaderJob.Pipeline.Loader.Dependencies.ToHashSet();

            foreach (var dependency in allFinalizerJobs.Where(j => loaderDependencies.Contains(j.Pipeline)))
            {
                yield return dependency;
            }

            // Data script jobs are matched by their script object rather than by pipeline.
            foreach (var dependency in allDataScriptJobs.Where(j => operationDependencies.DataScripts.Contains(j.ProcessScript)))
            {
                yield return dependency;
            }
        }
    }

    /// <summary>
    /// Append leaves dataSourceConstraints unchanged and puts the materialize-all constraint last.
    /// </summary>
    public IEnumerable<IJobConstraint> Constraints
        => dataSourceConstraints.Append(materializeAllSourcesConstraint);
    
    public JobErrorBehavior                     ParallelErrorBehavior => parallelErrorBehavior;
}
