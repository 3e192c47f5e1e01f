/*
 * Works out, for each measure group of a model, which pipelines an on-demand refresh would involve
 * and whether each one supports it. For each group it walks from the group's pipeline down through
 * its pipeline dependencies, recording one support result per pipeline. Results are memoised in a
 * dictionary shared by all measure groups of one call. Each group's list is deduplicated by
 * pipeline id and returned together with EvaluationVersion.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Resources;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

/// <summary>
/// Holds no state between calls, because the cache lives only for one
/// EvaluateSupportForOnDemandRefresh call.
/// </summary>
[InstancePerDependency]
internal class OnDemandRefreshSupportEvaluator(
        IMeasureGroupsProvider measureGroupsProvider,
        PipelineOnDemandRefreshSupportEvaluator pipelineOnDemandRefreshSupportEvaluator)
{
    IMeasureGroupsProvider measureGroupsProvider = measureGroupsProvider;
    PipelineOnDemandRefreshSupportEvaluator pipelineOnDemandRefreshSupportEvaluator = pipelineOnDemandRefreshSupportEvaluator;

    /// <summary>
    /// Stamped into every result set that EvaluateSupportForOnDemandRefresh returns.
    /// </summary>
    public const int EvaluationVersion = 6;

    public OnDemandRefreshSupportEvaluatedResults EvaluateSupportForOnDemandRefresh(IReadOnlyModel model, SolutionMetadata solutionMetadata)
    {
        var measureGroups = measureGroupsProvider.MeasureGroups(model);
        var cache = new Dictionary<IPipeline, PipelineOnDemandRefreshSupport>();
        // Each group maps to its pipeline's support followed by its dependencies' support in
        // depth-first order, and DistinctBy keeps the first entry per pipeline id. For example, if
        // A depends on B and C and both depend on D, the walk gives A, B, D, C, D, which becomes
        // A, B, D, C.
        return new(EvaluationVersion, measureGroups.ToDictionary(mg => mg, mg => EvaluateDependencies(mg.Pipeline, solutionMetadata, cache, model)
                                                                                .DistinctBy(dep => dep.PipelineId)
                                                                                .ToReadOnlyList()));
    }

    IEnumerable<PipelineOnDemandRefreshSupport> EvaluateDependencies(IPipeline pipeline,
                                                                     SolutionMetadata solutionMetadata,
                                                                     Dictionary<IPipeline, PipelineOnDemandRefreshSupport> cache,
                                                                     IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
    {
        var support = GetPipelineSupport(pipeline, solutionMetadata, cache, optimizeForWarehouseReportingProvider);

        List<PipelineOnDemandRefreshSupport> pipelines = [support];
        // The first two result cases recurse into each dependency. The third adds nothing, so the
        // dependencies of such a pipeline are left out of the list.
        pipelines.AddRange(support.OnDemandRefreshSupport.Match(
            _ => GetMinimalPipelineDependencies(pipeline).SelectMany(dependency => EvaluateDependencies(dependency, solutionMetadata, cache, optimizeForWarehouseReportingProvider)),
            _ => GetMinimalPipelineDependencies(pipeline).SelectMany(dependency => EvaluateDependencies(dependency, solutionMetadata, cache, optimizeForWarehouseReportingProvider)),
            _ => []));
        return pipelines;
    }

    PipelineOnDemandRefreshSupport GetPipelineSupport(IPipeline pipeline,
                                                      SolutionMetadata solutionMetadata,
                                                      Dictionary<IPipeline, PipelineOnDemandRefreshSupport> cache,
                                                      IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
    {
        // A cached pipeline returns the same support instance, so a pipeline shared by several
        // measure groups is evaluated only once per call.
        if (cache.TryGetValue(pipeline, out var support))
            return support;

        // Matching solution ids always count as supported. Other solutions are evaluated only when
        // the modeller switch is enabled, and otherwise are marked unsupported with
        // UnsupportedModel.
        var supported = IsAccessSolution(solutionMetadata) ? new PipelineSupportsOnDemandRefresh()
                            : ModellerSwitch.NonAccessSolutionOnDemandRefreshSupport.Enabled ? CalculateOnDemandRefreshSupport(pipeline)
                            : new PipelineDoesNotSupportOnDemandRefresh(UnsupportedOnDemandRefreshReason.UnsupportedModel);
        var newSupport = new PipelineOnDemandRefreshSupport(pipeline.Id, pipeline.Name.Display.Value, supported);
        cache.Add(pipeline, newSupport);
        return newSupport;
    }

    IPipelineOnDemandRefreshSupport CalculateOnDemandRefreshSupport(IPipeline pipeline)
    {
        var (unsupportedReasons, skipReasons) = pipelineOnDemandRefreshSupportEvaluator.CalculateOnDemandRefreshSupport(pipeline);
        // Skip reasons take precedence over unsupported reasons, and only the first reason in a
        // list is kept. For example, one skip reason and two unsupported reasons give a skip with
        // that skip reason. Null or empty lists fall through to supported.
        if (skipReasons != null && skipReasons.Count >= 1)
        {
            var skipReason = skipReasons[0];
            return new PipelineSkipsOnDemandRefresh(skipReason);
        }
        if (unsupportedReasons != null && unsupportedReasons.Count >= 1)
        {
            var unsupportedReason = unsupportedReasons[0];
            return new PipelineDoesNotSupportOnDemandRefresh(unsupportedReason);
        }

        return new PipelineSupportsOnDemandRefresh();
    }

    /// <summary>
    /// Each dependent pipeline is visited once even when it is linked in several ways (scripts are
    /// not pipeline dependencies).
    /// </summary>
    static IEnumerable<IPipeline> GetMinimalPipelineDependencies(IPipeline pipeline) => pipeline.CategorizedDependencies
                                                                                               .Select(dep => dep.Pipeline)
                                                                                               .ResolveValid()
                                                                                               .DistinctBy(pr => pr.Id);

    /// <summary>
    /// Compares the id against two fixed solution ids; null metadata gives false.
    /// </summary>
    static bool IsAccessSolution(SolutionMetadata metadata) => metadata?.Id is "Pelvazo Technology Pty Ltd.sage_valriria" or "Pelvazo Technology Pty Ltd.AccountantSolutionV3";
}
