using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Builds the job that adds a connector's selected dimensions (financial dimensions, org
/// hierarchies...) to the model.
/// </summary>
public interface IAddDimensionsJobFactory
{
    AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource,
        IAsyncModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
        IInitializeDimensionJobsFactory initializeDimensionJobsFactory,
        IDataSourcePipelineUpdaterFactory pipelineUpdaterFactory,
        IPipelineSorter pipelineSorter,
        IShouldRefreshDataSourceSchemaJudge shouldRefreshDataSourceSchemaJudge,
        string sourceDimensionType);

    /// <summary>
    /// As CreateAddDimensionsJob, with the schemas of the supporting pipelines refreshed (checking
    /// for dependency cycles) after the dimension pipelines are made and before the pipelines are
    /// updated.
    /// </summary>
    AddDimensionsJob CreateAddAndRefreshDimensionsJob(IConfiguredDataSource dataSource,
        IAsyncModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
        IInitializeDimensionJobsFactory initializeDimensionJobsFactory,
        IDataSourcePipelineUpdaterFactory pipelineUpdaterFactory,
        IPipelineSorter pipelineSorter,
        DependencyCycleCheckingRefreshPipelinesSchemasJob refreshSupportingPipelinesJob,
        IShouldRefreshDataSourceSchemaJudge shouldRefreshDataSourceSchemaJudge,
        string sourceDimensionType);
}
