/*
 * Static helpers for resource ids, paths and folder membership. An id change is spread by scanning
 * every given resource's pointers for the old id and redirecting them. A relative path is built by
 * dropping the shared leading segments of two paths, then emitting one parent marker per leftover
 * source segment, followed by the leftover target segments. ResolveRelativePath turns such a path
 * back into an absolute one with a stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
    public static class ResourceHelper
    {
        public static void UpdateIdAndReferences(IEnumerable<Resource> resources, Resource resource, Guid newId)
        {
            // The old id is read before it is overwritten, because references are found by it.
            var oldId = resource.Id;

            resource.Id = newId;

            UpdateAllReferences(resources, oldId, newId);
        }

        public static void UpdateAllReferences(IEnumerable<Resource> resources, Guid oldId, ResourceProperties newResource)
        {
            // Redirects to in-memory properties; the other overload redirects to a persisted id.
            foreach (var resourcePointer in resources.GetResourcePointersTo(oldId))
                resourcePointer.RedirectToResource(newResource);
        }

        public static void UpdateAllReferences(IEnumerable<Resource> resources, Guid oldId, Guid newId)
        {
            foreach (var resourcePointer in resources.GetResourcePointersTo(oldId))
                resourcePointer.RedirectToPersistedResource(newId);
        }

        private static IEnumerable<IResourcePointer> GetResourcePointersTo(this IEnumerable<Resource> resources, Guid oldId)
        {
            // Pointers from every given resource are flattened and filtered by their target Id.
            return resources.SelectMany(r => r.GetResourcePointers())
                .Where(r => r.Id == oldId);
        }

        public static IEnumerable<string> GetRelativePath(Resource fromResource, Resource toResource)
        {
            using (new SystemUserContext())
            {
                // Only fromResource's ancestors are compared, so the path starts at its container:
                // with reversed ancestries X,Y and X,Z and target key N, the result is .., Z, N.
                return GetRelativePath(fromResource.AncestryProperties.Reverse().Select(p => p.NameConflictKey), toResource.AncestryProperties.Reverse().Select(p => p.NameConflictKey), () => "..")
                    .Append(toResource.NameConflictKey);
            }
        }

        public static IEnumerable<string> GetRelativePath(string fromFolderPath, string toFolderPath, string name)
        {
            // An empty folder path gives no segments, and a null name is appended as an empty
            // string.
            return GetRelativePath(SplitPath(fromFolderPath), SplitPath(toFolderPath), () => "..")
                .Append(name ?? string.Empty);
        }

        public static IEnumerable<T> GetRelativePath<T>(IEnumerable<T> fromPath, IEnumerable<T> toPath, Func<T> getParentItem)
        {
            using (var from = fromPath.GetEnumerator())
            using (var to = toPath.GetEnumerator())
            {
                bool fromHasNext, toHasNext;

                // Both enumerators advance together until one ends or their items differ, leaving
                // Current on the first unmatched item: from A,B,C to A,D stops at B and D,
                // yielding .., .., D.
                do
                {
                    fromHasNext = from.MoveNext();
                    toHasNext = to.MoveNext();
                }
                while (fromHasNext && toHasNext && Equals(from.Current, to.Current));

                // The unmatched item already current counts, so every remaining source item
                // becomes one parent marker.
                if (fromHasNext)
                    do yield return getParentItem(); while (from.MoveNext());

                if (toHasNext)
                    do yield return to.Current; while (to.MoveNext());
            }
        }

        public static IEnumerable<T> ResolveRelativePath<T>(IEnumerable<T> fromPath, IEnumerable<T> toRelativePath, Func<T, bool> isParentItem)
        {
            // The last segment ends up on top, and a stack enumerates newest first, hence the
            // Reverse at the end.
            var absolutePath = new Stack<T>(fromPath);

            if (absolutePath.Any(isParentItem))
                throw new ArgumentException("fromPath cannot be a relative path", nameof(fromPath));

            foreach (var item in toRelativePath)
            {
                if (isParentItem(item))
                {
                    // A parent marker at the root is ignored rather than failing: from A,B with
                    // .., .., .., C gives just C.
                    if (absolutePath.Any())
                        absolutePath.Pop();
                }
                else
                    absolutePath.Push(item);
            }

            return absolutePath.Reverse();
        }

        private static string[] SplitPath(string path) =>
            path.IsNotEmpty() ? path.Split(@"\") : Array.Empty<string>();

        internal static void GenerateNewEmbeddedResourceIds(this Resource resource)
        {
            // Each writable embedded resource gets a fresh random id; null entries are skipped.
            foreach (var r in resource.GetEmbeddedReferences(true)
                .Select(rr => rr.ResourceForWrite)
                .NotNull())
                r.Id = Guid.NewGuid();
        }

        public static bool IsInPersonalFolder(this Resource resource)
        {
            var resourceOrganizationResolver = new ResourceOrganizationResolver(PolicyAccess.Instance, PersistenceSettings.Manager);

            // Falls back to the current organization when none resolves from the resource; if
            // there is neither, the result is false.
            var organization = resourceOrganizationResolver.Organization(resource.Properties) ?? GarmeFen.Core.Security.Organization.Current;

            // The id list includes the resource itself, so the personal folders folder counts as
            // inside.
            return organization != null && AncestorIds(resource.Properties).Any(id => id == organization.PersonalFoldersFolder.Id);
        }

        public static bool NotInOtherPersonalFolders(this ResourceProperties resourceProperties, SecurityPrincipal principal)
        {
            // System resources pass without any folder check.
            if (resourceProperties.SystemResource) return true;

            var organization = resourceProperties.Policy.Value.Organization.Value;
            var otherPersonalFolderId = PersonalFolderId(principal, organization.TypedId);
            var publicFolderId = organization.PublicFolder.Id;

            // True when the resource or an ancestor is either the principal's personal folder in
            // that organization or the organization's public folder.
            return AncestorIds(resourceProperties).Any(id => id == otherPersonalFolderId || id == publicFolderId);
        }

        private static IReadOnlyList<Guid> AncestorIds(ResourceProperties resourceProperties) => 
            resourceProperties.AncestryProperties.Select(r => r.Id).Append(resourceProperties.Id).ToList();

        private static Guid PersonalFolderId(SecurityPrincipal principal, OrganizationId organizationId)
        {
            // Guid.Empty stands for no profile, or no personal folder in that organization.
            if (!principal.HasProfile) return Guid.Empty;

            var personalFolderId = principal.Profile.GetPersonalFolder(organizationId)?.Id;

            return personalFolderId ?? Guid.Empty;
        }

    }
}
