/*
 * Serves a resource's history over MVC as JSON: revision and checkpoint lists, conflict and
 * comparison summaries, rollbacks, and bulk flag changes on resources. Reads come from the history
 * repository and the resource service for the current user from userProvider, and private helpers
 * turn them into RevisionInfo and CheckpointInfo results. Conflict and comparison requests resolve
 * up to four versions, build their summaries concurrently and pass them to the differ. A rollback
 * checks descendant permissions, restores the root, then deletes and restores descendants, and
 * answers with fresh conflict info. The controller keeps no state between calls beyond its
 * injected services.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Resources.History.Checkpoints;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ConflictResolutionController : Controller
    {
        /// <summary>
        /// All dependencies are stored exactly as the constructor receives them; the constructor
        /// makes no null checks.
        /// </summary>
        private readonly ResourceHistoryRepository resourceHistoryRepository;
        private readonly ISecureResourceService resourceService;
        private readonly IResourceRepository resourceRepository;
        private readonly IResourceTypeInfoManager resourceTypeInfoManager;
        private readonly IAsyncResourceSummaryBuilder summaryBuilder;
        private readonly ISummaryDiffer summaryDiffer;
        /// <summary>
        /// Used by ConflictInfo and DeletedRevisionInfo for icons, while RevisionInfo uses
        /// resourceIconProvider below.
        /// </summary>
        private readonly IResourceIconProvider iconProvider;
        private readonly IUserProvider userProvider;
        private readonly IResourceIconProvider resourceIconProvider;
        private readonly ISecurityService security;
        private readonly IUserDirectory userDirectory;
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
        private readonly INonRestoredResourceDataCopier nonRestoredDataCopier;

        public ConflictResolutionController(
            ResourceHistoryRepository resourceHistoryRepository,
            ISecureResourceService resourceService,
            IResourceRepository resourceRepository,
            IResourceTypeInfoManager resourceTypeInfoManager,
            IAsyncResourceSummaryBuilder summaryBuilder,
            ISummaryDiffer summaryDiffer,
            IResourceIconProvider iconProvider,
            IUserProvider userProvider,
            IResourceIconProvider resourceIconProvider,
            ISecurityService security,
            IUserDirectory userDirectory,
            ILicensedFeaturesProvider licensedFeaturesProvider,
            INonRestoredResourceDataCopier nonRestoredDataCopier)
        {
            this.resourceHistoryRepository = resourceHistoryRepository;
            this.resourceService = resourceService;
            this.resourceRepository = resourceRepository;
            this.resourceTypeInfoManager = resourceTypeInfoManager;
            this.summaryBuilder = summaryBuilder;
            this.summaryDiffer = summaryDiffer;
            this.iconProvider = iconProvider;
            this.userProvider = userProvider;
            this.resourceIconProvider = resourceIconProvider;
            this.security = security;
            this.userDirectory = userDirectory;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
            this.nonRestoredDataCopier = nonRestoredDataCopier;
        }

        /// <summary>
        /// Lists live and deleted revisions of the resource and its descendants, plus the
        /// checkpoints taken from its last known properties.
        /// </summary>
        public JsonNetResult<ResourceHistoryInfo> GetHistory(Guid resourceId)
        {
            EnsureCanUseHistory();

            // A resource unknown to history gets empty lists rather than an error, so the client
            // can render an empty history.
            if (!resourceHistoryRepository.ResourceExists(resourceId))
                return JsonNetResult.Create(new ResourceHistoryInfo { History = [], Checkpoints = [], IncludesDescendants = false });

            // Last known properties are used so checkpoints can still be listed for a resource
            // that has since been deleted.
            ResourceProperties resourceProps = resourceHistoryRepository.GetLastKnownResourceProperties(resourceId, userProvider.User);
            List<CheckpointInfo> checkpoints = resourceHistoryRepository.GetCheckpoints(resourceProps, userProvider.User)
                                                               .Select(CheckpointInfo).ToList();

            // Drops revisions of invisible resource types and, unless the
            // ShowFolderResourceHistory switch is on, of folders; ToList materialises the query so
            // the Any check below does not query again.
            List<RevisionInfo> resourceHistory = resourceHistoryRepository.ResourceAndDescendantsHistory(resourceId, userProvider.User)
                                                                          .Where(r => resourceTypeInfoManager.GetTypeInfo(r.ResourceType).IsVisible && (ResourceSwitch.ShowFolderResourceHistory.Enabled || r.ResourceType != "Folder"))
                                                                          .Select(RevisionInfo)
                                                                          .ToList();
            IEnumerable<RevisionInfo> deletedResourceHistory = resourceHistoryRepository.DeletedResourceHistoryProperties(resourceId, userProvider.User)
                                                                       .Select(DeletedRevisionInfo);

            // Deleted entries are appended after live ones, and IncludesDescendants looks only at
            // live revisions: it is true as soon as one belongs to a different resource ID.
            ResourceHistoryInfo info = new()
            {
                History = [.. resourceHistory, .. deletedResourceHistory],
                Checkpoints = checkpoints,
                IncludesDescendants = resourceHistory.Any(h => h.ResourceId != resourceId),
            };

            return JsonNetResult.Create(info);
        }

        /// <summary>
        /// Public entry point; it always passes CancellationToken.None to the private overload.
        /// </summary>
        public Task<JsonNetResult<ConflictInfo>> GetConflictInfo(ConflictInfoRequest request)
        {
            return GetConflictInfo(request.ResourceId, request.AsAt, CancellationToken.None);
        }

        private async Task<JsonNetResult<ConflictInfo>> GetConflictInfo(Guid resourceId, DateTime? asAt, CancellationToken cancellationToken)
        {
            EnsureCanUseHistory();

            // With no asAt, the conflict is examined as of the current local time.
            RevisionReference versionReference = new(asAt ?? DateTime.Now);
            (Resource? baseVersion, Resource? previousVersion, Resource? updatedVersion, Resource? finalVersion) =
                resourceHistoryRepository.GetConflictVersions<Resource>(resourceId, versionReference.SavedTime, userProvider.User);

            // The four summaries start before any is awaited, so they are built concurrently; a
            // missing version or provider yields an empty summary instead of a call to the
            // builder.
            Task<IEnumerable<ISummaryNode>> baseVersionSummary = ResourceSummary(baseVersion, GetSummaryResourceProvider(versionReference, VersionIndex.Base), cancellationToken);
            Task<IEnumerable<ISummaryNode>> previousVersionSummary = ResourceSummary(previousVersion, GetSummaryResourceProvider(versionReference, VersionIndex.Previous), cancellationToken);
            Task<IEnumerable<ISummaryNode>> updatedVersionSummary = ResourceSummary(updatedVersion, GetSummaryResourceProvider(versionReference, VersionIndex.Updated), cancellationToken);
            Task<IEnumerable<ISummaryNode>> finalVersionSummary = ResourceSummary(finalVersion, GetSummaryResourceProvider(versionReference, VersionIndex.Final), cancellationToken);

            await Task.WhenAll(baseVersionSummary, previousVersionSummary, updatedVersionSummary, finalVersionSummary)
                      .ConfigureAwait(false);

            // Reading Result is non-blocking here because WhenAll has already completed.
            // NullIfEmpty turns each empty summary into null, which marks a missing version for
            // the differ.
            IEnumerable<ISummaryNode> conflictSummary = summaryDiffer.ConflictSummary(
                baseVersionSummary.Result.NullIfEmpty()?.ToList(),
                previousVersionSummary.Result.NullIfEmpty()?.ToList(),
                updatedVersionSummary.Result.NullIfEmpty()?.ToList(),
                finalVersionSummary.Result.NullIfEmpty()?.ToList()
            );

            return ConflictInfo(baseVersion, previousVersion, updatedVersion, finalVersion, conflictSummary);
        }

        /// <summary>
        /// Compares two arbitrary points in history, each either a revision or a checkpoint, and
        /// reports the result in the same shape as a conflict.
        /// </summary>
        public async Task<JsonNetResult<ConflictInfo>> GetComparisonInfo([FromJsonNetBody] ComparisonInfoRequest request)
        {
            EnsureCanUseHistory();

            (Guid resourceId, IResourceHistoryReference fromVersionReference, IResourceHistoryReference toVersionReference) = request;

            // A null reference resolves to a null version, whose summary is then empty.
            Resource? fromVersion = ResolveResource(fromVersionReference, resourceId);
            Resource? toVersion = ResolveResource(toVersionReference, resourceId);

            (IEnumerable<ISummaryNode>? fromVersionSummary, IEnumerable<ISummaryNode>? toVersionSummary) = await Pelvazo.Threading.Tasks.TaskExtensions.WhenAll((
                ResourceSummary(fromVersion, GetSummaryResourceProvider(fromVersionReference, VersionIndex.Final), CancellationToken.None),
                ResourceSummary(toVersion, GetSummaryResourceProvider(toVersionReference, VersionIndex.Final), CancellationToken.None)
            ));

            IEnumerable<ISummaryNode> comparisonSummary = summaryDiffer.DifferenceSummary(fromVersionSummary, toVersionSummary);

            // The from version fills the Previous slot and the to version the Final slot, with no
            // base or updated version.
            return ConflictInfo(null, fromVersion, null, toVersion, comparisonSummary);
        }

        /// <summary>
        /// A revision reference reads the resource as at the next millisecond after its saved time;
        /// a checkpoint reference reads it from that checkpoint.
        /// </summary>
        private Resource? ResolveResource(IResourceHistoryReference reference, Guid resourceId)
        {
            if (reference == null) return null;

            return reference.Match(
                revision => resourceHistoryRepository.GetResourceAt<Resource>(resourceId, NextMillisecond(revision.SavedTime), userProvider.User),
                checkpoint => resourceHistoryRepository.GetResourceFromCheckpoint(new CheckpointId(checkpoint.CheckpointId), resourceId, userProvider.User)
            );
        }

        /// <summary>
        /// The attribute tells the compiler the result is non-null whenever reference is non-null.
        /// </summary>
        [return: NotNullIfNotNull(nameof(reference))]
        private ISummaryResourceProvider? GetSummaryResourceProvider(IResourceHistoryReference? reference, VersionIndex versionIndex)
        {
            if (reference == null) return null;

            // Only the historical provider uses versionIndex; the checkpoint provider ignores it.
            return reference.Match<ISummaryResourceProvider>(
                revision => new HistoricalSummaryResourceProvider(resourceHistoryRepository, NextMillisecond(revision.SavedTime), versionIndex, userProvider.User),
                checkpoint => new CheckpointSummaryResourceProvider(resourceHistoryRepository, new CheckpointId(checkpoint.CheckpointId), userProvider.User)
            );
        }

        /// <summary>
        /// Callers must pass at least one non-null version, because the icon is taken from the
        /// chosen current version.
        /// </summary>
        private JsonNetResult<ConflictInfo> ConflictInfo(Resource? baseVersion, Resource? previousVersion, Resource? updatedVersion, Resource? finalVersion, IEnumerable<ISummaryNode> conflictSummary)
        {
            // Picks the latest version that exists, in the order final, updated, previous, base; a
            // comparison thus takes its icon from the to version, or the from version if that is
            // missing.
            Resource currentVersion = finalVersion ?? updatedVersion ?? previousVersion ?? baseVersion!;

            return JsonNetResult.Create(new ConflictInfo
            {
                ResourceIconName = (string)iconProvider.GetIconName(currentVersion.Properties),
                ResourceIconUrl = iconProvider.GetIconUrl(currentVersion.Properties),
                BaseRevision = (baseVersion is null) ? null : RevisionInfo(baseVersion.Properties),
                PreviousRevision = (previousVersion is null) ? null : RevisionInfo(previousVersion.Properties),
                UpdatedRevision = (updatedVersion is null) ? null : RevisionInfo(updatedVersion.Properties),
                FinalRevision = (finalVersion is null) ? null : RevisionInfo(finalVersion.Properties),
                SummaryNodes = conflictSummary
            });
        }

        /// <summary>
        /// Wraps the single built summary node in a list, or returns an empty list when either
        /// input is null.
        /// </summary>
        private async Task<IEnumerable<ISummaryNode>> ResourceSummary(Resource? resource, ISummaryResourceProvider? summaryResourceProvider, CancellationToken cancellationToken)
        {
            if (resource == null || summaryResourceProvider == null) return [];

            // Yielding first returns the task to the caller before the builder runs, so the
            // callers can start all their summaries side by side.
            await Task.Yield();
            IReadOnlyCollection<ISummaryNode> summaryNodes = [await summaryBuilder.Build(resource, summaryResourceProvider, cancellationToken).ConfigureAwait(false)];

            return summaryNodes.ToList();
        }

        /// <summary>
        /// Clears the conflict marker, then returns the conflict view as of now.
        /// </summary>
        public async Task<JsonNetResult<ConflictInfo>> ResolveConflict(Guid resourceId)
        {
            // An unknown or unwritable resource ID ends the request with
            // InvalidOperationException.
            Resource resource = resourceService.GetResourceForWrite(resourceId, userProvider.User) ?? throw new InvalidOperationException($"Could not find resource with ID: {resourceId}");

            if (resource.Properties.IsConflicted)
            {
                resource.Properties.Conflict = null;

                // Saved with NoRevision and only when the resource is conflicted, so an already
                // resolved resource is not saved again.
                resourceRepository.SystemSave(resource, ResourceRevision.NoRevision);
            }

            return await GetConflictInfo(resourceId, null, CancellationToken.None);
        }

        /// <summary>
        /// Echoes the rollback inputs together with the parent the resource currently has, for the
        /// client to confirm before calling RollBackTo.
        /// </summary>
        public JsonNetResult<PreliminaryRollBackResult> PrepareRollbackRequest(Guid resourceId, DateTime savedTime, bool includeSubResources)
        {
            EnsureCanUseHistory();

            // Falls back to the last known history properties, so a deleted resource can still be
            // prepared for restore.
            ResourceProperties currentProperties = resourceService.GetResourceProperties(resourceId, userProvider.User)
                                                   ?? resourceHistoryRepository.GetLastKnownResourceProperties(resourceId, userProvider.User);

            // Parent is null when the service returns no properties for the parent ID.
            ResourceProperties? currentParentProperties = resourceService.GetResourceProperties(currentProperties.Parent.Id, userProvider.User);

            return JsonNetResult.Create(new PreliminaryRollBackResult
            {
                ResourceId = resourceId,
                SavedTime = savedTime,
                IncludeSubResources = includeSubResources,
                Parent = currentParentProperties?.Id,
            });
        }

        public async Task<JsonNetResult<ConflictInfo>> RollBackTo(RollBackRequest request)
        {
            EnsureCanUseHistory();

            // Rounds the saved time up to the next millisecond, so the revision saved at the
            // requested time is part of what is read back.
            DateTimeOffset savedTime = NextMillisecond(request.SavedTime);

            // The descendants' permissions are checked before the root is saved, so a refusal
            // below the root stops the rollback before anything is changed.
            if (request.IncludeSubResources)
                DescendantsToRollBack(request, savedTime);

            // The root is restored before its descendants, and descendant permissions have already
            // been checked at this point.
            await RollBackResource(request, savedTime, CancellationToken.None);

            if (request.IncludeSubResources)
                await RollBackDescendants(request, savedTime, CancellationToken.None);

            // The result shows the resource's conflict state as of now, after the rollback.
            return await GetConflictInfo(request.ResourceId, null, CancellationToken.None);
        }

        /// <summary>
        /// Restores only when a historical version exists and the resource is either gone now or
        /// was saved after that version.
        /// </summary>
        private async Task RollBackResource(RollBackRequest request, DateTimeOffset savedTime, CancellationToken cancellationToken)
        {
            ResourceProperties? currentProperties = resourceService.GetResourceProperties(request.ResourceId, userProvider.User);
            Resource historicalResource = resourceHistoryRepository.GetResourceAt<Resource>(request.ResourceId, savedTime, userProvider.User);

            if (historicalResource is not null &&
               (currentProperties is null || historicalResource.Properties.LastSaved < currentProperties.LastSaved))
            {
                // Permission is checked on the current properties when the resource still exists,
                // otherwise on the historical ones.
                security.EnsureCanManageResource(currentProperties ?? historicalResource.Properties, userProvider.User);
                // The restored resource is placed under the parent given in the request, not the
                // parent it had at the saved time.
                historicalResource.Parent = resourceService.GetResourceForRead(request.Parent, userProvider.User);
                // The current name is kept, so a rollback does not rename an existing resource.
                if (currentProperties is not null)
                    historicalResource.Name = currentProperties.Name;

                // Data that a rollback does not restore is copied from the existing resource onto
                // the historical one before saving.
                Resource? existingResource = resourceService.GetResourceForRead(request.ResourceId, userProvider.User);
                if (existingResource is not null)
                    await nonRestoredDataCopier.CopyNonRestoredData(existingResource, historicalResource, cancellationToken);

                // SaveOrCreate lets a deleted resource be recreated from its historical version.
                resourceRepository.SaveOrCreate(historicalResource, ResourceRevision.NoRevision);
            }
        }

        /// <summary>
        /// The resources a rollback of the descendants deletes and restores, each checked for the
        /// right to manage it.
        /// </summary>
        private (List<ResourceProperties> NewResources, List<ResourceProperties> ResourcesToRestore) DescendantsToRollBack(RollBackRequest request, DateTimeOffset savedTime)
        {
            ResourceProperties? currentProperties = resourceService.GetResourceProperties(request.ResourceId, userProvider.User);
            // Current root and descendants keyed by ID; ToDictionary throws if the same ID appears
            // twice.
            var allCurrentResourceProperties = currentProperties.ToEnumerable()
                                                .Concat(resourceService.SearchDescendantResourceProperties(request.ResourceId, userProvider.User))
                                                .ToDictionary(r => r.Id);
            // The root and its descendants as they were at the rounded saved time, taken at the
            // Final version index.
            IReadOnlyCollection<ResourceProperties> allHistoricalDescendantProperties = resourceHistoryRepository.GetResourceAndDescendantsPropertiesAt(request.ResourceId, savedTime, VersionIndex.Final, userProvider.User);

            // Resources that exist now but not at the saved time, compared by ID only through
            // ResourceIdComparer; RollBackDescendants deletes these.
            List<ResourceProperties> newResources = allCurrentResourceProperties.Values.Except(allHistoricalDescendantProperties, ResourceIdComparer).ToList();
            // Historical resources that are missing now or were saved since. For example, a
            // descendant saved at 10:00 in history but at 11:00 now is restored, while one
            // unchanged since 10:00 is skipped.
            List<ResourceProperties> resourcesToRestore = allHistoricalDescendantProperties.Where(historical =>
                !allCurrentResourceProperties.TryGetValue(historical.Id, out ResourceProperties current) || historical.LastSaved < current.LastSaved).ToList();

            foreach (ResourceProperties resource in newResources.Concat(resourcesToRestore))
                security.EnsureCanManageResource(resource, userProvider.User);

            return (newResources, resourcesToRestore);
        }

        /// <summary>
        /// Recomputes both lists after the root was saved, so they reflect the root's new state.
        /// </summary>
        private async Task RollBackDescendants(RollBackRequest request, DateTimeOffset savedTime, CancellationToken cancellationToken)
        {
            (List<ResourceProperties> newResources, List<ResourceProperties> resourcesToRestore) = DescendantsToRollBack(request, savedTime);

            // All new resources are deleted before any resource is restored; a resource that can
            // no longer be read is skipped.
            foreach (ResourceProperties newResource in newResources)
            {
                Resource? resource = resourceService.GetResourceForRead(newResource.Id, userProvider.User);
                if (resource is not null)
                    resourceRepository.Delete(resource);
            }

            foreach (ResourceProperties resourceToRestore in resourcesToRestore)
            {
                // The root is skipped because RollBackResource has already restored it.
                if (resourceToRestore.Id != request.ResourceId)
                {
                    Resource oldResource = resourceHistoryRepository.GetResourceAt<Resource>(resourceToRestore.Id, savedTime, userProvider.User);
                    if (oldResource is not null)
                    {
                        // The restored descendant is stamped as modified by the current user
                        // before it is saved.
                        oldResource.Properties.ModifiedBy = userProvider.User;

                        Resource? existingResource = resourceService.GetResourceForRead(resourceToRestore.Id, userProvider.User);
                        if (existingResource is not null)
                            await nonRestoredDataCopier.CopyNonRestoredData(existingResource, oldResource, cancellationToken);

                        resourceRepository.SaveOrCreate(oldResource, ResourceRevision.NoRevision);
                    }
                }
            }
        }

        /// <summary>
        /// A new comparer is built on each access; it treats two property sets as equal when their
        /// IDs match, whatever their other values.
        /// </summary>
        private static GenericEqualityComparer<ResourceProperties> ResourceIdComparer =>
            new(
                equals: (a, b) => a.Id == b.Id,
                hashCode: p => p.Id.GetHashCode()
            );

        /// <summary>
        /// Flips each resource between conflicted and resolved, saving it without a new revision.
        /// </summary>
        public void ToggleConflicted(IEnumerable<Guid> resourceIds)
        {
            foreach (Guid resourceId in resourceIds)
            {
                Resource resource = resourceService.GetResourceForWrite(resourceId, userProvider.User);
                IReadOnlyCollection<ResourceProperties> versions = resourceHistoryRepository.AvailableVersions(resourceId, userProvider.User);
                // Marks the second-to-last available version as the conflict version, or the only
                // one if there is just one. With no versions at all, Last throws.
                ResourceProperties resolvedVersion = versions.ElementAtOrDefault(versions.Count - 2) ?? versions.Last();

                resource.Properties.Conflict = resource.Properties.IsConflicted
                    ? null
                    : new() { ConflictVersion = resolvedVersion.LastSaved };

                resourceRepository.SystemSave(resource, ResourceRevision.NoRevision);
            }
        }

        /// <summary>
        /// Sets UserModified to false on each given resource and all its descendants.
        /// </summary>
        public void ClearUserModified(IEnumerable<Guid> resourceIds)
        {
            // Distinct saves a resource only once when the chosen trees overlap. The query is
            // deferred, so each descendant search and write lookup runs as the loop reaches it.
            var resourcesToClear = resourceIds
                .SelectMany(id => id.ToEnumerable().Concat(resourceService.SearchDescendantResourceProperties(id, userProvider.User).Select(r => r.Id)))
                .Distinct()
                .Select(id => resourceService.GetResourceForWrite(id, userProvider.User));

            foreach (var resource in resourcesToClear)
            {
                resource.Properties.UserModified = false;
                resourceRepository.SystemSave(resource, ResourceRevision.NoRevision);
            }
        }

        /// <summary>
        /// Sets every given resource to one read-only state and returns the new state.
        /// </summary>
        public bool ToggleReadonly(IEnumerable<Guid> resourceIds)
        {
            List<Resource> resources = resourceIds.Select(id => resourceService.GetResourceForWrite(id, userProvider.User)).ToList();

            // Counts +1 per read-only and -1 per writable resource, so a sum of zero or more means
            // at least half are read-only. For example, two read-only and one writable give 1, and
            // all three become writable; a tie or an empty list also counts as read-only.
            bool resourcesAreReadOnly = resources.Sum(r => r.IsReadOnly ? 1 : -1) >= 0;

            foreach (Resource resource in resources)
            {
                resource.Properties.IsReadOnly = !resourcesAreReadOnly;
                resourceRepository.SystemSave(resource, ResourceRevision.NoRevision);
            }

            // True when the resources were made read-only; an empty list returns false and saves
            // nothing.
            return !resourcesAreReadOnly;
        }

        public JsonNetResult<CheckpointInfo> CreateCheckpoint(string? name, string? description, Guid rootResourceId)
        {
            EnsureCanUseHistory();

            // Creates the checkpoint as user-generated; a null name or description is passed on
            // unchanged.
            CheckpointDetails checkpoint = resourceHistoryRepository.CreateCheckpoint(rootResourceId, name, description, userProvider.User, CheckpointSource.UserGenerated);
            return JsonNetResult.Create(CheckpointInfo(checkpoint));
        }

        private RevisionInfo RevisionInfo(ResourceProperties revision)
        {
            // The pattern is false for a null ModifiedBy as well as for a system user, and both
            // cases show the system label with no display ID.
            var modifiedByUser = revision.ModifiedBy is User { IsSystem: false };

            return new RevisionInfo(
                revision.Id,
                revision.LastSaved,
                modifiedByUser ? revision.ModifiedBy!.Name : UserControlText.Label_System,
                modifiedByUser ? revision.ModifiedBy!.DisplayId : null,
                revision.Name.Value,
                revision.LocalizedFolderPath,
                resourceIconProvider.GetIconUrl(revision),
                revision.ResourceType is "Folder",
                revision.IsConflicted,
                revision.UserModified,
                resourceService.ResourceExists(revision.Id)
            );
        }

        /// <summary>
        /// Builds a history entry for a deleted resource, timed at its deletion and attributed to
        /// the deleting user.
        /// </summary>
        private RevisionInfo DeletedRevisionInfo(DeletedResourceHistoryInfo revision)
        {
            Resource resource = revision.Resource;
            // An unknown user ID gives null, so the entry is attributed to the system.
            User? deletedBy = userDirectory.GetUser(revision.UserId);
            var deletedByUser = deletedBy is { IsSystem: false };

            // DeletedTime loses its offset through DateTime. The conflicted slot is always false,
            // and the slot that carries UserModified for live revisions gets whether a non-system
            // user did the deletion.
            return new RevisionInfo(
                resource.Id,
                revision.DeletedTime.DateTime,
                deletedByUser ? deletedBy!.Name : UserControlText.Label_System,
                deletedByUser ? deletedBy!.DisplayId : null,
                resource.Name.Value,
                resource.LocalizedFolderPath,
                iconProvider.GetIconUrl(resource.Properties),
                resource.Properties.ResourceType is "Folder",
                false,
                deletedByUser,
                resourceService.ResourceExists(resource.Id)
            );
        }

        /// <summary>
        /// The time is converted to server local time. When the creator cannot be found, the raw
        /// CreatedBy value stands in as the name and the user ID is null.
        /// </summary>
        private CheckpointInfo CheckpointInfo(CheckpointDetails checkpoint)
        {
            User? userCreated = userDirectory.GetUser(checkpoint.CreatedBy);

            return new CheckpointInfo(
                checkpoint.CheckpointId.Value,
                checkpoint.Name,
                checkpoint.Description,
                checkpoint.CreatedTime.LocalDateTime,
                userCreated?.Name ?? checkpoint.CreatedBy,
                userCreated?.UserId
            );
        }

        /// <summary>
        /// Always returns a time strictly later than asAt, on the next whole-millisecond boundary;
        /// the DateTime is implicitly converted to DateTimeOffset.
        /// </summary>
        private static DateTimeOffset NextMillisecond(DateTime asAt)
        {
            // With TicksPerMillisecond at 10,000, ticks of 1,234,567 leave remainder 4,567 and add
            // 5,433, giving 1,240,000. A time already on a boundary has remainder 0 and moves a
            // full millisecond ahead.
            long ticksToAdd = TimeSpan.TicksPerMillisecond - asAt.Ticks % TimeSpan.TicksPerMillisecond;
            return asAt.AddTicks(ticksToAdd);
        }

        /// <summary>
        /// Every history read and write guarded here throws FeatureUnlicensedException unless the
        /// feature is licensed or the user has internal feature access.
        /// </summary>
        private void EnsureCanUseHistory()
        {
            if (!licensedFeaturesProvider.IsLicensed("Feature.ResourceHistory") &&
                !userProvider.User.HasPelvazoInternalFeatureAccess())
            {
                throw new FeatureUnlicensedException(["Feature.ResourceHistory"]);
            }
        }
    }
}
