/*
 * Holds the shared model and pipeline services, and builds one financial tag pipeline job for each
 * data source passed in. Everything except the data source is fixed at construction, so jobs made
 * for different data sources share the same model and services.
 */
using IModel = ObmeDor.Core.DomainModel.IModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

public class CreateDimensionFinancialTagPipelineJobFactory : ICreateDimensionFinancialTagPipelineJobFactory
{
    private readonly IModel model;
    private readonly ILookupSettingsFactory lookupSettingsFactory;
    private readonly IPipelineColumnSearch pipelineColumnSearch;
    private readonly IRelationshipImporter relationshipImporter;
    private readonly IModelPipelineSearch modelPipelineSearch;
    private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;
    private readonly IOldPipelineFactory pipelineFactory;
    private readonly IStepAdder stepAdder;

    public CreateDimensionFinancialTagPipelineJobFactory(
        IModel model,
        ILookupSettingsFactory lookupSettingsFactory,
        IPipelineColumnSearch pipelineColumnSearch,
        IRelationshipImporter relationshipImporter,
        IModelPipelineSearch modelPipelineSearch,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory,
        IOldPipelineFactory pipelineFactory,
        IStepAdder stepAdder)
    {
        this.model = model;
        this.lookupSettingsFactory = lookupSettingsFactory;
        this.pipelineColumnSearch = pipelineColumnSearch;
        this.relationshipImporter = relationshipImporter;
        this.modelPipelineSearch = modelPipelineSearch;
        this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        this.pipelineFactory = pipelineFactory;
        this.stepAdder = stepAdder;
    }

    /// <summary>
    /// A fresh job is returned on each call, so each data source gets its own Pipeline and
    /// DataSourceException results. The job does nothing until it is run.
    /// </summary>
    public ICreatePipelineJob CreatePipelineJob(IConfiguredDataSource dataSource) =>
        new CreateDimensionFinancialTagPipelineJob(
            model,
            dataSource,
            pipelineFactory,
            lookupSettingsFactory,
            pipelineColumnSearch,
            relationshipImporter,
            modelPipelineSearch,
            pipelineReferenceStateFactory,
            stepAdder);
}
