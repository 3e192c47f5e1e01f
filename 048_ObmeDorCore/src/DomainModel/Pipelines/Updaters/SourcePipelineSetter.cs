/*
 * Points a pipeline's from-pipeline loader at another pipeline. If the pipeline's dependencies
 * then contain no cycle, it refreshes the loader's input schema and runs the source-pipeline
 * updater. The reference is set before the cycle check, so the check sees the new dependency. When
 * a cycle is found, the reference stays set, but the schema refresh and the update are both
 * skipped.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  internal class SourcePipelineSetter : ISourcePipelineSetter
  {
    private readonly IPipeline<IFromPipelineLoader> pipeline;
    private readonly IDependencyCycleDetector dependencyCycleDetector;
    private readonly ILogger logger;
    private readonly ISourcePipelineSetterUpdater sourcePipelineSetterUpdater;
    private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;

    public SourcePipelineSetter(
      IPipeline<IFromPipelineLoader> pipeline,
      IDependencyCycleDetector dependencyCycleDetector,
      ILogger logger,
      ISourcePipelineSetterUpdater sourcePipelineSetterUpdater,
      IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
      this.pipeline = pipeline;
      this.dependencyCycleDetector = dependencyCycleDetector;
      this.logger = logger;
      this.sourcePipelineSetterUpdater = sourcePipelineSetterUpdater;
      this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public async Task SetSourcePipeline(IPipeline sourcePipeline, CancellationToken cancellationToken)
    {
      var referenceState = pipelineReferenceStateFactory.CreateReferenceState(sourcePipeline);
      pipeline.Loader.SetSourcePipeline(referenceState);
      if (IsLoaderValid()) {
        // The refresh is awaited first so that the updater works against the input schema read
        // from the new source.
        await pipeline.Loader.RefreshInputSchema(logger, cancellationToken);
        sourcePipelineSetterUpdater.UpdateForNewSourcePipeline(pipeline);
      }
    }

    /// <summary>
    /// True only when the detector reports no cycles for the pipeline's current dependencies.
    /// </summary>
    private bool IsLoaderValid()
    {
      return dependencyCycleDetector.DetectDependencyCycles(
        pipeline.Dependencies
      ).None();
    }
  }
}
