/*
 * Copies resources from the live resource table into history snapshots stamped with UTC save
 * times, and answers point-in-time, deletion and checkpoint questions from those snapshots. Each
 * public method opens its own context; Snapshot, Fill and Latest take that context, so inserts and
 * reads share one unit of work and one SubmitChanges. Latest picks the newest snapshot at or
 * before a time, breaking ties by the higher history id. The descendant walks go level by level
 * over snapshot ParentIds and skip ids already collected. Checkpoints link to existing snapshot
 * rows rather than copying XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Resource = GarmeFen.Core.Persistence.Sql.Resource;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Resources.History.Checkpoints;
using GarmeFen.Core.Security;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Resource history in the portal database's dbo.ResourceHistory (one row per snapshot of a stored resource),
    /// dbo.DeletedResourceHistory (a deletion, pointing at the last snapshot before it), dbo.Checkpoint and
    /// dbo.CheckpointResourceHistoryLink (a checkpoint names one snapshot of each resource it holds), as 0001_CreateTables
    /// creates them. A resource's descendants at a time are followed through the snapshots' ParentId.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceHistoryPersistence) })]
    public class SqlResourceHistoryPersistence : IResourceHistoryPersistence
    {
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;

        public SqlResourceHistoryPersistence(IDatabaseConfigurationStore databaseConfigurationStore)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
        }

        private PelvazoDBDataContext Context()
        {
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            return new PelvazoDBDataContext(configuration.DbConnectionString);
        }

        public void SnapshotResource(Guid resourceId)
        {
            using var context = Context();
            // Snapshot adds nothing when the resource has no live row, in which case SubmitChanges
            // writes nothing.
            Snapshot(context, resourceId);
            context.SubmitChanges();
        }

        public void UpdateResourceSnapshot(Guid resourceId)
        {
            using var context = Context();
            // Overwrites the newest snapshot in place and refreshes its save time instead of
            // adding another one; a snapshot is added only when none exists yet, and that adds
            // nothing if the live row is gone too.
            var latest = Latest(context, resourceId, DateTime.MaxValue);
            var row = context.Resources.FirstOrDefault(r => r.ResourceId == resourceId);
            if (latest == null || row == null)
            {
                Snapshot(context, resourceId);
            }
            else
            {
                Fill(latest, row, context);
            }
            context.SubmitChanges();
        }

        public IReadOnlyCollection<ResourceProperties> ResourceHistory(Guid resourceId)
        {
            using var context = Context();
            // Oldest first; the history id orders snapshots saved at the same instant.
            return context.ResourceHistories.Where(h => h.ResourceId == resourceId).OrderBy(h => h.SavedTime).ThenBy(h => h.ResourceHistoryId)
                .Select(h => h.ResourceProperties).ToList().Select(Properties).ToList();
        }

        public Resources.Resource GetResourceAt(Guid resourceId, DateTimeOffset asAt)
        {
            using var context = Context();
            // Compared in UTC to match the DateTime.UtcNow stamps that Fill writes.
            var latest = Latest(context, resourceId, asAt.UtcDateTime);
            return latest == null ? null : ResourceXml.Deserialize(latest.XmlSnapshot);
        }

        public IReadOnlyCollection<ResourceProperties> GetResourceAndDescendantPropertiesAt(Guid resourceId, DateTimeOffset asAt)
        {
            var time = asAt.UtcDateTime;
            using var context = Context();
            // A null root means the resource had no snapshot by that time, so the result is empty.
            var root = Latest(context, resourceId, time);
            if (root == null) return Array.Empty<ResourceProperties>();
            var found = new List<ResourceHistory> { root };
            for (var level = new List<Guid> { resourceId }; level.Any();)
            {
                // Copied into a local so the query closure captures this level's list rather than
                // the variable that is reassigned below.
                var parents = level;
                // Candidates are resources with any snapshot under a parent in this level up to
                // the time. Each is reduced to its own latest snapshot, which must still name one
                // of these parents, and it is dropped if it was deleted after that snapshot or
                // already found. Example: C saved under P at t1 and under Q at t2 belongs to P
                // when asked between t1 and t2, but not after t2.
                var children = context.ResourceHistories.Where(h => parents.Contains(h.ParentId) && h.SavedTime <= time)
                    .Select(h => h.ResourceId).Distinct().ToList()
                    .Select(id => Latest(context, id, time))
                    .Where(h => h != null && parents.Contains(h.ParentId) && !DeletedBy(context, h.ResourceId, h.SavedTime, time) && found.All(f => f.ResourceId != h.ResourceId))
                    .ToList();
                found.AddRange(children);
                level = children.Select(h => h.ResourceId).ToList();
            }
            return found.Select(h => Properties(h.ResourceProperties)).ToList();
        }

        public IReadOnlyCollection<ResourceProperties> ResourceAndDescendantsHistory(Guid resourceId)
        {
            using var context = Context();
            // Covers resources that were below it at any time, even if since moved or deleted, and
            // returns all their snapshots oldest first.
            var ids = EverDescendantIds(context, resourceId);
            return context.ResourceHistories.Where(h => ids.Contains(h.ResourceId)).OrderBy(h => h.SavedTime).ThenBy(h => h.ResourceHistoryId)
                .Select(h => h.ResourceProperties).ToList().Select(Properties).ToList();
        }

        public IReadOnlyCollection<DeletedResourceHistoryInfo> ResourceAndDescendantDeletions(Guid resourceId)
        {
            using var context = Context();
            var ids = EverDescendantIds(context, resourceId);
            // Each deletion is joined to the snapshot it points at, so the returned resource is
            // the state just before it was deleted.
            return (from d in context.DeletedResourceHistories
                    join h in context.ResourceHistories on d.PriorResourceHistoryId equals h.ResourceHistoryId
                    where ids.Contains(d.ResourceId)
                    orderby d.DeletedTime
                    select new { h.XmlSnapshot, d.DeletedBy, d.DeletedTime }).ToList()
                .Select(d => new DeletedResourceHistoryInfo(ResourceXml.Deserialize(d.XmlSnapshot), d.DeletedBy, new DateTimeOffset(DateTime.SpecifyKind(d.DeletedTime, DateTimeKind.Utc))))
                .ToList();
        }

        public ResourceProperties GetLastKnownResourceProperties(Guid resourceId)
        {
            using var context = Context();
            var latest = Latest(context, resourceId, DateTime.MaxValue);
            return latest == null ? null : Properties(latest.ResourceProperties);
        }

        public void RecordResourceDeletion(Guid resourceId, string userId)
        {
            using var context = Context();
            var prior = Latest(context, resourceId, DateTime.MaxValue);
            // With no earlier snapshot, one is taken and submitted first so that the deletion can
            // point at its history id, which is only available after SubmitChanges and is read
            // back through Latest.
            if (prior == null)
            {
                Snapshot(context, resourceId);
                context.SubmitChanges();
                prior = Latest(context, resourceId, DateTime.MaxValue);
            }
            // Still null when the live row no longer exists either, and then no deletion is
            // recorded.
            if (prior == null) return;
            context.DeletedResourceHistories.InsertOnSubmit(new DeletedResourceHistory
            {
                PriorResourceHistoryId = prior.ResourceHistoryId,
                ResourceId = resourceId,
                DeletedTime = DateTime.UtcNow,
                DeletedBy = userId,
            });
            context.SubmitChanges();
        }

        public CheckpointDetails CreateCheckpoint(Guid rootResourceId, string name, string description, string createdBy, DateTimeOffset createdTime, IEnumerable<Guid> resourceIds, CheckpointSource source)
        {
            using var context = Context();
            // Duplicate ids are removed so each resource is linked only once.
            var ids = resourceIds.Distinct().ToList();
            // Each resource is held as it stands now: one that has no snapshot yet gets one.
            foreach (var id in ids.Where(id => Latest(context, id, DateTime.MaxValue) == null).ToList()) Snapshot(context, id);
            // Submitted first so the new snapshots exist in the database and are found by the
            // Latest queries below.
            context.SubmitChanges();

            // The modified fields start equal to the created ones.
            var checkpoint = new Checkpoint
            {
                Name = name,
                Description = description,
                CreatedBy = createdBy,
                CreatedTime = createdTime,
                ModifiedBy = createdBy,
                ModifiedTime = createdTime,
                RootResourceId = rootResourceId,
                Source = source.ToString(),
            };
            context.Checkpoints.InsertOnSubmit(checkpoint);
            // Links the newest snapshot of each id at this moment; an id with neither a live row
            // nor any history gets no link.
            foreach (var history in ids.Select(id => Latest(context, id, DateTime.MaxValue)).Where(h => h != null))
                checkpoint.CheckpointResourceHistoryLinks.Add(new CheckpointResourceHistoryLink { ResourceHistoryId = history.ResourceHistoryId });
            // The checkpoint and its links are written in one submit, and Details then reads the
            // checkpoint id produced by that insert.
            context.SubmitChanges();
            return Details(checkpoint);
        }

        public IReadOnlyCollection<CheckpointDetails> GetCheckpoints(ResourceProperties resource)
        {
            using var context = Context();
            // Newest checkpoint first.
            return context.Checkpoints.Where(c => c.RootResourceId == resource.Id).OrderByDescending(c => c.CreatedTime).ToList().Select(Details).ToList();
        }

        public Resources.Resource GetResourceFromCheckpoint(int checkpointId, Guid resourceId)
        {
            using var context = Context();
            // Looks only at snapshots that the checkpoint links to; the result is null when the
            // checkpoint does not hold the resource.
            var xml = CheckpointHistories(context, checkpointId).Where(h => h.ResourceId == resourceId).Select(h => h.XmlSnapshot).FirstOrDefault();
            return xml == null ? null : ResourceXml.Deserialize(xml);
        }

        public IReadOnlyCollection<Resources.Resource> GetResourceAndDescendantsFromCheckpoint(int checkpointId, Guid resourceId)
        {
            using var context = Context();
            // The linked snapshots are loaded once, and the tree is rebuilt in memory from their
            // ParentIds.
            var histories = CheckpointHistories(context, checkpointId).ToList();
            var found = histories.Where(h => h.ResourceId == resourceId).ToList();
            for (var level = found.Select(h => h.ResourceId).ToList(); level.Any();)
            {
                var parents = level;
                // Skipping snapshots already in the result stops the walk if ParentIds form a
                // cycle.
                var children = histories.Where(h => parents.Contains(h.ParentId) && !found.Contains(h)).ToList();
                found.AddRange(children);
                level = children.Select(h => h.ResourceId).ToList();
            }
            return found.Select(h => ResourceXml.Deserialize(h.XmlSnapshot)).ToList();
        }

        // The query is deferred, so callers can add filters before it runs.
        private static IQueryable<ResourceHistory> CheckpointHistories(PelvazoDBDataContext context, int checkpointId) =>
            from l in context.CheckpointResourceHistoryLinks
            join h in context.ResourceHistories on l.ResourceHistoryId equals h.ResourceHistoryId
            where l.CheckpointId == checkpointId
            select h;

        private static void Snapshot(PelvazoDBDataContext context, Guid resourceId)
        {
            // Reads the live row even if it is flagged deleted.
            var row = context.Resources.FirstOrDefault(r => r.ResourceId == resourceId);
            if (row == null) return;
            var history = new ResourceHistory();
            Fill(history, row, context);
            context.ResourceHistories.InsertOnSubmit(history);
        }

        private static void Fill(ResourceHistory history, Resource row, PelvazoDBDataContext context)
        {
            // Copies the live row's XML and properties columns as they stand; the organization is
            // worked out at snapshot time, and the save time is stamped in UTC.
            history.ResourceId = row.ResourceId;
            history.ParentId = row.ParentId;
            history.XmlSnapshot = row.ResourceXml;
            history.ResourceProperties = row.ResourceProperties;
            history.ResourceName = row.ResourceName;
            history.OrganizationId = OrganizationId(context, row);
            history.SavedTime = DateTime.UtcNow;
        }

        /// <summary>The organization whose root policy the resource's root resource has.</summary>
        private static Guid OrganizationId(PelvazoDBDataContext context, Resource row)
        {
            // Climbs ParentId to the topmost reachable ancestor; a missing parent stops the climb
            // at the last row found, and the seen set ends it on a cycle.
            var root = row;
            for (var seen = new HashSet<Guid>(); root.ParentId != Guid.Empty && seen.Add(root.ResourceId);)
            {
                var parentId = root.ParentId;
                var parent = context.Resources.FirstOrDefault(r => r.ResourceId == parentId);
                if (parent == null) break;
                root = parent;
            }
            var policyId = root.PolicyId;
            // Every organization is loaded and matched in memory by root policy id, with
            // Guid.Empty when none matches. Example: G under C under root R with policy X maps to
            // the organization whose RootPolicy is X.
            return context.Organizations.ToList().Select(o => Organization.Deserialize(o.OrganizationXml))
                .FirstOrDefault(o => o?.RootPolicy?.Id == policyId)?.Id ?? Guid.Empty;
        }

        // Passing DateTime.MaxValue as upTo selects the newest snapshot overall.
        private static ResourceHistory Latest(PelvazoDBDataContext context, Guid resourceId, DateTime upTo) =>
            context.ResourceHistories.Where(h => h.ResourceId == resourceId && h.SavedTime <= upTo)
                .OrderByDescending(h => h.SavedTime).ThenByDescending(h => h.ResourceHistoryId).FirstOrDefault();

        /// <summary>Deleted after the snapshot and by the time asked for.</summary>
        private static bool DeletedBy(PelvazoDBDataContext context, Guid resourceId, DateTime snapshotTime, DateTime time) =>
            context.DeletedResourceHistories.Any(d => d.ResourceId == resourceId && d.DeletedTime >= snapshotTime && d.DeletedTime <= time);

        /// <summary>The resource and every resource any of its snapshots placed below it.</summary>
        private static List<Guid> EverDescendantIds(PelvazoDBDataContext context, Guid resourceId)
        {
            // Starts from the resource itself.
            var all = new List<Guid> { resourceId };
            for (var level = all.ToList(); level.Any();)
            {
                var parents = level;
                // Any snapshot that ever named a collected id as its parent counts; ids already
                // collected are skipped so that the loop ends.
                level = context.ResourceHistories.Where(h => parents.Contains(h.ParentId)).Select(h => h.ResourceId).Distinct().ToList()
                    .Where(id => !all.Contains(id)).ToList();
                all.AddRange(level);
            }
            return all;
        }

        private static ResourceProperties Properties(System.Xml.Linq.XElement xml) => xml.Deserialize<ResourceProperties>();

        // A Source string that does not parse as a CheckpointSource is reported as UserGenerated.
        private static CheckpointDetails Details(Checkpoint c) =>
            new CheckpointDetails(new CheckpointId(c.CheckpointId), c.RootResourceId, c.Name, c.Description, c.CreatedBy, c.CreatedTime,
                Enum.TryParse<CheckpointSource>(c.Source, out var source) ? source : CheckpointSource.UserGenerated);
    }
}
