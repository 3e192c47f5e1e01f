/*
 * Maps an analytic's cube connection to a model and reads the on-demand refresh analysis stored on
 * that model's published resource. From that analysis it reports which pipelines feed the
 * requested measure groups, and it starts the refresh for those it may process. Every public
 * method takes the same path: first the model id, then the published analysis, then a check
 * against OnDemandRefreshSupportEvaluator.EvaluationVersion, and only after that Dependencies and
 * Support. The service is created per dependency and keeps no state between calls. All model
 * lookups run as the current user.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

/// <summary>
/// Answers an analytic's on-demand refresh questions from the analysis that
/// <see cref="UpdateOnDemandRefreshAnalysisInfoJob"/> stores on the published model: which pipelines
/// feed the analytic's measure groups and whether each can be refreshed, and starts the refresh
/// through <see cref="OnDemandRefreshProcessor"/>.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IOnDemandRefreshAnalyticsService) })]
internal class OnDemandRefreshAnalyticsService(
    ICubeToIdFinder cubeToIdFinder,
    IModelResourceLocator modelResourceLocator,
    IUserProvider userProvider,
    IInsecureResourceService insecureResourceService,
    OnDemandRefreshProcessor processor) : IOnDemandRefreshAnalyticsService
{
    // True only when all three checks pass: the connection maps to a model, that model's published
    // resource holds an analysis, and the analysis version equals the current evaluation version.
    // Any missing piece gives false, not an exception.
    public bool HasPublishedOnDemandSupport(ICubeConnectionInfo connection) =>
        cubeToIdFinder.GetModelId(connection) is { } modelId
        && modelResourceLocator.GetPublishedModelResource(modelId, userProvider.User)?.OnDemandRefreshAnalysisInfo is { } info
        && info.Version == OnDemandRefreshSupportEvaluator.EvaluationVersion;

    // Failures come in this order: MissingModel when no model or no model properties are found,
    // which carries no resource id; then Unpublished when no analysis is stored; then
    // EvaluationOutOfDate on a version mismatch. The last two carry the model resource id.
    public OnDemandResults RetrieveOnDemandRefreshSupport(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames)
    {
        var modelId = cubeToIdFinder.GetModelId(connection);
        var modelProperties = modelId.SafeStruct(id => modelResourceLocator.GetModelResourceProperties(id, userProvider.User));
        if (modelId == null || modelProperties == null)
            return OnDemandResults.Failed(OnDemandRefreshResultFailure.MissingModel, null);

        var info = modelResourceLocator.GetPublishedModelResource(modelId.Value, userProvider.User)?.OnDemandRefreshAnalysisInfo;
        if (info == null)
            return OnDemandResults.Failed(OnDemandRefreshResultFailure.Unpublished, modelProperties.Id);
        // An analysis written by other rules than today's can't be trusted until the model is
        // published again.
        if (info.Version != OnDemandRefreshSupportEvaluator.EvaluationVersion)
            return OnDemandResults.Failed(OnDemandRefreshResultFailure.EvaluationOutOfDate, modelProperties.Id);

        // A pipeline with no matching resource under the model still appears in the result, with a
        // null resource id.
        var pipelineResourceIds = PipelineResourceIds(modelProperties.Id);
        return OnDemandResults.Succeeded(
            Dependencies(info, measureGroupNames).Select(p => new OnDemandRefreshPipelineResults(
                p.DisplayName,
                pipelineResourceIds.TryGetValue(p.DomainId, out var resourceId) ? resourceId : null,
                Support(p))),
            modelProperties.Id);
    }

    // Returns FailedProcessing for a missing model or an unusable analysis. Returns
    // FailedEvaluation, which lists each unsupported pipeline's name and localized reason, when
    // unsupported pipelines block the refresh. Otherwise returns the processor's outcome.
    public async Task<IRefreshResult> RefreshData(ICubeConnectionInfo connection, IReadOnlyList<string> measureGroupNames, string companyId, OnDemandTriggerDetails trigger)
    {
        var modelId = cubeToIdFinder.GetModelId(connection);
        var modelResource = modelId.SafeStruct(id => modelResourceLocator.GetModelResource(id, userProvider.User));
        if (modelId == null || modelResource == null)
            return new FailedProcessing(RefreshFailedProcessingReason.MissingModel);

        var info = modelResourceLocator.GetPublishedModelResource(modelId.Value, userProvider.User)?.OnDemandRefreshAnalysisInfo;
        // Unlike RetrieveOnDemandRefreshSupport, a missing analysis and an out-of-date one both
        // map to the same reason, UnpublishedModel.
        if (info == null || info.Version != OnDemandRefreshSupportEvaluator.EvaluationVersion)
            return new FailedProcessing(RefreshFailedProcessingReason.UnpublishedModel);

        // Materialized with ToList because the list is scanned several times: for the unsupported
        // check, for the failure list, and for the ids passed to the processor.
        var pipelines = Dependencies(info, measureGroupNames)
            .Select(p => new PipelineOnDemandRefreshSupport(new DomainObjectId(p.DomainId), p.DisplayName, Support(p)))
            .ToList();

        // An unsupported pipeline stops the refresh unless any analytic may be refreshed; then it is
        // processed like a supported one. Skipped pipelines are never processed.
        if (!ModellerSwitch.RefreshAnyAnalytic.Enabled && pipelines.Any(p => p.IsUnsupported))
            return new FailedEvaluation(pipelines
                .Where(p => p.IsUnsupported)
                .Select(p => (p.DisplayName, ((PipelineDoesNotSupportOnDemandRefresh)p.OnDemandRefreshSupport).Reason
                                                .ConvertByName<UnsupportedOnDemandRefreshViewModelReason>().GetLocalized()))
                .ToList());

        // Only the pipeline ids go to the processor. The display names and support objects are
        // used only for the failure list above.
        var failure = await processor.QuickProcessPipelines(
            pipelines.Where(p => p.OnDemandRefreshSupport.Match(_ => true, _ => true, _ => false)).Select(p => p.PipelineId).ToList(),
            companyId,
            modelResource,
            trigger).ConfigureAwait(false);

        // A null from the processor counts as success. Any reason it returns is wrapped in
        // FailedProcessing.
        return failure is { } reason ? new FailedProcessing(reason) : new SuccessfulRefresh();
    }

    /// <summary>
    /// The pipelines the named measure groups' data comes from, each once, in lineage order. Names
    /// are the cube's measure group names, compared without case.
    /// </summary>
    static IEnumerable<OnDemandRefreshAnalysisPipelineInfo> Dependencies(OnDemandRefreshAnalysisInfo info, IReadOnlyList<string> measureGroupNames)
    {
        // ToDictionary throws if two entries share a DomainId, so the stored analysis has to list
        // each pipeline once.
        var pipelines = info.Pipelines.ToDictionary(p => p.DomainId);
        // Example: groups with lineages [A, B] and [B, C], both named in any letter case, give A,
        // B, C, each once and in first-seen order. An id with no pipeline entry turns into null
        // here instead of throwing.
        return info.MeasureGroups
                   .Where(mg => measureGroupNames.Contains(mg.Name, StringComparer.OrdinalIgnoreCase))
                   .SelectMany(mg => mg.DataLineage)
                   .Distinct()
                   .Select(id => pipelines.TryGetValue(id, out var pipeline) ? pipeline : null)
                   .NotNull();
    }

    // Unsupported carries the stored UnsupportedReason and Skipped carries the SkipReason. Any
    // other enum value throws ArgumentOutOfRangeException.
    static IPipelineOnDemandRefreshSupport Support(OnDemandRefreshAnalysisPipelineInfo pipeline) => pipeline.Result switch
    {
        OnDemandRefreshSupportResult.Supported => new PipelineSupportsOnDemandRefresh(),
        OnDemandRefreshSupportResult.Unsupported => new PipelineDoesNotSupportOnDemandRefresh(pipeline.UnsupportedReason),
        OnDemandRefreshSupportResult.Skipped => new PipelineSkipsOnDemandRefresh(pipeline.SkipReason),
        _ => throw new ArgumentOutOfRangeException(nameof(pipeline.Result)),
    };

    /// <summary>Pipeline domain id → the pipeline resource's id, for the model's pipelines.</summary>
    Dictionary<Guid, Guid?> PipelineResourceIds(Guid modelResourceId)
    {
        // The value type is nullable, but every entry added here holds the resource's id.
        var ids = new Dictionary<Guid, Guid?>();
        // Unlike the model lookups above, this search is not passed the user.
        foreach (var resource in insecureResourceService.SearchDescendantResourceProperties(modelResourceId, new CachedResourceTypeFilter<PipelineResource>()))
        {
            // Keyed by the pipeline domain id, the same id the analysis uses, so
            // RetrieveOnDemandRefreshSupport can join the two sets.
            var pipelineId = resource.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().PipelineId;
            // When two resources carry the same pipeline id, the first one found is kept and later
            // ones are ignored, so no duplicate-key exception occurs.
            if (!ids.ContainsKey(pipelineId))
                ids.Add(pipelineId, resource.Id);
        }
        return ids;
    }
}
