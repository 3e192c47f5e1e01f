/*
 * Works out real-time support for every measure group's pipeline and, recursively, the pipelines
 * it depends on. One cache lives for a single evaluation call, so each pipeline's support is
 * computed once even when several groups or dependency paths reach it. Recursion follows
 * dependencies only below pipelines matched in the first (supported) case. Solutions with one of
 * two fixed ids are treated as supported outright, while a switch decides whether others get a
 * real evaluation or a fixed "not expected to work" result.
 */
using GarmeFen.Core.Analysis.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Experimental;
using ObmeDor.UI.Resources;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.RealTime;

internal class RealTimeSupportEvaluator
{
  /// <summary>
  /// Copied into every result as its Version.
  /// </summary>
  public const int EvaluationVersion = 2;

  private IMeasureGroupsProvider measureGroupsProvider;
  private PipelineRealTimeSupportEvaluator pipelineRealTimeSupportEvaluator;

  public RealTimeSupportEvaluator(IMeasureGroupsProvider measureGroupsProvider, PipelineRealTimeSupportEvaluator pipelineRealTimeSupportEvaluator)
  {
    this.measureGroupsProvider = measureGroupsProvider;
    this.pipelineRealTimeSupportEvaluator = pipelineRealTimeSupportEvaluator;
  }

  public RealTimeSupportEvaluatedResults EvaluateSupportForRealTime(IReadOnlyModel model, SolutionMetadata solutionMetadata)
  {
    var measureGroups = measureGroupsProvider.MeasureGroups(model);
    // Shared by all measure groups within this call and discarded afterwards, so nothing is cached
    // between calls.
    var cache = new Dictionary<IPipeline, PipelineRealTimeSupport>();

    return new RealTimeSupportEvaluatedResults(
      Version: EvaluationVersion,
      Support: measureGroups.ToDictionary(mg => mg, mg => (IReadOnlyList<PipelineRealTimeSupport>)EvaluateDependencies(mg.Pipeline, solutionMetadata, cache)
        .DistinctBy(dep => dep.PipelineId)
        .ToReadOnlyList()));
  }

  /// <summary>
  /// Returns the pipeline's own support first, then its dependencies depth-first. For example,
  /// supported A depends on unsupported B, which depends on C: the result is A then B, and C is
  /// never visited.
  /// </summary>
  private IEnumerable<PipelineRealTimeSupport> EvaluateDependencies(IPipeline pipeline, SolutionMetadata solutionMetadata, Dictionary<IPipeline, PipelineRealTimeSupport> cache)
  {
    var support = GetPipelineSupport(pipeline, solutionMetadata, cache);

    var dependentPipelines = new List<PipelineRealTimeSupport> { support };
    dependentPipelines.AddRange(support.RealtimeSupport.Match<IEnumerable<PipelineRealTimeSupport>>(
      _ => GetMinimalPipelineDependencies(pipeline).SelectMany(dependency => EvaluateDependencies(dependency, solutionMetadata, cache)),
      _ => Array.Empty<PipelineRealTimeSupport>(),
      _ => Array.Empty<PipelineRealTimeSupport>()));

    return dependentPipelines;
  }

  private PipelineRealTimeSupport GetPipelineSupport(IPipeline pipeline, SolutionMetadata solutionMetadata, Dictionary<IPipeline, PipelineRealTimeSupport> cache)
  {
    if (cache.TryGetValue(pipeline, out var support))
    {
      return support;
    }

    // The access-solution check is made before the switch, so those solutions never reach the
    // pipeline evaluator.
    var realTimeSupport = IsAccessSolution(solutionMetadata)
      ? new SupportsRealTime()
      : ModellerSwitch.NonAccessSolutionRealTimeSupport.Enabled
        ? pipelineRealTimeSupportEvaluator.CalculateRealTimeSupport(pipeline)
        : new DoesNotSupportRealTime(UnsupportedRealTimeReason.RealTimeSupportNotExpectedToWork);

    var result = new PipelineRealTimeSupport(pipeline.Id, pipeline.Name.Display.Value, realTimeSupport);
    cache.Add(pipeline, result);

    return result;
  }

  /// <summary>
  /// Leaves out BranchedFrom links, keeps only references that resolve as valid, and lists each
  /// pipeline id once.
  /// </summary>
  private static IEnumerable<IPipeline> GetMinimalPipelineDependencies(IPipeline pipeline)
  {
    return pipeline.CategorizedDependencies
      .Where(dep => dep.DependencyType != PipelineDependencyType.BranchedFrom)
      .Select(dep => dep.Pipeline)
      .ResolveValid()
      .DistinctBy(pr => pr.Id);
  }
  
  private static bool IsAccessSolution(SolutionMetadata metadata)
  {
    // Null metadata gives a null id, which matches neither value, so the result is false.
    var metadataId = metadata?.Id;
    return metadataId is "Pelvazo Technology Pty Ltd.sage_valriria" or "Pelvazo Technology Pty Ltd.AccountantSolutionV3";
  }
}
