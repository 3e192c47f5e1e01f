/*
 * Builds the job that refreshes configuration for every pipeline in the model. Each pipeline gets
 * its own refresh job. These jobs are combined with the change-detecting provider, the constraint
 * generator and the parallelism setting into one aggregate job. The aggregate is wrapped with a
 * dependency cycle detection job over the model's pipelines.
 */
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines;

internal class RefreshPipelinesConfigurationJobFactory : IRefreshPipelinesConfigurationJobFactory
{
    private IDependencyCycleDetector dependencyCycleDetector;
    private IReadOnlyModel model;
    private IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider;
    private IDataSourceConstraintGenerator dataSourceConstraintGenerator;
    private IRefreshesPipelinesOnSolutionDeployment refreshesPipelinesOnSolutionDeployment;
    private DegreeOfParallelismSetting degreeOfParallelismSetting;

    public RefreshPipelinesConfigurationJobFactory(IDependencyCycleDetector dependencyCycleDetector, IReadOnlyModel model, IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider, IDataSourceConstraintGenerator dataSourceConstraintGenerator, IRefreshesPipelinesOnSolutionDeployment refreshesPipelinesOnSolutionDeployment, DegreeOfParallelismSetting degreeOfParallelismSetting)
    {
        this.dependencyCycleDetector = dependencyCycleDetector;
        this.model = model;
        this.changeDetectingModifiedPipelinesProvider = changeDetectingModifiedPipelinesProvider;
        this.dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        this.refreshesPipelinesOnSolutionDeployment = refreshesPipelinesOnSolutionDeployment;
        this.degreeOfParallelismSetting = degreeOfParallelismSetting;
    }

    /// <summary>
    /// Each call builds fresh jobs from the pipelines in the model at that moment.
    /// </summary>
    public DependencyCycleCheckingRefreshPipelinesConfigurationJob CreateJob()
    {

        // ToArray snapshots the pipeline set, so pipelines added later are not refreshed by this
        // job. AllPipelines is read separately for the cycle detection job.
        var refreshPipelinesConfigurationJob = new RefreshPipelinesConfigurationJob(model.AllPipelines
            .Select(p => new RefreshPipelineConfigurationJob(p, refreshesPipelinesOnSolutionDeployment)).ToArray(), changeDetectingModifiedPipelinesProvider, dataSourceConstraintGenerator, degreeOfParallelismSetting);

        return new DependencyCycleCheckingRefreshPipelinesConfigurationJob(
            new DependencyCycleDetectionJob<IPipeline>(dependencyCycleDetector, model.AllPipelines), 
            refreshPipelinesConfigurationJob);
    }
}
