/*
 * Decides whether a selection of resource ids may be cut, copied and pasted into a destination,
 * and carries out the paste. Paste drops ids that no longer exist, runs the cut or copy check,
 * then ValidatePaste, and only then hands the work to the move or copy transaction. Both
 * transactions first build a resource set from the ids, and a recursive walk over it finds every
 * item whose type may not sit under its new parent chain. A move with any such item throws, while
 * a copy removes those items and reports them as excluded. Permission checks combine the security
 * service with a licensed feature that limits management to support users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.Conflicts;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
  public class ClipboardService : IClipboardService
  {
    private readonly ISecureResourceService resourceService;
    private readonly ISecurityService        securityService;
    private readonly IResourceTypeInfoManager       resourceTypeInfoManager;
    private readonly IMoveResourceTransaction       moveResourceTransaction;
    private readonly ICopyResourceTransaction       copyResourceTransaction;
    private readonly ILicensedFeaturesProvider   licensedFeaturesProvider;

    public ClipboardService(ISecureResourceService resourceService, ISecurityService securityService, IResourceTypeInfoManager resourceTypeInfoManager, IMoveResourceTransaction moveResourceTransaction, ICopyResourceTransaction copyResourceTransaction, ILicensedFeaturesProvider licensedFeaturesProvider)
    {
      this.resourceService         = resourceService;
      this.securityService         = securityService;
      this.resourceTypeInfoManager        = resourceTypeInfoManager;
      this.moveResourceTransaction = moveResourceTransaction;
      this.copyResourceTransaction = copyResourceTransaction;
      this.licensedFeaturesProvider = licensedFeaturesProvider;
    }

    /// <summary>
    /// Validates the selected resources can be cut
    /// </summary>
    /// <exception cref="InvalidClipboardOperationException">thrown when resources cannot be cut</exception>
    public void EnsureCanCut(IReadOnlyCollection<Guid> resourceIds, User user)
    {
      // Null properties fail CanBeCopied and so also fail CanBeCut, so an id whose properties come
      // back null counts as not cuttable.
      var cutableResourceProperties = resourceIds.Select(id => resourceService.GetResourceProperties(id, user))
                                                 .Where(r => CanBeCut(r, user))
                                                 .ToList();

      // A selection passes only if every item can be cut, and an empty selection always passes.
      // A move is all or nothing, so no item that cannot be cut may be carried along.
      if (cutableResourceProperties.Count < resourceIds.Count) throw new InvalidClipboardOperationException("Selected resources cannot be cut", CoreResourceText.Message_SelectedItemsCannotBeCut);
    }

    /// <summary>
    /// Validates the selected resources can be copied
    /// </summary>
    /// <exception cref="InvalidClipboardOperationException">thrown when resources cannot be copied</exception>
    public void EnsureCanCopy(IReadOnlyCollection<Guid> resourceIds, User user)
    {
      // A null result fails the CanBeCopied null check, so it is filtered out here rather than
      // throwing.
      var copyableResourceProperties = resourceIds.Select(id => resourceService.GetResourceProperties(id, user))
                                                  .Where(CanBeCopied)
                                                  .ToList();

      // Unlike cut, copy needs only one copyable item; items that cannot be copied are left for
      // the later exclusion step, and an empty selection passes.
      if (resourceIds.Any() && copyableResourceProperties.None()) throw new InvalidClipboardOperationException("Selected resources cannot be copied", CoreResourceText.Message_SelectedItemsCannotBeCopied);
    }

    /// <summary>
    /// Copy, Cut and move the selected items to the selected folder and remove an item from the clipboard once it has been successfully pasted.
    /// Handles conflicting resources and reports any errors
    /// </summary>
    /// <exception cref="InvalidClipboardOperationException">thrown when a mix of copyable resources are passed or at least on resource cannot be pasted to the destination.</exception>
    public PasteResult Paste(Resource destination, IReadOnlyCollection<Guid> resourceIds, PasteOperation operation, User user, ConflictResolution? conflictResolution = null)
    {
      // Any operation value other than Cut or Copy reaches the final branch and is handled as a
      // copy; only None returns early.
      if (operation == PasteOperation.None) return new PasteResult(InsertionResult.Successful);

      // Purged ids are dropped without error, so a selection in which nothing exists any more
      // succeeds without changing anything.
      resourceIds = ResourcesThatExist(resourceIds);
      if (resourceIds.None()) return new PasteResult(InsertionResult.Successful);

      if (operation == PasteOperation.Cut)
      {
        EnsureCanCut(resourceIds, user);
      }
      else if (operation == PasteOperation.Copy)
      {
        EnsureCanCopy(resourceIds, user);
      }

      // The validation result decides whether anything runs; the only failure CanPaste forgives is
      // a top-level name conflict when the caller supplied a resolution.
      var result = ValidatePaste(destination, resourceIds, user);
      if (!CanPaste(result, conflictResolution)) return FailedToPaste(destination, resourceIds, result);

      // When no resolution was supplied and none was needed, GetValueOrDefault passes the enum's
      // default value to the transaction.
      return operation == PasteOperation.Cut ? MoveResources(destination, resourceIds, conflictResolution.GetValueOrDefault())
                                             : CopyResources(destination, resourceIds, user, conflictResolution.GetValueOrDefault());
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure is returned, so a read-only destination
    /// reports that even if names also conflict.
    /// </summary>
    private InsertionResult ValidatePaste(Resource destination, IReadOnlyCollection<Guid> resourceIds, User user)
    {
      if (resourceIds.None()) return InsertionResult.Successful;

      if (destination.IsSystemContent) return InsertionResult.DestinationIsSystemContent;
      // Support or system users may paste into read-only content; everyone else is refused.
      if (destination.IsReadOnly && !User.IsSupportOrSystemUser(user)) return InsertionResult.DestinationIsReadOnlyContent;
      if (!CanManageResource(destination.Properties, user)) return InsertionResult.NoRequiredPermissions;
      if (!resourceService.ResourceExists(destination.Id)) return InsertionResult.DestinationDoesNotExist;
      if (DestinationIsDescendantOfSource(resourceIds, destination)) return InsertionResult.DestinationDescendantOfSource;

      var resources = resourceIds.Select(resourceId => resourceService.GetResourceForRead(resourceId, user)).ToList();
      if (HasTopLevelNameConflict(resources, destination)) return InsertionResult.ResourcesExistWithSameName;

      // This fails only when no pasted root may be a child of the destination; a partial mismatch
      // passes here and is dealt with by the exclusion walk in MoveResources or CopyResources.
      if (resources.All(rr => !resourceTypeInfoManager.CanBeChildOf(rr, destination))) return InsertionResult.ResourcesCannotBePasted;
      
      return InsertionResult.Successful;
    }

    /// <summary>
    /// Walks the chain given by following Parent from the destination; finding any selected id in
    /// it means the paste would place a resource beneath itself.
    /// </summary>
    private static bool DestinationIsDescendantOfSource(IEnumerable<Guid> resourceIds, Resource destination) { return destination.Iterate(folder => folder.Parent).Any(folder => resourceIds.Contains(folder.Id)); }

    /// <summary>
    /// Only the selected roots are compared, using NameConflictKey rather than the raw name,
    /// against the destination's current children.
    /// </summary>
    private static bool HasTopLevelNameConflict(IReadOnlyCollection<Resource> resources, Resource destination)
    {
      if (resources.None()) return false;

      //if the source and destination is the same we're copying in place
      if (SourceAndDestinationAreSame(resources, destination)) return false;

      var existingChildResourceNames = destination.GetChildResourceProperties().Select(r => r.NameConflictKey);
      var resourcesBeingPasted       = resources.Select(r => r.NameConflictKey);
      return existingChildResourceNames.Intersect(resourcesBeingPasted).Any();
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this reads: success, or a name conflict together with a
    /// supplied resolution.
    /// </summary>
    private static bool CanPaste(InsertionResult insertionResult, ConflictResolution? conflictResolution) { return insertionResult == InsertionResult.Successful || insertionResult == InsertionResult.ResourcesExistWithSameName && conflictResolution.HasValue; }

    private static PasteResult FailedToPaste(Resource destination, IEnumerable<Guid> resourceIds, InsertionResult insertionResult)
    {
      var result = new PasteResult(insertionResult);
      // Only a name conflict gets the list of clashing resources, so callers can offer a
      // resolution and call Paste again.
      if (insertionResult == InsertionResult.ResourcesExistWithSameName) result.ConflictingResources = GetConflictingResources(destination, resourceIds);

      return result;
    }

    /// <summary>
    /// A move cannot leave part of a tree behind, so any invalid item at any depth aborts before
    /// the transaction is called.
    /// </summary>
    private PasteResult MoveResources(Resource destination, IReadOnlyCollection<Guid> resourceIds, ConflictResolution conflictResolution)
    {
      var items         = ResourceSet(resourceIds);
      var ignoredResult = ExcludeInvalidResourcesForDestination(destination, items);
      if (ignoredResult.Any()) throw new InvalidClipboardOperationException($"Not all selected resources can be pasted to '{destination.FolderPath}'", CoreResourceText.Message_SelectedItemsCannotBePasted);

      moveResourceTransaction.MoveResources(resourceIds, destination, conflictResolution);

      return new PasteResult(InsertionResult.Successful);
    }

    private PasteResult CopyResources(Resource destination, IReadOnlyCollection<Guid> resourceIds, User user, ConflictResolution conflictResolution)
    {
      // Copying into the folder the items already live in would always clash with the originals,
      // so the resolution is forced to RenameRoot whatever the caller passed.
      if (SourceAndDestinationAreSame(resourceIds.Select(resourceId => resourceService.GetResourceForRead(resourceId, user)), destination)) conflictResolution = ConflictResolution.RenameRoot;

      var allItems      = ResourceSet(resourceIds);
      var ignoredResult = ExcludeInvalidResourcesForDestination(destination, allItems);
      // One timestamp is taken before the loop so every copied resource in the paste shares the
      // same CopiedOn value.
      var copyDateTime  = DateTime.UtcNow;

      // Only resources still in the set after exclusion are stamped and copied.
      allItems.AllResources.ForEach(r =>
                                    {
                                      r.CreatedBy = user;

                                      r.Properties.ModifiedBy = user;
                                      r.Properties.CopiedOn   = copyDateTime;
                                    });

      copyResourceTransaction.Process(allItems, destination, conflictResolution);

      // Excluded items do not fail the copy; they come back as SuccessfulWithExcludedResources
      // together with their properties.
      return new PasteResult(ignoredResult.Any() ? InsertionResult.SuccessfulWithExcludedResources : InsertionResult.Successful)
             {
               ExcludedResources = ignoredResult.Select(r => r.Properties).ToList()
             };
    }

    /// <summary>
    /// First() throws on an empty sequence; both callers reach this only after the selection has
    /// been checked as non-empty.
    /// </summary>
    private static bool SourceAndDestinationAreSame(IEnumerable<Resource> resources, Resource destination) { return resources.First().ParentId == destination.Id; }

    /// <summary>
    /// The resulting set exposes RootResources, each with Children, which
    /// FindInvalidResourceIdsForDestination walks recursively.
    /// </summary>
    private static DisconnectedResourceSet ResourceSet(IEnumerable<Guid> resourceIds) { return new DisconnectedResourceSet(new DirectlyPreparedResourceSet(new WithDescendantsPreparedResourceSet(resourceIds).Resources, Enumerable.Empty<Resource>())); }

    /// <summary>
    /// Excludes any invalid resources from the operation so that content can be pasted even if some resources cannot be pasted
    /// </summary>
    public IReadOnlyCollection<Resource> ExcludeInvalidResourcesForDestination(Resource destination, DisconnectedResourceSet resourceSet)
    {
      // Returns the removed resources, not the remaining ones; the set itself is changed in place.
      var excludedResourceIds = FindInvalidResourceIdsForDestination(destination, resourceSet);
      return resourceSet.RemoveWhere(r => excludedResourceIds.Contains(r.Id)).ToList();
    }

    /// <summary>
    /// Materialising into a HashSet runs the lazy walk once and makes the Contains test in
    /// RemoveWhere a hash lookup.
    /// </summary>
    private HashSet<Guid> FindInvalidResourceIdsForDestination(Resource destination, DisconnectedResourceSet resourceSet) { return FindInvalidResourceIdsForDestination(destination, resourceSet.RootResources, destination.AncestryProperties).ToHashSet(); }

    /// <summary>
    /// Each item is checked against its would-be ancestry, nearest first: pasting A with child B
    /// into D whose ancestry is R checks A against [D, R], then B against [A, D, R].
    /// </summary>
    private IEnumerable<Guid> FindInvalidResourceIdsForDestination(Resource parent, IEnumerable<DisconnectedResourceItem<Resource>> resources, IEnumerable<ResourceProperties> ascendants)
    {
      foreach (var resource in resources)
      {
        var source = ascendants.Prepend(parent.Properties);
        // An invalid item's id is yielded and its subtree is not searched, so descendants of an
        // excluded item are not listed separately.
        if (!resourceTypeInfoManager.CanBeChildOf(resource.Resource.Properties, source))
        {
          yield return resource.Id;
        }
        else
        {
          foreach (var id in FindInvalidResourceIdsForDestination(resource.Resource, resource.Children, source.Prepend(resource.Resource.Properties))) yield return id;
        }
      }
    }

    // lets us paste resources that the user can view in a tree but cannot access because they have been purged.
    private List<Guid> ResourcesThatExist(IEnumerable<Guid> resourceIds) => resourceIds.Where(resourceService.ResourceExists).ToList();

    /// <summary>
    /// Conflicts are computed from the ids against the destination and only their properties are
    /// returned for display.
    /// </summary>
    private static List<ResourceProperties> GetConflictingResources(Resource destination, IEnumerable<Guid> resourceIds) { return ResourceCollectionOperations.GetConflicts(resourceIds, destination).Select(r => r.Properties).ToList(); }

    private bool CanBeCut(ResourceProperties resourceProperties, User user) { return CanBeCopied(resourceProperties) && CanManageResource(resourceProperties, user); }

    private bool CanBeCopied(ResourceProperties resourceProperties) => resourceProperties != null && resourceTypeInfoManager.GetTypeInfo(resourceProperties.ResourceType).CanBePasted;

    /// <summary>
    /// If the restricted-management feature is licensed, only support users pass the first test;
    /// otherwise that test always passes, and the security service must still allow management
    /// either way.
    /// </summary>
    private bool CanManageResource(ResourceProperties resourceProperties, User user) => (user.IsSupport || !licensedFeaturesProvider.IsLicensed("Feature.RestrictedResourceManagement")) && securityService.CanManageResources(resourceProperties, user);
  }
}
