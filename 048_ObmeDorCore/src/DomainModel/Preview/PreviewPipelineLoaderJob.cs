/*
 * Groups the work for previewing one pipeline into a single job. The job initializes the warehouse
 * timestamp, runs the bootstrapping job for the pipeline's dependencies, and then runs the loader
 * job. Its preview groups list the dependency groups before the loader's own group. The preview
 * result is read straight from the loader job, and the job reports JobErrorBehavior.Fail.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using System.Collections.Generic;

  using ObmeDor.Core.DomainModel.Pipelines.Jobs;
  using ObmeDor.Core.DomainModel.Processing;
  using ObmeDor.Core.Jobs;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  internal class PreviewPipelineLoaderJob : PreviewJob, IPreviewPipelineLoaderJob
  {

    private readonly IPreviewLoaderJob _previewLoaderJob;

    private readonly IInitializeWarehouseTimestampJob _initPreviewTimestampJob;

    public PreviewPipelineLoaderJob(
      IBootstrappingPreviewPipelinesJob previewDependenciesJob,
      IPreviewLoaderJob previewLoaderJob,
      IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob)
      : base(previewDependenciesJob)
    {
      this._previewLoaderJob = previewLoaderJob;
      _initPreviewTimestampJob = initializeWarehouseTimestampJob;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override IEnumerable<IJob> Children
    {
      get
      {
        // The children are yielded in this order. The factory hands the timestamp job and the
        // bootstrap job the same HasPreviewTimeStamp instance.
        yield return _initPreviewTimestampJob;
        yield return PreviewDependenciesJob;
        yield return this._previewLoaderJob;
      }
    }

    public override IEnumerable<PreviewJobGroup> PreviewJobGroups
    {
      get
      {
        // Dependency groups come first and the loader always forms the last group on its own.
        foreach (var previewJobGroup in GetPreviewDependencyJobGroups())
        {
          yield return previewJobGroup;
        }

        yield return new PreviewJobGroup(this._previewLoaderJob);
      }
    }

    /// <summary>
    /// Only the loader job's result is exposed, and no dependency result is merged into it.
    /// </summary>
    public PreviewResult PreviewResult => this._previewLoaderJob.PreviewResult;

  }
}
