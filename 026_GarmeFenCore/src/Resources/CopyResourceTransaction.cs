/*
 * Copies a resource tree in two phases. First, PlanChildren walks the incoming items against each
 * destination level and records, without writing anything, the new ids, the resources to create,
 * delete or wrap in conflicts, and the names that clash. Process then checks Abort and rewrites
 * ids, parents and references from that plan. Only after that does it write to the repository, in
 * a fixed order: deletes, conflicts, creates, then saves for the resources the post handler asks
 * for. The plan's OldToNew map is shared by every step and is returned to the caller.
 */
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
    /// Copies a disconnected resource set under a destination: every copied resource gets a new id, references between
    /// the copied resources (and uniques, through the unique remapper) follow the new ids, sensitive info is cleaned and
    /// the import/paste handlers run before and after the resources are stored. A name clash with a child already in the
    /// destination is settled by the conflict resolution: folders are merged (their children compared in turn) by every
    /// Merge* option; other clashes overwrite, skip, rename or become a conflict resource; RenameRoot renames the copied
    /// roots; Abort refuses the copy when anything clashes.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(ICopyResourceTransaction) })]
    public class CopyResourceTransaction : ICopyResourceTransaction
    {
        private readonly IResourceRepository resourceRepository;
        private readonly IInsecureResourceService resourceService;
        private readonly ISensitiveInfoCleaner sensitiveInfoCleaner;
        private readonly IResourceImportOrPasteHandler importOrPasteHandler;
        private readonly IResourceShouldBeCopied resourceShouldBeCopied;
        private readonly IUniqueRemapper uniqueRemapper;

        // Both trailing services are optional: without a filter every item is copied, and without
        // a remapper uniques are left as they are.
        public CopyResourceTransaction(IResourceRepository resourceRepository, IInsecureResourceService resourceService, ISensitiveInfoCleaner sensitiveInfoCleaner, IResourceImportOrPasteHandler importOrPasteHandler, IResourceShouldBeCopied resourceShouldBeCopied = null, IUniqueRemapper uniqueRemapper = null)
        {
            this.resourceRepository = resourceRepository;
            this.resourceService = resourceService;
            this.sensitiveInfoCleaner = sensitiveInfoCleaner;
            this.importOrPasteHandler = importOrPasteHandler;
            this.resourceShouldBeCopied = resourceShouldBeCopied;
            this.uniqueRemapper = uniqueRemapper;
        }

        public CopyResourceResult Process(DisconnectedResourceSet resourceSet, Resource destination, ConflictResolution pasteOption)
        {
            var plan = new Plan();
            // Roots are filtered before planning, and merged folders and created subtrees apply
            // the same filter to their children.
            PlanChildren(resourceSet.RootResources.Where(ShouldBeCopied).ToList(), destination.Id, pasteOption, plan, isRoot: true);
            // Checked before any id changes or writes, so an aborted copy leaves the repository
            // untouched.
            if (pasteOption == ConflictResolution.Abort && plan.Clashes.Any())
                throw new InvalidClipboardOperationException($"Resources named like {string.Join(", ", plan.Clashes)} exist under '{destination.Id}'", CoreResourceText.Message_SelectedItemsCannotBePasted);

            foreach (var (resource, parentId) in plan.Creates)
            {
                // Ids change only now; every planned resource has an entry in OldToNew because
                // Create recorded it.
                resource.Id = plan.OldToNew[resource.Id];
                resource.Properties.Parent = new PersistedObjectReference<Resource>(parentId);
            }
            var created = plan.Creates.Select(c => c.Resource).ToList();
            foreach (var resource in created)
            {
                // Every reference, including nested ones, that points at a resource of the copied
                // set is redirected, either to its new copy or to the existing resource it was
                // merged into or skipped for. References to anything else keep their target.
                // ToList takes the references before any are redirected.
                foreach (var reference in resource.GetPersistedReferences(recursive: true).Where(r => plan.OldToNew.ContainsKey(r.Id)).ToList())
                    reference.RedirectToPersistedResource(plan.OldToNew[reference.Id]);
                uniqueRemapper?.Remap(plan.OldToNew, resource);
                sensitiveInfoCleaner.Clean(resource);
                importOrPasteHandler.OnPreImportOrPaste(resource, PasteSource.Copy, destination);
            }

            // Overwritten resources are deleted before anything is created under the destination.
            plan.Deletes.ForEach(resourceRepository.Delete);
            foreach (var (conflict, existing) in plan.Conflicts)
            {
                // The conflict resource is created first and the existing resource is then moved
                // under it; the incoming copy lands beneath it with the creates that follow.
                resourceRepository.Create(conflict);
                resourceRepository.SystemMove(existing, conflict);
            }
            // Creates keep the planning order, in which a parent always comes before its children
            // because Create records an item before it recurses.
            created.ForEach(resourceRepository.Create);
            // Only resources whose post handler returns true are saved again, and ToList finishes
            // all the handler calls before any save.
            foreach (var resource in created.Where(r => importOrPasteHandler.OnPostImportOrPaste(r, PasteSource.Copy, pasteOption)).ToList())
                resourceRepository.SystemSave(resource);

            return new CopyResourceResult(new DirectlyPreparedResourceSet(created, Enumerable.Empty<Resource>()), plan.OldToNew);
        }

        private bool ShouldBeCopied(DisconnectedResourceItem<Resource> item) => resourceShouldBeCopied?.ShouldBeCopied(item) ?? true;

        private void PlanChildren(IReadOnlyCollection<DisconnectedResourceItem<Resource>> items, Guid parentId, ConflictResolution option, Plan plan, bool isRoot)
        {
            Dictionary<string, Resource> existing;
            using (new SystemUserContext())
            {
                // A parent created by this plan has no stored children yet, so nothing can clash
                // there and the search is skipped. When several existing children share a conflict
                // key, only the first is kept.
                existing = plan.NewParents.Contains(parentId)
                    ? new Dictionary<string, Resource>()
                    : resourceService.SearchChildResources(parentId).GroupBy(r => r.NameConflictKey).ToDictionary(g => g.Key, g => g.First());
            }
            // Starts from the existing names and grows with each planned create, so a rename
            // avoids both stored names and names given earlier in this loop.
            var names = new HashSet<string>(existing.Keys);

            foreach (var item in items)
            {
                var incoming = item.Resource;
                if (!existing.TryGetValue(incoming.NameConflictKey, out var clash))
                {
                    Create(item, parentId, option, plan, names);
                    continue;
                }
                // Only the names of incoming conflicting resources are gathered, and only these
                // make Abort throw.
                if (ResourceCollectionOperations.IsConflictingResource(incoming)) plan.Clashes.Add(incoming.Name?.Value);

                // The settlement depends on the option, on whether this is the top level, and on
                // both the existing and the incoming resource.
                var settlement = ResourceClash.Settle(option, isRoot, clash, incoming);
                if (settlement == ResourceClashSettlement.Rename)
                {
                    // Renames the incoming resource in place against the names seen so far, then
                    // copies it as if it had not clashed.
                    new SafeResourceRenamer(new CopyOfNameConflictFormatter()).RenameOnConflict(incoming, names);
                    Create(item, parentId, option, plan, names);
                }
                else if (settlement == ResourceClashSettlement.MergeFolders)
                {
                    // GoDeeper: the existing folder takes the incoming one's place; its children are compared in turn.
                    plan.OldToNew[incoming.Id] = clash.Id;
                    // No new parent is made: the children are planned against the existing
                    // folder's stored children.
                    PlanChildren(item.Children.Where(ShouldBeCopied).ToList(), clash.Id, option, plan, isRoot: false);
                }
                else if (settlement == ResourceClashSettlement.Skip)
                {
                    // Nothing is copied, and references to the skipped resource now lead to the
                    // one already there.
                    plan.OldToNew[incoming.Id] = clash.Id;
                }
                else if (settlement == ResourceClashSettlement.Conflict)
                {
                    var conflict = new ConflictResource
                    {
                        Name = clash.Name,
                        OriginalResource = new PersistedObjectReference<Resource>(clash.Id),
                    };
                    conflict.Properties.Parent = new PersistedObjectReference<Resource>(parentId);
                    plan.Conflicts.Add((conflict, clash));
                    plan.NewParents.Add(conflict.Id);
                    Create(item, conflict.Id, option, plan, names);
                    // Set after Create because the incoming copy's new id exists only once Create
                    // has recorded it.
                    conflict.IncomingResource = new PersistedObjectReference<Resource>(plan.OldToNew[incoming.Id]);
                }
                else
                {
                    // MergeAndOverwrite (and types pasted over without a conflict): the existing resource makes way.
                    plan.Deletes.Add(clash);
                    Create(item, parentId, option, plan, names);
                }
            }
        }

        private void Create(DisconnectedResourceItem<Resource> item, Guid parentId, ConflictResolution option, Plan plan, ISet<string> names)
        {
            // The whole subtree below a created item is created too, without comparing names,
            // because a new parent has no stored children to clash with; each child level starts
            // its own empty name set.
            var newId = Guid.NewGuid();
            plan.OldToNew[item.Id] = newId;
            plan.NewParents.Add(newId);
            plan.Creates.Add((item.Resource, parentId));
            names.Add(item.Resource.NameConflictKey);
            foreach (var child in item.Children.Where(ShouldBeCopied))
                Create(child, newId, option, plan, new HashSet<string>());
        }

        // Holds the state collected during one Process call; nothing in it reaches the repository
        // until planning is complete.
        private class Plan
        {
            public Dictionary<Guid, Guid> OldToNew { get; } = new Dictionary<Guid, Guid>();
            public HashSet<Guid> NewParents { get; } = new HashSet<Guid>();
            public List<(Resource Resource, Guid ParentId)> Creates { get; } = new List<(Resource, Guid)>();
            public List<Resource> Deletes { get; } = new List<Resource>();
            public List<(ConflictResource Conflict, Resource Existing)> Conflicts { get; } = new List<(ConflictResource, Resource)>();
            public List<string> Clashes { get; } = new List<string>();
        }
    }
}
