using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Adds the dimensions a user selected from a connector to the model, in order: drop the data
/// source's cached schema when the judge asks for it, create the connector's supporting pipelines
/// the model lacks, create one pipeline per selected dimension, load the connector's metadata,
/// record the dimensions on the data source (KnownSourceDimensions), refresh the supporting
/// pipelines' schemas (only for the add-and-refresh form), then update the data source's pipelines
/// (dependencies first). A failing step fails the job and the steps after it see cancellation.
/// </summary>
public class AddDimensionsJob : AggregateJob
{
    public AddDimensionsJob(IConfiguredDataSource dataSource,
        string sourceDimensionType,
        RefreshDataSourceSchemaJob refreshDataSourceSchemaJob,
        IModelInitializationJob modelInitializationJob,
        InitializeDimensionsJob initializeDimensionsJob,
        ILoadMetadataJob loadMetadataJob,
        RecordSourceDimensionsJob recordSourceDimensionsJob,
        DependencyCycleCheckingRefreshPipelinesSchemasJob refreshSupportingPipelinesJob,
        UpdateDimensionPipelinesJob updatePipelinesJob)
    {
        DataSource = dataSource;
        SourceDimensionType = sourceDimensionType;
        RefreshDataSourceSchemaJob = refreshDataSourceSchemaJob;
        ModelInitializationJob = modelInitializationJob;
        InitializeDimensionsJob = initializeDimensionsJob;
        LoadMetadataJob = loadMetadataJob;
        RecordSourceDimensionsJob = recordSourceDimensionsJob;
        RefreshSupportingPipelinesJob = refreshSupportingPipelinesJob;
        UpdatePipelinesJob = updatePipelinesJob;
    }

    public IConfiguredDataSource DataSource { get; }

    public string SourceDimensionType { get; }

    public RefreshDataSourceSchemaJob RefreshDataSourceSchemaJob { get; }

    public IModelInitializationJob ModelInitializationJob { get; }

    public InitializeDimensionsJob InitializeDimensionsJob { get; }

    public ILoadMetadataJob LoadMetadataJob { get; }

    public RecordSourceDimensionsJob RecordSourceDimensionsJob { get; }

    /// <summary>Null unless the job was made by CreateAddAndRefreshDimensionsJob.</summary>
    public DependencyCycleCheckingRefreshPipelinesSchemasJob RefreshSupportingPipelinesJob { get; }

    public UpdateDimensionPipelinesJob UpdatePipelinesJob { get; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override IEnumerable<IJob> Children
    {
        get
        {
            yield return RefreshDataSourceSchemaJob;
            yield return ModelInitializationJob;
            yield return InitializeDimensionsJob;
            yield return LoadMetadataJob;
            yield return RecordSourceDimensionsJob;
            if (RefreshSupportingPipelinesJob != null)
            {
                yield return RefreshSupportingPipelinesJob;
            }
            yield return UpdatePipelinesJob;
        }
    }
}
