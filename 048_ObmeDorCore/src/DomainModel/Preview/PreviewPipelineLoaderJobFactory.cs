/*
 * Assembles a PreviewPipelineLoaderJob for one pipeline. Each CreateJob call makes a fresh table
 * id generator and a fresh HasPreviewTimeStamp. It shares that timestamp between the timestamp
 * initialization job and the dependency bootstrap job. One preview context provider built for the
 * requested size serves both the dependencies and the pipeline's own loader. The
 * useProcessedDataIfAvailable flag goes unchanged to both the bootstrap and loader factories.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using System.Linq;

  using ObmeDor.Core.DomainModel.Pipelines;
  using ObmeDor.Core.DomainModel.Pipelines.Jobs;
  using ObmeDor.Core.DomainModel.Processing;
  using ObmeDor.Core.DomainModel.Processing.Scripts;
  using ObmeDor.Core.Relational;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  internal class PreviewPipelineLoaderJobFactory : IPreviewPipelineLoaderJobFactory
  {

    private readonly IBootstrappingPreviewPipelinesJobFactory _bootstrappingPreviewPipelinesJobFactory;

    private readonly IPreviewLoaderJobFactory _previewLoaderJobFactory;

    private readonly IPreviewContextProviderFactory _previewContextProviderFactory;

    private readonly IWarehouseOperationContext _warehouseOperationContext;

    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;

    public PreviewPipelineLoaderJobFactory(
      IBootstrappingPreviewPipelinesJobFactory bootstrappingPreviewPipelinesJobFactory,
      IPreviewLoaderJobFactory previewLoaderJobFactory,
      IPreviewContextProviderFactory previewContextProviderFactory,
      IWarehouseOperationContext warehouseOperationContext,
      ITableIdGeneratorFactory tableIdGeneratorFactory)
    {
      _bootstrappingPreviewPipelinesJobFactory = bootstrappingPreviewPipelinesJobFactory;
      _previewLoaderJobFactory = previewLoaderJobFactory;
      _previewContextProviderFactory = previewContextProviderFactory;
      _warehouseOperationContext = warehouseOperationContext;
      _tableIdGeneratorFactory = tableIdGeneratorFactory;
    }

    public IPreviewPipelineLoaderJob CreateJob(
      IPipeline pipeline,
      SourcePreviewSize sourcePreviewSize,
      bool useProcessedDataIfAvailable)
    {
      // The generator is made per call from the current command executor and is handed only to the
      // timestamp initialization job.
      var idGenerator = _tableIdGeneratorFactory.CreateForPreview(_warehouseOperationContext.CommandExecutor);
      // A single instance per call, so the initialization job and the bootstrap job see the same
      // preview timestamp.
      var previewTimeStamp = new HasPreviewTimeStamp(_warehouseOperationContext);
      var initializeWarehouseTimestampJob = new InitializeWarehousePreviewTimestampJob(
        _warehouseOperationContext,
        previewTimeStamp,
        idGenerator);
      var previewContextProvider = _previewContextProviderFactory.Create(sourcePreviewSize);
      // Dependencies come from two places, the pipeline loader's dependencies copied into an array
      // and the pipeline's data script dependencies.
      var bootstrapPreviewJob = _bootstrappingPreviewPipelinesJobFactory.CreateJob(
        pipeline.Loader.Dependencies.ToArray(),
        pipeline.DataScriptDependencies,
        previewContextProvider,
        previewTimeStamp,
        useProcessedDataIfAvailable);
      // The loader's context comes from the same provider as the dependencies', so all of them
      // share one preview size.
      var loadPipeline = _previewLoaderJobFactory.CreateJob(
        pipeline,
        previewContextProvider.GetPreviewContext(pipeline),
        _warehouseOperationContext,
        useProcessedDataIfAvailable);

      // The arguments follow the constructor order, with bootstrap, loader and timestamp job in
      // that order. The job runs its children as timestamp, bootstrap, loader.
      return new PreviewPipelineLoaderJob(bootstrapPreviewJob, loadPipeline, initializeWarehouseTimestampJob);
    }

  }
}
