using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.History.Checkpoints;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources.History
{
    /// <summary>
    /// A resource's history and checkpoints as one user may see them: each call reads the history
    /// persistence and keeps only the versions the user may open.
    /// </summary>
    [SingleInstance]
    public class ResourceHistoryRepository
    {
        private readonly IResourceHistoryPersistence _persistence;
        private readonly ISecurityService _security;

        public ResourceHistoryRepository(IResourceHistoryPersistence persistence, ISecurityService security)
        {
            _persistence = persistence;
            _security = security;
        }

        public bool ResourceExists(Guid resourceId) => _persistence.GetLastKnownResourceProperties(resourceId) != null;

        public ResourceProperties GetLastKnownResourceProperties(Guid resourceId, User user)
            => Visible(_persistence.GetLastKnownResourceProperties(resourceId), user);

        public IReadOnlyCollection<ResourceProperties> AvailableVersions(Guid resourceId, User user)
            => Visible(_persistence.ResourceHistory(resourceId), user);

        public IReadOnlyCollection<ResourceProperties> ResourceAndDescendantsHistory(Guid resourceId, User user)
            => Visible(_persistence.ResourceAndDescendantsHistory(resourceId), user);

        public IReadOnlyCollection<DeletedResourceHistoryInfo> DeletedResourceHistoryProperties(Guid resourceId, User user)
            => _persistence.ResourceAndDescendantDeletions(resourceId).Where(d => CanOpen(d.Resource?.Properties, user)).ToList();

        public T GetResourceAt<T>(Guid resourceId, DateTimeOffset asAt, User user) where T : Resource
            => Visible(_persistence.GetResourceAt(resourceId, asAt), user) as T;

        /// <summary>
        /// The resource and its descendants as they stood at asAt. The persistence keeps one history
        /// line, so every version index of a conflict reads the same versions.
        /// </summary>
        public IReadOnlyCollection<ResourceProperties> GetResourceAndDescendantsPropertiesAt(Guid resourceId, DateTimeOffset asAt, VersionIndex versionIndex, User user)
            => Visible(_persistence.GetResourceAndDescendantPropertiesAt(resourceId, asAt), user);

        /// <summary>
        /// The versions of the resource's conflict as it stood at asAt. Final is the resource at asAt. When it is
        /// conflicted, Previous is the version its conflict names (the one an update replaced) and Updated the
        /// version saved next; the persistence keeps one history line, so there is no separate Base (null).
        /// Outside a conflict only Final is given.
        /// </summary>
        public (T Base, T Previous, T Updated, T Final) GetConflictVersions<T>(Guid resourceId, DateTimeOffset asAt, User user) where T : Resource
        {
            var final = GetResourceAt<T>(resourceId, asAt, user);
            var conflictVersion = final?.Properties.Conflict?.ConflictVersion;
            if (conflictVersion == null)
                return (null, null, null, final);

            var versions = AvailableVersions(resourceId, user).Where(v => v.LastSaved != null && v.LastSaved.Value <= asAt).OrderBy(v => v.LastSaved).ToList();
            var previous = versions.LastOrDefault(v => v.LastSaved <= conflictVersion.Value);
            var updated = versions.FirstOrDefault(v => v.LastSaved > conflictVersion.Value);
            return (null,
                previous == null ? null : GetResourceAt<T>(resourceId, previous.LastSaved.Value, user),
                updated == null ? null : GetResourceAt<T>(resourceId, updated.LastSaved.Value, user),
                final);
        }

        public IReadOnlyCollection<CheckpointDetails> GetCheckpoints(ResourceProperties resource, User user)
            => CanOpen(resource, user) ? _persistence.GetCheckpoints(resource) : Array.Empty<CheckpointDetails>();

        public Resource GetResourceFromCheckpoint(CheckpointId checkpointId, Guid resourceId, User user)
            => Visible(_persistence.GetResourceFromCheckpoint(checkpointId.Value, resourceId), user);

        public IReadOnlyCollection<Resource> GetResourceAndDescendantsFromCheckpoint(CheckpointId checkpointId, Guid resourceId, User user)
            => _persistence.GetResourceAndDescendantsFromCheckpoint(checkpointId.Value, resourceId).Where(r => CanOpen(r.Properties, user)).ToList();

        /// <summary>
        /// A checkpoint of the root and everything beneath it as they stand now, made by the user.
        /// </summary>
        public CheckpointDetails CreateCheckpoint(Guid rootResourceId, string name, string description, User user, CheckpointSource source)
        {
            var now = DateTimeOffset.Now;
            var resourceIds = _persistence.GetResourceAndDescendantPropertiesAt(rootResourceId, now).Select(p => p.Id).ToList();
            return _persistence.CreateCheckpoint(rootResourceId, name, description, user.UserId, now, resourceIds, source);
        }

        private bool CanOpen(ResourceProperties properties, User user) => properties != null && _security.CanOpen(properties, user);

        private ResourceProperties Visible(ResourceProperties properties, User user) => CanOpen(properties, user) ? properties : null;

        private Resource Visible(Resource resource, User user) => resource != null && CanOpen(resource.Properties, user) ? resource : null;

        private IReadOnlyCollection<ResourceProperties> Visible(IEnumerable<ResourceProperties> properties, User user)
            => properties.Where(p => CanOpen(p, user)).ToList();
    }
}
