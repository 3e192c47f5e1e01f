/*
 * Serves JSON for choosing and browsing the resources of the current organization, plus one
 * redirect action. All returns a flat list limited by caller-supplied type names. FetchChildren
 * loads a tree one level at a time: with no parent it returns the public and personal root folders
 * with their direct children, and with a parent id it returns that parent's children without their
 * own. Search matches names against an expression and rebuilds a tree from each hit up through its
 * ancestors. Each JSON action returns an empty result when there is no current organization, and
 * sibling order comes from ByTypeAndName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using Pelvazo.Attributes;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(AllowApiUser = true, MicrosoftAppAuth = true, SingleOrganization = true)]
    public class ResourceApiController : Controller
    {
        /// <summary>
        /// Limits tree and search results to folders and analyses; All uses the requested type
        /// names instead of this filter.
        /// </summary>
        private static readonly ResourceTypeFilter ValidResourceType = new(
            [typeof(Folder), typeof(GarmeFen.Resources.CellSets.Analysis)]);

        private readonly IUserResourceService resources;
        private readonly IOrganizationSource organizationSource;
        private readonly IResourceUrlResolver urlResolver;
        private readonly IResourceAncestryService resourceAncestry;

        public ResourceApiController(
            IUserResourceService resources,
            IOrganizationSource organizationSource,
            IResourceUrlResolver urlResolver,
            IResourceAncestryService resourceAncestry)
        {
            this.resources = resources;
            this.organizationSource = organizationSource;
            this.urlResolver = urlResolver;
            this.resourceAncestry = resourceAncestry;
        }

        public JsonNetResult<IEnumerable<ResourceForSelection>> All(string[] resourceTypeNames)
        {
            if (organizationSource.Organization is null)
                return JsonNetResult.CreateClean(Enumerable.Empty<ResourceForSelection>());

            return JsonNetResult.CreateClean(
                resources
                    .SearchAllVisibleResourceProperties(
                        organizationSource.Organization.TypedId,
                        new ResourceTypeFilter(resourceTypeNames))
                    .Select(r => new ResourceForSelection(r.Id, r.Name.ToString(), r.ResourceType, r.FolderPath)));
        }

        public JsonNetResult<TreeResponse> FetchChildren(
            Guid? parentId = null)
        {
            if (organizationSource.Organization is null)
                return JsonNetResult.CreateClean(new TreeResponse([]));

            // A missing parent id means the first request, which asks for the roots.
            var items = parentId.HasValue
                ? GetChildTreeItems(parentId.Value)
                : GetRootTreeItemsAndDirectChildren(organizationSource.Organization);

            return JsonNetResult.CreateClean(new TreeResponse(items));
        }

        /// <summary>
        /// The child function returns nothing, so these nodes carry no children; the client asks
        /// for deeper levels by sending a node's id.
        /// </summary>
        private ResourceTreeItem[] GetChildTreeItems(
            Guid parentId) =>
            ChildResourceProperties(parentId)
                .Select(node => node.AsTreeNode(_ => []))
                .Select(ToResourceTreeItem)
                .ToArray();

        private IEnumerable<ResourceProperties> ChildResourceProperties(
            Guid parentId) =>
            resources
                .SearchChildResourceProperties(parentId, ValidResourceType)
                .OrderBy(r => r, ByTypeAndName.Instance);

        /// <summary>
        /// The child function supplies children only for the root node itself, so each root comes
        /// back with one level filled in and its children stay empty.
        /// </summary>
        private ResourceTreeItem[] GetRootTreeItemsAndDirectChildren(
            Organization organization) =>
            GetPublicAndPersonalFolderProperties(organization)
                .Select(root => root.AsTreeNode(n => n.Id == root.Id
                    ? ChildResourceProperties(n.Id)
                    : []))
                .Select(ToResourceTreeItem)
                .ToArray();

        private IEnumerable<ResourceProperties> GetPublicAndPersonalFolderProperties(
            Organization organization) =>
            resources.GetRootResourceProperties(organization, IncludeRootFolders.Public | IncludeRootFolders.Personal);

        public JsonNetResult<TreeResponse> Search(
            string expression)
        {
            if (organizationSource.Organization is null)
                return JsonNetResult.CreateClean(new TreeResponse([]));

            var searchFilterGenerator = new SearchFilterGenerator(expression);
            // Filters go to the store query, while text parts are checked in memory on the names.
            var filters = searchFilterGenerator.Filters.ToArray();
            var textParts = searchFilterGenerator.TextSearchParts.ToArray();

            // Every text part must occur in the name, ignoring case: with parts "sales" and "q1",
            // "Q1 Sales" passes and "Sales" fails. With no text parts, All is true and every
            // filtered result passes.
            var search = resources
                .SearchAllVisibleResourceProperties(
                    organizationSource.Organization.TypedId, [ValidResourceType, .. filters])
                .Where(r => textParts.All(p => r.Name.Value.Contains(p, StringComparison.OrdinalIgnoreCase)))
                .ToArray();

            // Puts the public folder first; OrderBy is stable, so the other roots keep their
            // order.
            return JsonNetResult.CreateClean(
                new TreeResponse(
                    BuildAncestryTree(organizationSource.Organization, search)
                        .OrderBy(r => r.Id == organizationSource.Organization.PublicFolderReference.Id ? 0 : 1)
                        .ToArray()));
        }

        /// <summary>
        /// Starts from the hits and adds their ancestors, then groups everything by parent id to
        /// turn the flat set into nodes.
        /// </summary>
        private IEnumerable<ResourceTreeItem> BuildAncestryTree(
            Organization organization,
            IReadOnlyList<ResourceProperties> searchResults)
        {
            // ToDictionary throws if two hits share an id.
            var resourcesInTree = searchResults.ToDictionary(p => p.Id);
            foreach (var result in searchResults)
            {
                // The ancestry is trimmed with SkipAfter, based on whether an ancestor's parent is
                // already in the dictionary.
                var ancestry = resourceAncestry
                    .AncestryProperties(result)
                    .SkipAfter(a => resourcesInTree.ContainsKey(a.Parent.Id));

                // Indexer assignment overwrites an ancestor already added through another hit, so
                // it appears once.
                foreach (var ancestor in ancestry)
                    resourcesInTree[ancestor.Id] = ancestor;
            }

            // Resources whose parent is the personal folders container are filed under Guid.Empty,
            // the key read as the top level below.
            var childLookup = resourcesInTree.Values.ToLookup(
                r => r.Parent.Id == organization.PersonalFoldersId ? Guid.Empty : r.Parent.Id)!;

            return childLookup[Guid.Empty]
                .Where(r => r.Id != organization.PersonalFoldersId)
                .Select(r => r.AsTreeNode(
                    p => childLookup[p.Id]
                        .OrderBy(c => c, ByTypeAndName.Instance)!))
                .Select(ToResourceTreeItem);
        }

        /// <summary>
        /// Converts a node and its descendants recursively; an empty child list becomes null, so
        /// leaves are sent with no Children.
        /// </summary>
        private static ResourceTreeItem ToResourceTreeItem(
            TreeNode<ResourceProperties> treeNode)
        {
            var value = treeNode.Value;
            var children = treeNode.Children.NullIfEmpty()?.Select(ToResourceTreeItem).ToArray();

            return new ResourceTreeItem(value.Id, value.Name.ToString(), value.ResourceType, children);
        }

        [PelvazoRoute(EntryPath = true)]
        public void OpenInDataHub(Guid resourceId)
        {
            // Sends the browser to the resource's URL returned by the resolver.
            Response.Redirect(urlResolver.Portal(resourceId));
        }
    }

    [UsedInTypeScript]
    public record ResourceForSelection(Guid Id, string Name, string Type, string Path);

    [UsedInTypeScript]
    public record ResourceTreeItem(Guid Id, string Name, string Type, ResourceTreeItem[]? Children = null);

    class ByTypeAndName : IComparer<ResourceProperties>
    {
        public static ByTypeAndName Instance { get; } = new ByTypeAndName();

        /// <summary>
        /// Folder sorts ahead of any other type; within one type names compare ordinally, so "B"
        /// (66) sorts before "a" (97).
        /// </summary>
        public int Compare(
            ResourceProperties a,
            ResourceProperties b) =>
            a.ResourceType != b.ResourceType
                ? a.ResourceType == "Folder"
                    ? -1 // Folder goes first
                    : 1 // B goes first
                : string.CompareOrdinal(a.Name.ToString(), b.Name.ToString());
    }
}
