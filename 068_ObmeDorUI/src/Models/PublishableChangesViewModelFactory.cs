namespace ObmeDor.UI.Models;

using Autofac;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Core.Analytics;
using Processing;
using Resources;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Helper;
using System.Threading;

/// <summary>
/// Helps to generate view models for changes since the last publish.
/// </summary>
public class PublishableChangesViewModelFactory : IPublishableChangesViewModelFactory
{
    private readonly IModelResource                _modelResource;
    private readonly IPublishedModelResourceProvider   _publishedModelResourceProvider;
    private readonly ICubeNeedsRepublishingJudge _cubeNeedsRepublishingJudge;
    private readonly Serilog.ILogger        _logger;

    /// <summary>
    /// Create a new factory instance.
    /// </summary>
    /// <param name="modelResource">Model resource to be summarized.</param>
    /// <param name="publishedModelResourceProvider">Published model provider.</param>
    public PublishableChangesViewModelFactory(
        IModelResource                modelResource,
        IPublishedModelResourceProvider   publishedModelResourceProvider,
        ICubeNeedsRepublishingJudge cubeNeedsRepublishingJudge,
        Serilog.ILogger            logger)
    {
        _modelResource = modelResource;
        _publishedModelResourceProvider = publishedModelResourceProvider;
        _cubeNeedsRepublishingJudge = cubeNeedsRepublishingJudge;
        _logger = logger;
    }

    /// <summary>
    /// Generates changes against the published model version.
    /// </summary>
    /// <returns>Changes against published version.</returns>
    public PublishableChangesViewModel PublishableChanges(IReadOnlyList<Guid> unsavedResourceIds)
    {
        IPublishedModelResource? latestPublishedModel = _publishedModelResourceProvider.GetPublishedModelResource();

        // Without any published model there is nothing to compare against, so no changes are
        // reported.
        return latestPublishedModel is null
                   ? PublishableChangesViewModel.NoChanges
                   : ChangesAgainstPublishedModel(latestPublishedModel, unsavedResourceIds);
    }

    private PublishableChangesViewModel ChangesAgainstPublishedModel(
        IPublishedModelResource publishedModelResource,
        IReadOnlyList<Guid>     unsavedResourceIds)
    {
        ModelSubResourceChanges? modelSubResourceChanges = EvaluateModelChanges(unsavedResourceIds);

        // A null evaluation is shown as no changes, even though a published model exists.
        return modelSubResourceChanges is not null
                   ? new
                   PublishableChangesViewModel(
                       publishedModelResource.Id,
                       modelSubResourceChanges.Pipelines,
                       modelSubResourceChanges.DataSources,
                       modelSubResourceChanges.Roles,
                       modelSubResourceChanges.ProcessScripts,
                       modelSubResourceChanges.CommonPipelineDefinitions,
                       modelSubResourceChanges.ModelChangeType,
                       _cubeNeedsRepublishingJudge.NeedsRepublishing(_modelResource.Data, false, _logger, CancellationToken.None),
                       (bool)publishedModelResource.Data.EnableOData)
                   : PublishableChangesViewModel.NoChanges;
    }
    /// <summary>
    /// A null ModelChangeType means the model itself is unchanged. Each list holds only the
    /// changed, unsaved or deleted items of its kind.
    /// </summary>
    private record ModelSubResourceChanges(
        ChangeType?                         ModelChangeType,
        IReadOnlyList<ResourceChangeInfo>   Pipelines,
        IReadOnlyList<ResourceChangeInfo>   DataSources,
        IReadOnlyList<ResourceChangeInfo>   Roles,
        IReadOnlyList<ResourceChangeInfo>   ProcessScripts,
        IReadOnlyList<ResourceChangeInfo>   CommonPipelineDefinitions);

    private ModelSubResourceChanges? EvaluateModelChanges(IReadOnlyList<Guid> unsavedResourceIds)
    {
        // Any failure while gathering changes is logged as a warning and turns the whole result
        // into null rather than a partial list.
        try
        {
            return new ModelSubResourceChanges(
                EvaluateModelChangeType(unsavedResourceIds),
                GetChangedResources<PipelineResource, PublishedPipelineResource>(unsavedResourceIds),
                GetChangedResources<DataSourceResource, PublishedDataSourceResource>(unsavedResourceIds),
                GetChangedResources<ModelRoleResource, PublishedModelRoleResource>(unsavedResourceIds),
                GetChangedResources<ProcessScriptResource, PublishedProcessScriptResource>(unsavedResourceIds),
                GetChangedCpdResources(unsavedResourceIds));
        }
        catch (Exception ex)
        {
            _logger.Warning(ex, "Error occurred while evaluating model changes");
            return null;
        }
    }

    private ChangeType? EvaluateModelChangeType(IEnumerable<Guid> unsavedResourceIds)
    {
        // If the model itself is unsaved, it is reported as UnsavedEdit without comparing
        // timestamps.
        if (unsavedResourceIds.Contains(_modelResource.Id))
            return ChangeType.UnsavedEdit;
        // The published model is wrapped as a one-item or empty sequence so the same timestamp
        // rule as for sub-resources applies.
        if (DoesNotExistOrDiffers(_modelResource.Properties, _publishedModelResourceProvider.GetPublishedModelResource().ToEnumerableOrEmpty()))
            return ChangeType.Edit;
        // Null means the model's own properties are unchanged. Sub-resource changes are still
        // reported separately.
        return null;
    }

