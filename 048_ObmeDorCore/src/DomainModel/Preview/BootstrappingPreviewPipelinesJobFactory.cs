using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

internal class BootstrappingPreviewPipelinesJobFactory : IBootstrappingPreviewPipelinesJobFactory
{
    private readonly IReadOnlyModel _model;
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
    private readonly IPreviewPipelineJobGroupFactory _previewPipelineJobGroupFactory;
    private readonly IProcessScriptsJobFactory _processScriptsJobFactory;
    private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;
    private readonly IWarehousePreviewStateLookupFactory _warehousePreviewStateLookupFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

    public BootstrappingPreviewPipelinesJobFactory(IReadOnlyModel model,
        ITableIdGeneratorFactory tableIdGeneratorFactory,
        IPreviewPipelineJobGroupFactory previewPipelineJobGroupFactory,
        IProcessScriptsJobFactory processScriptsJobFactory, IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup,
        IWarehousePreviewStateLookupFactory warehousePreviewStateLookupFactory, IWarehouseOperationContext warehouseOperationContext,
        IDataSourceConstraintGenerator dataSourceConstraintGenerator,
        DegreeOfParallelismSetting degreeOfParallelismSetting)
    {
        _model = model;
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _previewPipelineJobGroupFactory = previewPipelineJobGroupFactory;
        _processScriptsJobFactory = processScriptsJobFactory;
        _scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
        _warehousePreviewStateLookupFactory = warehousePreviewStateLookupFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
    }

    public IBootstrappingPreviewPipelinesJob CreateJob(IReadOnlyList<IPipeline> pipelines,
        IReadOnlyList<IDataScript> dataScripts, IPreviewContextProvider previewContextProvider,
        IHasPreviewTimeStamp timestamp, bool useProcessedDataIfAvailable)
    {
        // A new stale-state lookup is created per call and shared by the dependency factory, the
        // dependency provider built on it and the bootstrapping job. All of them therefore judge
        // staleness through the same instance within one preview run.
        var warehousePreviewStateLookup = _warehousePreviewStateLookupFactory.Create(_warehouseOperationContext);
        var warehouseOperationWithDependenciesFactory =
            CreatePreviewOperationWithDependenciesFactory(warehousePreviewStateLookup);
        // The pipelines job factory and the dependency provider wrap the same preview dependency
        // factory, so scripts are filtered by staleness consistently in both places.
        var previewPipelinesJobFactory = new PreviewPipelinesJobFactory(_model.ModelProcessOptions,
            warehouseOperationWithDependenciesFactory, _dataSourceConstraintGenerator, _degreeOfParallelismSetting);

        return new BootstrappingPreviewPipelinesJob(_model, pipelines, dataScripts, _warehouseOperationContext,
            previewPipelinesJobFactory,
            CreateDependenciesProvider(warehouseOperationWithDependenciesFactory), _tableIdGeneratorFactory,
            previewContextProvider, _previewPipelineJobGroupFactory,
            _processScriptsJobFactory, warehousePreviewStateLookup, timestamp, useProcessedDataIfAvailable);
    }

    /// <summary>
    /// The preview variant takes the stale lookup so that dependency expansion can skip scripts
    /// whose preview is current.
    /// </summary>
    private IWarehouseOperationWithDependenciesFactory CreatePreviewOperationWithDependenciesFactory(
        IWarehousePreviewStateLookup warehousePreviewStateLookup) =>
        new PreviewWarehouseOperationWithDependenciesFactory(_scriptsModifyingPipelinesLookup,
            warehousePreviewStateLookup, _model);


    /// <summary>
    /// Static because it needs no instance state: it only chains a node factory over the given
    /// dependency factory.
    /// </summary>
    private static IWarehouseDataOperationsDependenciesProvider CreateDependenciesProvider(
        IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory) =>
        new WarehouseDataOperationsDependenciesProvider(
            new WarehouseOperationNodeFactory(warehouseOperationWithDependenciesFactory));
}
