using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.Conflicts;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Moves resources (with what they hold) under a destination; they keep their ids. A name clash with a child already
    /// in the destination is settled by the conflict resolution: folders are merged (their children moved in turn and the
    /// emptied folder deleted) by every Merge* option; other clashes overwrite the existing resource, leave the moved one
    /// where it was (skip), rename it, or put both under a conflict resource; RenameRoot renames the moved roots; Abort
    /// refuses the move when anything clashes.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IMoveResourceTransaction) })]
    public class MoveResourceTransaction : IMoveResourceTransaction
    {
        private readonly IResourceRepository resourceRepository;
        private readonly IInsecureResourceService resourceService;

        public MoveResourceTransaction(IResourceRepository resourceRepository, IInsecureResourceService resourceService)
        {
            this.resourceRepository = resourceRepository;
            this.resourceService = resourceService;
        }

        public void MoveResources(IEnumerable<Guid> resourceIds, Resource destination, ConflictResolution conflictResolution)
        {
            // Resources already in the destination stay where they are.
            var resources = resourceIds.Select(resourceService.GetResourceForWrite).Where(r => r != null && r.ParentId != destination.Id).ToList();
            if (conflictResolution == ConflictResolution.Abort)
            {
                var existingNames = ChildrenByName(destination.Id).Keys;
                var clashes = resources.Where(r => existingNames.Contains(r.NameConflictKey) && ResourceCollectionOperations.IsConflictingResource(r)).ToList();
                if (clashes.Any())
                    throw new InvalidClipboardOperationException($"Resources named like {string.Join(", ", clashes.Select(r => r.Name?.Value))} exist under '{destination.Id}'", CoreResourceText.Message_SelectedItemsCannotBePasted);
            }
            Move(resources, destination, conflictResolution, isRoot: true);
        }

        private void Move(IReadOnlyCollection<Resource> resources, Resource destination, ConflictResolution option, bool isRoot)
        {
            var existing = ChildrenByName(destination.Id);
            var names = new HashSet<string>(existing.Keys);
            foreach (var incoming in resources)
            {
                if (!existing.TryGetValue(incoming.NameConflictKey, out var clash))
                {
                    MoveInto(incoming, destination, names);
                    continue;
                }

                var settlement = ResourceClash.Settle(option, isRoot, clash, incoming);
                if (settlement == ResourceClashSettlement.Rename)
                {
                    new SafeResourceRenamer(new CopyOfNameConflictFormatter()).RenameOnConflict(incoming, names);
                    MoveInto(incoming, destination, names);
                }
                else if (settlement == ResourceClashSettlement.MergeFolders)
                {
                    Move(ChildResources(incoming.Id), clash, option, isRoot: false);
                    // Children skipped by the merge stay in the folder, which then stays where it was.
                    if (!ChildResources(incoming.Id).Any()) resourceRepository.Delete(incoming);
                }
                else if (settlement == ResourceClashSettlement.Conflict)
                {
                    var conflict = new ConflictResource
                    {
                        Name = clash.Name,
                        OriginalResource = new PersistedObjectReference<Resource>(clash.Id),
                        IncomingResource = new PersistedObjectReference<Resource>(incoming.Id),
                    };
                    conflict.Properties.Parent = new PersistedObjectReference<Resource>(destination.Id);
                    resourceRepository.Create(conflict);
                    resourceRepository.SystemMove(clash, conflict);
                    resourceRepository.SystemMove(incoming, conflict);
                }
                else if (settlement == ResourceClashSettlement.Overwrite)
                {
                    // MergeAndOverwrite (and types pasted over without a conflict): the existing resource makes way.
                    resourceRepository.Delete(clash);
                    MoveInto(incoming, destination, names);
                }
            }
        }

        private void MoveInto(Resource resource, Resource destination, ISet<string> names)
        {
            resourceRepository.SystemMove(resource, destination);
            names.Add(resource.NameConflictKey);
        }

        private List<Resource> ChildResources(Guid parentId)
        {
            using (new SystemUserContext())
                return resourceService.SearchChildResources(parentId).Select(r => resourceService.GetResourceForWrite(r.Id)).ToList();
        }

        private Dictionary<string, Resource> ChildrenByName(Guid parentId) => ChildResources(parentId).GroupBy(r => r.NameConflictKey).ToDictionary(g => g.Key, g => g.First());
    }
}
