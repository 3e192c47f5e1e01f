/*
 * Builds the dependency container for one model process work item. It loads the model resource
 * named by the item and derives ProcessOptions from it. ShouldPublish then chooses between the
 * publishing and the plain processing registrations. Finally it adds the selection lists,
 * activity, collectors and job factories that both paths share.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing.Activities;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Processing;

public class SwitchingModelProcessingModule
{
    public SwitchingModelProcessingModule(ModelProcessingModule processingModule, ModelPublishingModule publishingModule, IInsecureResourceService insecureResourceService, IProcessOptionsFactory processOptionsFactory)
    {
        this._processingModule = processingModule;
        this._publishingModule = publishingModule;
        this._insecureResourceService = insecureResourceService;
        this._processOptionsFactory = processOptionsFactory;
    }

    public void Configure(ContainerBuilder builder, ModelProcessWorkItem workItem)
    {
        // This is registered as a factory with SingleInstance, so the model resource is read
        // through the insecure service once, on first resolve. Every consumer of ModelResource or
        // IModelResource in this container shares that instance.
        builder.Register(factory: _ => this._insecureResourceService.GetForRead<ModelResource>(resourceId: workItem.ModelId)).As<ModelResource>().As<IModelResource>().SingleInstance();

        // Options are built eagerly here because ShouldPublish is needed before the rest is
        // registered.
        var processOptions = this._processOptionsFactory.CreateFrom(workItem: workItem);
        builder.RegisterInstance(instance: processOptions).As<ProcessOptions>();

        builder.RegisterModule<Modules.ModelModule>();

        // Only one of the two modules is applied; the publishing module also maps ModelResource to
        // further resource base types.
        if (processOptions.ShouldPublish)
        {
            this._publishingModule.Configure(builder: builder);
        }
        else
        {
            this._processingModule.Configure(builder: builder);
        }

        builder.RegisterType<ModelRuleSet>().As<IModelRuleSet>();
        // The parameter provider is the read-only model itself, not a separate object.
        builder.Register(factory: c => c.Resolve<IReadOnlyModel>()).As<IParameterProvider>();
        builder.RegisterType<ProcessedDataScripts>().As<ISelectedDataScripts>();
        builder.RegisterType<ProcessedPipelines>().As<ISelectedPipelines>();
        builder.RegisterType<ProcessedDataSources>().As<ISelectedDataSources>();
        builder.RegisterType<ProcessedCompanies>().As<ISelectedCompanies>();
        builder.RegisterType<ProcessModelActivity>().As<ProcessModelActivity>().SingleInstance();
        builder.RegisterType<ProcessWarehouseInfoCollector>().As<IProcessWarehouseInfoCollector>().SingleInstance();
        builder.RegisterType<PipelineCanIntroduceDuplicatesJudge>().As<IPipelineCanIntroduceDuplicatesJudge>().SingleInstance();
        builder.RegisterType<PublishedModelResourceProvider>().As<IPublishedModelResourceProvider>();
        builder.RegisterType<ModelResourceModelResourceProvider>().As<IModelResourceProvider>();
        builder.RegisterType<ActivityLoggingJobFactory>().As<IActivityLoggingJobFactory>();
        builder.RegisterType<ActivityLoggingProcessScriptJobFactory>().As<IActivityLoggingProcessScriptJobFactory>();
        // The reader types are given inside out, so the caching reader wraps the plain one.
        // SingleInstance lets its cache be shared for the container's whole life.
        builder.RegisterDecorated<IDataSourceSourceTablesReader>(insideOutTypes: [typeof(DataSource.DataSourceSourceTablesReader), typeof(DataSource.CachingDataSourceSourceTablesReader)]).As<IDataSourceSourceTablesReader>().SingleInstance();
    }

    private readonly ModelProcessingModule _processingModule;
    private readonly ModelPublishingModule _publishingModule;
    private readonly IInsecureResourceService _insecureResourceService;
    private readonly IProcessOptionsFactory _processOptionsFactory;
}
