/*
 * Turns a list of modified pipelines into the parallel schema refresh job. The cycle-checking
 * factory only bundles its collaborators and the modified pipelines provider into a new job, doing
 * no work at creation. The main factory builds a dependency tree from the modified pipelines. Each
 * pipeline in the tree's dependencies gets a group with an input schema refresh and a step schema
 * refresh. Each remaining modified pipeline gets a step schema refresh only. The groups,
 * dependents first, then become the children of a RefreshDependentPipelineSchemasJob.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class DependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory : IDependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory
{
    private readonly IRefreshDependentPipelineSchemasJobFactory refreshDependentPipelineSchemasJobFactory;
    private readonly IPipelineWithDependentsFactory pipelineWithDependentsFactory;
    private readonly IPipelineDependentsLookupProvider pipelineDependentsLookupProvider;

    public DependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory(IRefreshDependentPipelineSchemasJobFactory refreshDependentPipelineSchemasJobFactory, 
        IPipelineWithDependentsFactory pipelineWithDependentsFactory, IPipelineDependentsLookupProvider pipelineDependentsLookupProvider)
    {
        this.refreshDependentPipelineSchemasJobFactory = refreshDependentPipelineSchemasJobFactory;
        this.pipelineWithDependentsFactory = pipelineWithDependentsFactory;
        this.pipelineDependentsLookupProvider = pipelineDependentsLookupProvider;
    }

    /// <summary>
    /// Nothing is resolved here; the modified pipelines are read later by the returned job through
    /// the provider.
    /// </summary>
    public DependencyCycleCheckingRefreshDependencyPipelineSchemasJob CreateJob(IModifiedPipelinesProvider modifiedPipelinesProvider)
    {
        return new DependencyCycleCheckingRefreshDependencyPipelineSchemasJob(modifiedPipelinesProvider, refreshDependentPipelineSchemasJobFactory, pipelineWithDependentsFactory, pipelineDependentsLookupProvider);
    }
}

public class RefreshDependentPipelineSchemasJobFactory(IReadOnlyModel model, IValidatingRefreshPipelineInputSchemaJobFactory refreshPipelineInputSchemaJobFactory,
    IRefreshStepSchemasJobFactory refreshStepSchemasJobFactory, IDataSourceConstraintGenerator dataSourceConstraintGenerator,
    DegreeOfParallelismSetting degreeOfParallelismSetting) : IRefreshDependentPipelineSchemasJobFactory
{
    public RefreshDependentPipelineSchemasJob CreateJob(IReadOnlyList<PipelineWithDependents> modifiedPipelines)
    {
        // The tree is built from the modified pipelines with their dependents, and its
        // Dependencies list decides which pipelines also need an input schema refresh.
        var tree = new DependencyTree<PipelineWithDependents>(modifiedPipelines);

        var jobsForDependentPipelines = tree.Dependencies.ToList();

        var jobGroupsForDependentPipelines = jobsForDependentPipelines.Select(p => CreateRefreshDependentPipelineSchemasJobGroupForDependentPipeline(p.Pipeline));
        // Except removes every modified pipeline already in the dependency list, so it is
        // refreshed once, as a dependent. Except also drops duplicates. For example, modified [A,
        // B] with dependencies [B, C] gives groups B and C with input refresh and A with steps
        // only.
        var jobGroupsForModifiedPipelines = modifiedPipelines.Except(jobsForDependentPipelines).Select(p => CreateRefreshDependentPipelineSchemasJobGroupForModifiedPipeline(p.Pipeline));

        // Both Select sequences are lazy and run here through ToList, so each job factory is
        // called once per group.
        return new RefreshDependentPipelineSchemasJob(jobGroupsForDependentPipelines.Concat(jobGroupsForModifiedPipelines).ToList(), model.ModelProcessOptions,
            dataSourceConstraintGenerator, degreeOfParallelismSetting);
    }

    /// <summary>
    /// Leaves RefreshInputSchemaJob null, so this pipeline gets only a step schema definition in
    /// the parallel job.
    /// </summary>
    private RefreshDependentPipelineSchemasJobGroup CreateRefreshDependentPipelineSchemasJobGroupForModifiedPipeline(IPipeline pipeline)
    {
        return new RefreshDependentPipelineSchemasJobGroup(refreshStepSchemasJobFactory.CreateRefreshStepSchemasJob(pipeline));
    }

    /// <summary>
    /// Creates both jobs, so the pipeline gets a loader definition and a step definition, and the
    /// step one waits on the loader one.
    /// </summary>
    private RefreshDependentPipelineSchemasJobGroup CreateRefreshDependentPipelineSchemasJobGroupForDependentPipeline(IPipeline pipeline)
    {
        return new RefreshDependentPipelineSchemasJobGroup(
            refreshPipelineInputSchemaJobFactory.CreateForRefreshInputSchema(pipeline),
            refreshStepSchemasJobFactory.CreateRefreshStepSchemasJob(pipeline));
    }
}

/// <summary>
/// Holds the one or two refresh jobs for a single pipeline; the step schema job always exists and
/// supplies the group's pipeline.
/// </summary>
public class RefreshDependentPipelineSchemasJobGroup : IJobGroup
{
    /// <summary>
    /// Null for groups built for modified pipelines that are not dependents.
    /// </summary>
    [CanBeNull]
    public IValidatingRefreshPipelineInputSchemaJob RefreshInputSchemaJob { get; private set; }
    public RefreshStepSchemasJob RefreshStepSchemasJob { get; private set; }
    public IPipeline Pipeline => RefreshStepSchemasJob.Pipeline;

    public RefreshDependentPipelineSchemasJobGroup(RefreshStepSchemasJob refreshRefreshStepSchemasJob)
        : this(null, refreshRefreshStepSchemasJob)
    {
    }

    public RefreshDependentPipelineSchemasJobGroup(IValidatingRefreshPipelineInputSchemaJob refreshInputSchemaJob, RefreshStepSchemasJob refreshRefreshStepSchemasJob)
    {
        RefreshInputSchemaJob = refreshInputSchemaJob;
        RefreshStepSchemasJob = refreshRefreshStepSchemasJob;
    }

    /// <summary>
    /// A new list is built on each read, with the input schema job first when present and the step
    /// schema job last.
    /// </summary>
    public IReadOnlyList<IJob> Jobs => InnerJobs.ToList();
    private IEnumerable<IJob> InnerJobs
    {
        get
        {
            if (RefreshInputSchemaJob != null)
                yield return RefreshInputSchemaJob;

            yield return RefreshStepSchemasJob;
        }
    }
}
