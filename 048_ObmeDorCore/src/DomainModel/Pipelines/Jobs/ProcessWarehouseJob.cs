/*
 * Builds and runs the warehouse processing job as a set of parallel child definitions. All
 * pipeline groups are flattened into publish-loader, materialize-source, materialize-step and
 * materialize-result jobs, and the data scripts are added; each job is wrapped with its
 * constraints and with the lists of peer jobs it is given. Constraint objects are created inside
 * Children, so each enumeration gets a fresh set, shared by all definitions of that enumeration.
 * The base class runs the children using the degree-of-parallelism setting, and ErrorBehavior is
 * Fail.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Reactive.Subjects;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using GarmeFen.Core.Settings.New;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;
public partial class ProcessWarehouseJob : ParallelAggregateJob, IProcessWarehouseJob
{
    private readonly ProcessOptions _processOptions;
    private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationFactory;
    private readonly IProcessTableIdGenerator _tableIdGenerator;

    public ProcessWarehouseJob(
        IReadOnlyList<ProcessPipelineJobGroup> processPipelineJobGroups,
        IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs,
        ProcessOptions processOptions,
        IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
        DegreeOfParallelismSetting degreeOfParallelismSetting,
        IProcessTableIdGenerator tableIdGenerator) :
        base(degreeOfParallelismSetting)
    {
        _processOptions = processOptions;
        _warehouseOperationFactory = warehouseOperationWithDependenciesFactory;
        _tableIdGenerator = tableIdGenerator;
        ProcessPipelineJobGroups = processPipelineJobGroups;
        ProcessScriptJobs = processScriptJobs;
    }
    public IReadOnlyList<ProcessPipelineJobGroup> ProcessPipelineJobGroups { get; }
    public IReadOnlyList<IProcessScriptJob<IDataScript>> ProcessScriptJobs { get; }
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// Yields definitions lazily in this order: publish loaders, sources, steps, results, scripts.
    /// The step and result lists are built only after the source definitions have been yielded.
    /// </summary>
    protected override IEnumerable<IParallelJobDefinition> Children
    {
        get
        {
            var dataSourceConstraintProvider = new MaterializeSourceJobDataSourceConstraintProvider();
            var materializeAllSourcesConstraint = new MaterializeAllSourcesJobConstraint(_processOptions);
            // Shared by the publish-loader, result and script definitions and, through the step
            // provider, by every step definition.
            var materializeResultsConstraint = new MaterializeResultJobConstraint(_processOptions);
            var stepConstraintProvider = new MaterializeStepJobConstraintProvider(materializeResultsConstraint, _tableIdGenerator);

            // Built once so that every source definition receives the same publish-loader list.
            var allPublishLoaderJobs = ProcessPipelineJobGroups
                .SelectMany(g => g.MaterializeSourceJobGroup.PublishLoaderJob)
                .ToList();

            var allMaterializeSourceJobs = ProcessPipelineJobGroups
                .SelectMany(g => g.MaterializeSourceJobGroup.MaterializeSourceJobs)
                .NotNull()
                .ToList();

            foreach (IPublishLoaderJob job in allPublishLoaderJobs)
            {
                yield return new ParallelPublishLoaderJobDefinition(job, materializeResultsConstraint);
            }

            foreach (IMaterializeSourceJob job in allMaterializeSourceJobs)
            {
                var dataSourceConstraints = dataSourceConstraintProvider.GetConstraints(job);
                // Table and query jobs get their data source's constraint, and every source job
                // also shares the all-sources constraint.
                yield return new ParallelMaterializeSourceJobDefinition(job, dataSourceConstraints, materializeAllSourcesConstraint, allPublishLoaderJobs);
            }

            var allMaterializeStepJobs = ProcessPipelineJobGroups
                .SelectMany(g => g.MaterializeStepJobs)
                .NotNull()
                .ToList();

            // Select, not SelectMany: each group contributes at most one result job, and NotNull
            // drops groups without one, so three groups with one missing result job give two
            // entries.
            var allMaterializeResultJobs = ProcessPipelineJobGroups
                .Select(g => g.MaterializeResultJob)
                .NotNull()
                .ToList();

            foreach (IMaterializeStepJob job in allMaterializeStepJobs)
            {
                IReadOnlyList<IJobConstraint> materializeStepJobConstraints = stepConstraintProvider.GetConstraints(job);

                // Each step definition receives all source, step and result jobs, plus its
                // constraints from the step provider.
                yield return new ParallelMaterializeStepJobDefinition(
                    job, 
                    allMaterializeSourceJobs,
                    allMaterializeStepJobs, 
                    allMaterializeResultJobs, 
                    materializeStepJobConstraints,
                    _warehouseOperationFactory);
            }

            foreach (IMaterializeResultJob job in allMaterializeResultJobs)
            {
                yield return new ParallelMaterializeResultJobDefinition(job, 
                    allMaterializeSourceJobs, 
                    allMaterializeStepJobs,
                    allMaterializeResultJobs, 
                    ProcessScriptJobs,
                    materializeResultsConstraint,
                    _warehouseOperationFactory);
            }

            foreach (IProcessScriptJob<IDataScript> scriptJob in ProcessScriptJobs)
            {
                // Scripts get the full script list and the result jobs, and share the result
                // constraint.
                yield return new ParallelDataScriptJobDefinition(scriptJob, ProcessScriptJobs, allMaterializeResultJobs, materializeResultsConstraint, _warehouseOperationFactory);
            }
        }
    }
    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Processing warehouse");
        // Runs the children yielded by Children through the parallel base class.
        await base.PerformActionAsync(logger, cancellationToken);
        logger.Debug("Finished processing warehouse");
    }
}
