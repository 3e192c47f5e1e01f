/*
 * A job that refreshes the real-time analysis info stored on the published model resource. It runs
 * only when the refresh switch is enabled and a published resource exists. It reads the solution
 * metadata from that resource and passes it with the model to the evaluator. The result is
 * flattened into per-group pipeline id lists plus one summary per distinct pipeline, written back
 * to the resource, and saved.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Serilog;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.RealTime;

[NoAutomaticRegistration]
internal class UpdateRealTimeAnalysisInfoJob : Job, IUpdateRealTimeAnalysisInfoJob
{
  private readonly IReadOnlyModel model;
  private readonly IResourceRepository resourceRepository;
  private readonly IPublishedModelResourceProvider publishedModelResourceProvider;
  private readonly RealTimeSupportEvaluator realTimeSupportEvaluator;

  public UpdateRealTimeAnalysisInfoJob(IReadOnlyModel model, IResourceRepository resourceRepository, IPublishedModelResourceProvider publishedModelResourceProvider, RealTimeSupportEvaluator realTimeSupportEvaluator)
  {
    this.model = model;
    this.resourceRepository = resourceRepository;
    this.publishedModelResourceProvider = publishedModelResourceProvider;
    this.realTimeSupportEvaluator = realTimeSupportEvaluator;
  }

  public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.LogAndContinue;

  protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
  {
    // Everything, including the save, runs inside the system user context, which is disposed when
    // the block ends.
    using (new SystemUserContext())
    {
      if (ModellerSwitch.RealTimeAnalyticsRefresh.Enabled)
      {
        var resource = publishedModelResourceProvider.GetPublishedModelResource();
        // With no published resource, nothing is evaluated or saved.
        if (resource is not null)
        {
          // Metadata may come back null here; the evaluator then skips the access-solution
          // shortcut and uses the switch-controlled path.
          var metadata = resource.Properties.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>().SolutionMetadata.OrNull();
          resource.RealTimeAnalysisInfo = CalculateRealTimeSupport(metadata);
          resourceRepository.SystemSave(resource);
        }
      }
    }
  }

  /// <summary>
  /// MeasureGroups keeps each group with its own pipeline ids. Pipelines is the union across all
  /// groups, deduplicated by id, so a pipeline shared by two groups is summarised once, from its
  /// first occurrence.
  /// </summary>
  private RealTimeAnalysisInfo CalculateRealTimeSupport(SolutionMetadata solutionMetadata)
  {
    var (version, support) = realTimeSupportEvaluator.EvaluateSupportForRealTime(model, solutionMetadata);
    return new RealTimeAnalysisInfo(
      Version: version,
      MeasureGroups: support.Select(rts => RealTimeAnalysisMeasureGroupInfo(rts.Key, rts.Value)),
      Pipelines: support.SelectMany(rts => rts.Value).DistinctBy(result => result.PipelineId).Select(SummarizeRealTimeSupportForPipeline));
  }

  private static RealTimeAnalysisMeasureGroupInfo RealTimeAnalysisMeasureGroupInfo(MeasureGroup measureGroup, IReadOnlyList<PipelineRealTimeSupport> dependentPipelines)
  {
    return new RealTimeAnalysisMeasureGroupInfo(
      MeasureGroup: measureGroup.Name.Value,
      Pipelines: dependentPipelines.Select(dep => dep.PipelineId.Value));
  }

  /// <summary>
  /// Maps the three match cases to Supported, Unsupported and Skipped. Each reason field is taken
  /// only from its own case, and the other cases fill in None or NotSkipped. For example, a skipped
  /// pipeline gets UnsupportedReason None and its own skip reason.
  /// </summary>
  private static RealTimeAnalysisPipelineInfo SummarizeRealTimeSupportForPipeline(PipelineRealTimeSupport result)
  {
    return new RealTimeAnalysisPipelineInfo(
      PipelineId: result.PipelineId,
      PipelineName: result.DisplayName,
      SupportResult: result.RealtimeSupport.Match(
        _ => RealTimeSupportResult.Supported,
        _ => RealTimeSupportResult.Unsupported,
        _ => RealTimeSupportResult.Skipped),
      UnsupportedReason: result.RealtimeSupport.Match(_ => UnsupportedRealTimeReason.None, dunp => dunp.Reason, _ => UnsupportedRealTimeReason.None),
      SkipReason: result.RealtimeSupport.Match(_ => SkipRealTimeReason.NotSkipped, _ => SkipRealTimeReason.NotSkipped, s => s.Reason));
  }
}
