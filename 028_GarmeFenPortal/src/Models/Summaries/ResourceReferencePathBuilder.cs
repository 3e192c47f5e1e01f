/*
 * Builds backslash-separated display paths for a referenced resource from folder names found by
 * walking parent links through the resource service. The absolute path is the folder path plus the
 * item's name, and the collapsed relative path runs from the referencing resource's folder to the
 * item, with any run of leading parent steps shrunk to one ellipsis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;
using Pelvazo.Text;

namespace GarmeFen.Portal.Models.Summaries
{
    public class ResourceReferencePathBuilder
        : IResourceReferencePathBuilder
    {
        private IInsecureResourceService _insecureResourceService;
        private const char Ellipsis = '…';


        public ResourceReferencePathBuilder(IInsecureResourceService insecureResourceService)
        {
            _insecureResourceService = insecureResourceService;
        }
        public string GetAbsolutePath(IResourceReference item)
        {
            var folderPath = GetFolderPath(item);
            // Example: folder A\B and name C give A\B\C; an empty folder path yields the bare
            // name.
            return folderPath.IsNotEmpty()
                ? $"{folderPath}\\{item.Name?.Value}"
                : item.Name?.Value;
        }

        public string GetCollapsedRelativePath(ResourceProperties referencingResource, IResourceReference item)
        {
            var fromPath = GetFolderPath(referencingResource);
            var toPath = GetFolderPath(item);
            return ReplaceParentsWithEllipsis(
                    ResourceHelper.GetRelativePath(fromPath, toPath, item.Name?.Value)
                        .ToList())
                .Join(@"\");
        }

        /// <summary>
        /// Example: parts .., .., X, Y become …, X, Y, which the caller joins as …\X\Y; parts with
        /// no leading .. are returned unchanged.
        /// </summary>
        private static IEnumerable<string> ReplaceParentsWithEllipsis(IReadOnlyList<string> relativePathParts)
        {
            var leadingParents = relativePathParts
                .TakeWhile(p => p == "..")
                .ToList();
            if (!leadingParents.Any())
                return relativePathParts;

            return relativePathParts
                .Skip(leadingParents.Count())
                .Prepend($"{Ellipsis}");
        }

        private string GetFolderPath(IResourceReference item)
        {
            var properties = _insecureResourceService.GetResourceProperties(item.Id);
            return properties != null
                ? GetFolderPath(properties)
                : null;
        }

        /// <summary>
        /// Skip(1) drops the first element Iterate yields, and Reverse flips the order of the
        /// remaining names before they are joined.
        /// </summary>
        private string GetFolderPath(ResourceProperties item)
            => item.Iterate(GetParentProperties)
                .Skip(1)
                .Reverse()
                .Join(@"\", prop => prop.Name.DefaultCultureValue);

        /// <summary>
        /// The parent walk stops at a missing parent or one whose id is Guid.Empty.
        /// </summary>
        private ResourceProperties GetParentProperties(ResourceProperties item)
            => item.Parent != null && item.Parent.Id != Guid.Empty
                ? _insecureResourceService.GetResourceProperties(item.Parent.Id)
                : null;
    }
}