    /// <summary>
    /// Evaluates changes made to resources (such as pipelines or data sources).
    /// </summary>
    private IReadOnlyList<ResourceChangeInfo> GetChangedResources<TResource, TPublished>(IReadOnlyList<Guid> unsavedResourceIds)
        where TResource : IResource
        where TPublished : IPublishedResource
    {
        // Only descendants of the model that the current user can see are compared.
        var currentResources = SecureResourceService.Static
                                                    .SearchDescendantResourcePropertiesOfType<TResource>(_modelResource.Id, User.CurrentUser)
                                                    .ToList();
        return GetChangedResources<TPublished>(unsavedResourceIds, currentResources)
           .ToList();
    }

    /// <summary>
    /// Evaluates changes made to common pipeline definitions (CPDs) only. Necessary because CPDs are not
    /// technically part of the model resource, while all the pipelines are (as direct child resources), but CPDs are
    /// published as a sub-resource of a model resource.
    /// </summary>
    private IReadOnlyList<ResourceChangeInfo> GetChangedCpdResources(IReadOnlyList<Guid> unsavedResourceIds)
    {
        // CPDs are reached through each pipeline's UnifiedLayerInfo. Distinct makes a CPD shared
        // by several pipelines appear once. NotNull drops ids for which no properties are
        // returned.
        var currentResources = SecureResourceService.Static
                                                    .SearchDescendantResourcePropertiesOfType<PipelineResource>(_modelResource.Id, User.CurrentUser)
                                                    .SelectMany(r =>
                                                                    r.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>()!
                                                                     .UnifiedLayerInfo)
                                                    .Select(ul => ul.ResourceId)
                                                    .Distinct()
                                                    .Select(resourceId => SecureResourceService.Static.GetResourceProperties(resourceId, User.CurrentUser))
                                                    .NotNull()
                                                    .ToList();
        return GetChangedResources<PublishedCommonPipelineDefinitionResource>(unsavedResourceIds, currentResources)
           .ToList();
    }

    /// <summary>
    /// Evaluates any number of resources' changes against the published model. This is a generic method which can be called
    /// against <c>DataSources</c>, <c>Pipelines</c>, <c>Roles</c> or any other resource whose changes can be published.
    /// </summary>
    /// <typeparam name="TPublished">
    /// The type of the resource to be considered. Must implement <see cref="IPublishedResource"/>
    /// and be visible to the current user.
    /// </typeparam>
    /// <param name="unsavedResourceIds">IDs of resources which have been modified, but not saved (typically ones in the edit dialog).</param>
    /// <param name="currentResources">The latest persisted versions of the resources. Typically some <c>IResource</c>.</param>
    private IEnumerable<ResourceChangeInfo> GetChangedResources<TPublished>(IReadOnlyList<Guid>            unsavedResourceIds,
                                                                            IReadOnlyList<ResourceProperties> currentResources)
        where TPublished : IPublishedResource
    {
        // This is an iterator, so nothing runs until it is enumerated. The callers' ToList forces
        // it inside the try in EvaluateModelChanges, so its failures are caught there. The
        // published list is loaded once, because both loops read it.
        var publishedResources = SecureResourceService.Static.SearchDescendantResourcesOfType<TPublished>(_publishedModelResourceProvider.GetPublishedModelResource().Id, User.CurrentUser).ToList();
        foreach (var r in currentResources)
        {
            // The unsaved check comes first, so an unsaved resource is always reported as
            // UnsavedEdit and never also as Edit.
            if (unsavedResourceIds.Contains(r.Id))
                yield return new ResourceChangeInfo(r.Name.DefaultCultureValue, ChangeType.UnsavedEdit);
            else if (DoesNotExistOrDiffers(r, publishedResources))
                yield return new ResourceChangeInfo(r.Name.DefaultCultureValue, ChangeType.Edit);
        }

        // Deletions are the published resources whose SourceId matches no current resource Id.
        // They are reported after all the current resources.
        foreach (var r in publishedResources.Where(r => DoesNotExist(r, currentResources)))
            yield return new ResourceChangeInfo(r.Name.DefaultCultureValue, ChangeType.Delete);
    }

    /// <summary>
    /// Matching uses the published resource's SourceId against the current resource's Id, not the
    /// published Id.
    /// </summary>
    private static bool DoesNotExist(IPublishedResource publishedSubResource, IEnumerable<ResourceProperties> currentResources) =>
        currentResources.None(r => r.Id == publishedSubResource.SourceId);

    private static bool DoesNotExistOrDiffers<TPublished>(ResourceProperties r, IEnumerable<TPublished> publishedResources) where TPublished : IPublishedResource
    {
        var publishedCounterpart = publishedResources.FirstOrDefault(pr => pr.SourceId == r.Id);
        // A sub-resource counts as edited when it has no published counterpart or was modified
        // after the counterpart's source was. Both sides are compared in UTC so that local and UTC
        // timestamps line up. For example, a change at 12:00 UTC against a published source of
        // 11:30 UTC is an edit, and equal times are not.
        return publishedCounterpart == null || r.Modified.ToUniversalTime() > publishedCounterpart.SourceModified.ToUniversalTime();
    }
}
