/*
 * Builds a resource's path below a root ancestor out of NameConflictKey segments, either as a list
 * or joined with backslashes, reading ancestry under a system user context.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
    public static class ResourcePaths
    {
        public static string BuildRelativeFolderConflictPath(ResourceProperties resourceProperties, ResourceProperties root)
        {
            return BuildRelativeConflictPathList(resourceProperties, root).Join(@"\");
        }

        public static IList<string> BuildRelativeConflictPathList(ResourceProperties resource, ResourceProperties root)
        {
            using (new SystemUserContext())
            {
                // Ancestors are taken until the root's id appears, so the root is excluded; if
                // root is not an ancestor, all ancestors are kept.
                return resource.AncestryProperties
                    .TakeWhile(r => r.Id != root.Id)
                    .Reverse()
                    .Append(resource)
                    .Select(r => r.NameConflictKey)
                    .ToList();
            }
        }
    }
}
