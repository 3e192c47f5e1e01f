/*
 * Builds the node lists and search results that a resource explorer shows for one organization and
 * user profile: the public folder, personal folders, favorites, tree-shaped search and flat
 * search. Query results pass through FilterAndOrderProperties, which drops null, inaccessible and
 * hidden resources and sorts them by the parent type's child order and then by name. Tree search
 * turns each matching resource into a one-element chain and merges the chains into
 * ResourceExplorerNode lists with BuildTree. Flat search gathers ResourceProperties from
 * SearchWithTags or SearchWithoutTags and hands them to BuildSearchResult. Favorite and tree
 * search lists are cut at the tree view child limit, and a search placeholder node takes the place
 * of the overflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.TreeViews;
using GarmeFen.Portal.Helpers.Branding;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Models.ResourceExplorer
{
    [InstancePerDependency(As = new[] { typeof(IResourceExplorerPresenter) })]
    public partial class ResourceExplorerPresenter : IResourceExplorerPresenter
    {
        // Used for root, child and descendant queries and for search, all made on behalf of the
        // current user.
        private readonly IUserResourceService m_resourceService;
        // Resolves favorite ids without the user's own checks. Those results then go through
        // FilterAndOrderProperties, so CanAccess and IsVisible still decide what is shown.
        private readonly IInsecureResourceService m_systemUserResourceService;
        private readonly IResourceTypeInfoManager m_typeInfoManager;
        private readonly IResourceReferenceViewModelFactory m_viewModelFactory;
        private readonly IContentUrlResolver m_contentUrlResolver;
        // Maximum number of entries per tree level. AppendSearchNodeIfTooManyResults uses it
        // directly as a number, both for Take and for the count comparison.
        private readonly TreeViewChildLimit m_treeViewChildLimit;
        private readonly Organization m_organization;
        private readonly Profile m_profile;
        private readonly IResourceVisibilityFilters m_resourceVisibilityFilters;
        private readonly IBrandingFolderProvider m_brandingFolderProvider;
        private readonly FullTextIndexEnabled m_fullTextIndexEnabled;
        private readonly ITagsInfoProvider m_tagsInfoProvider;
        private readonly IResourceViewIndex m_resourceViewIndex;

        // Resource type given to the placeholder node that SearchNode creates when a level has
        // more results than the tree may show.
        internal const string SearchNodeType = "search";

        public ResourceExplorerPresenter(IUserResourceService resourceService, IInsecureResourceService systemUserResourceService, IResourceTypeInfoManager typeInfoManager, IResourceReferenceViewModelFactory viewModelFactory, IContentUrlResolver contentUrlResolver, TreeViewChildLimit treeViewChildLimit, Organization organization, Profile profile, IResourceVisibilityFilters resourceVisibilityFilters, IBrandingFolderProvider brandingFolderProvider, FullTextIndexEnabled fullTextIndexEnabled, ITagsInfoProvider tagsInfoProvider, IResourceViewIndex resourceViewIndex)
        {
            m_resourceService = resourceService;
            m_systemUserResourceService = systemUserResourceService;
            m_typeInfoManager = typeInfoManager;
            m_viewModelFactory = viewModelFactory;
            m_contentUrlResolver = contentUrlResolver;
            m_treeViewChildLimit = treeViewChildLimit;
            m_organization = organization;
            m_profile = profile;
            m_resourceVisibilityFilters = resourceVisibilityFilters;
            m_brandingFolderProvider = brandingFolderProvider;
            m_fullTextIndexEnabled = fullTextIndexEnabled;
            m_tagsInfoProvider = tagsInfoProvider;
            m_resourceViewIndex = resourceViewIndex;
        }

        // Returns a single node for the public folder with its children already loaded.
        // HasChildren is set from the loaded list, so an empty public folder shows no expander.
        public IEnumerable<ResourceExplorerNode> PublicNodes()
        {
            var public_Folder_Node = Node(m_viewModelFactory.Create(m_organization.PublicFolder.Properties));

            public_Folder_Node.Children = Children(m_organization.PublicFolderReference.Id).ToList();

            public_Folder_Node.Resource.HasChildren = public_Folder_Node.Children.Any();

            return public_Folder_Node.ToEnumerable();
        }

        // Lists the children of the organization's folder that holds personal folders.
        public IEnumerable<ResourceExplorerNode> PersonalFolders()
        {
            return Children(m_organization.PersonalFoldersId);
        }

        // Builds a virtual "favorites" container whose children are the user's favorites, already
        // trimmed by FavoriteNodes.
        private ResourceExplorerNode FavoritesNode()
        {
            var node = new ResourceExplorerNode(new ResourceReferenceViewModel
            {
                ResourceType = "favorites",
                Name = TreeViewText.Label_Favorites,
                Description = TreeViewText.Tooltip_Favorites,
                IconUrl = m_contentUrlResolver.Create(PortalContent.Pages_Images_Star_svg),
                IconName = IconNames.Star,
            })
            {
                IsVirtual = true,
            };

            node.Children = FavoriteNodes().ToList();

            return node;
        }

        // Each favorite becomes a virtual node. The nodes keep the access, visibility and ordering
        // rules of FilterAndOrderProperties, and at most the tree view child limit of them is
        // shown before a search node is appended.
        public IEnumerable<ResourceExplorerNode> FavoriteNodes()
        {
            var results = FilterAndOrderProperties(FavoriteProperties())
                        .Select(favoriteProperties =>
                        {
                            var resourceViewModel = m_viewModelFactory.Create(favoriteProperties);

                            resourceViewModel.HasChildren = FavoriteHasChildren(favoriteProperties);

                            return new ResourceExplorerNode(resourceViewModel)
                            {
                                IsVirtual = true
                            };
                        });

            return AppendSearchNodeIfTooManyResults(results);
        }

        // Reports children only for container types when the profile uses the new UI. In every
        // other case it returns false, so the node cannot be expanded, and the stored HasChildren
        // value is ignored.
        private bool? FavoriteHasChildren(ResourceProperties favoriteProperties)
        {
            if (!m_profile.GetOptions(m_organization.TypedId).IsUsingNewUI() ||
                !m_typeInfoManager.GetTypeInfo(favoriteProperties.ResourceType).IsContainer)
            {
                return false;
            }

            return favoriteProperties.HasChildren;
        }

        // Favorites whose id no longer resolves to properties are dropped by NotNull, so stale
        // favorites disappear instead of producing empty nodes.
        private IEnumerable<ResourceProperties> FavoriteProperties()
        {
            return m_profile
                    .GetOptions(m_organization.TypedId)
                    .Favorites
                    .Select(f => m_systemUserResourceService.GetResourceProperties(f.Id))
                    .NotNull();
        }

        // A null parent stands for the top of the tree. It returns the public, organization
        // personal, system content and personal root folders instead of searching children.
        private IEnumerable<ResourceProperties> ChildResourceProperties(Guid? parentId)
        {
            if (parentId is null)
            {
                var rootProperties = m_resourceService.GetRootResourceProperties(m_organization,
                        IncludeRootFolders.Public | IncludeRootFolders.OrganizationPersonal | IncludeRootFolders.SystemContent | IncludeRootFolders.Personal);

                return rootProperties;
            }

            var childProperties = m_resourceService.SearchChildResourceProperties(parentId.Value);

            return childProperties;
        }

        // The root ids are materialized once, because TreeSearchResults reads them both for its
        // empty check and for the per-root search.
        public IEnumerable<ResourceExplorerNode> Search(string searchExpression,
                                                        IEnumerable<Guid> searchRootResourceIds)
        {
            var results = TreeSearchResults(searchExpression, searchRootResourceIds.ToArray());

            return AppendSearchNodeIfTooManyResults(results);
        }

        private IEnumerable<ResourceExplorerNode> TreeSearchResults(string searchExpression,
                                                                    IReadOnlyList<Guid> rootIds)
        {
            // With no roots selected, the whole resource tree is searched from a null parent.
            if (rootIds.None())
            {
                // the root of the resource tree
                var siteResults = TreeSearch(parentId: null, searchExpression);

                return siteResults;
            }

            // Each root contributes every node of its search tree. Roots that yield
            // nothing contribute no nodes.
            var results =
                rootIds
                .SelectMany(id => TreeSearch(id, searchExpression))
                .NotNull();

            return results;
        }

        // Each match becomes a one-element chain, so BuildTree yields a flat list with duplicates
        // merged by ResourceId. When nothing matches under a given parent, the parent alone is
        // returned. With a null parent and no matches, the result is empty.
        private IEnumerable<ResourceExplorerNode> TreeSearch(Guid? parentId, string searchExpression)
        {
            var chains = FindResourcePropertiesForTree(parentId, searchExpression)
                        .Select(p => (IReadOnlyList<ResourceReferenceViewModel>)new[] { m_viewModelFactory.Create(p) })
                        .ToList();

            if (chains.None() && parentId.HasValue)
            {
                var parentProperties = m_resourceService.GetResourceProperties(parentId.Value);

                // we didn't find any matches, so add the parent folder by itself
                chains.Add(new[] { m_viewModelFactory.Create(parentProperties) });
            }

            var tree = BuildTree(chains);

            return tree;
        }

        // Returns nothing when the expression yields no search filters, so an empty expression
        // never lists every resource.
        private IEnumerable<ResourceProperties> FindResourcePropertiesForTree(Guid? parentId, string searchExpression)
        {
            var filterGenerator = new SearchFilterGenerator(searchExpression);

            var filters = filterGenerator.Filters.ToArray();

            if (filters.None())
            {
                return Array.Empty<ResourceProperties>();
            }

            var allResults = parentId.HasValue
                ? m_resourceService.SearchDescendantResourceProperties(parentId.Value, filters)
                : m_resourceService.SearchAllResourceProperties(m_organization.TypedId, filters);

            // After the service query, each name must also contain every text search part,
            // ignoring case by the current culture's rules. Example: parts "plan" and "q3" keep
            // "Q3 Plan" but drop "Plan".
            var fixedResults = allResults
                .Where(r => filterGenerator.TextSearchParts.All(s =>
                    r.Name.Value.Contains(s, StringComparison.CurrentCultureIgnoreCase)));

            var filteredResults = FilterAndOrderProperties(fixedResults);

            return filteredResults;
        }

        // Merges chains, each an ordered path of resources from the top down, into a forest of
        // nodes. Each chain is added through AddToTree.
        private static List<ResourceExplorerNode> BuildTree(IEnumerable<IReadOnlyList<ResourceReferenceViewModel>> propertyChains)
        {
            var nodes = new List<ResourceExplorerNode>();

            foreach (var resourceChain in propertyChains)
            {
                AddToTree(nodes, resourceChain);
            }

            return nodes;
        }

        // Places the head of the chain at this level, reusing an existing node with the same
        // ResourceId, then recurses into that node's Children with the rest. Example: chains [A,B]
        // and [A,C] give one A node with children B and C. An empty chain ends the recursion.
        private static void AddToTree(List<ResourceExplorerNode> nodes,
                                      IEnumerable<ResourceReferenceViewModel> resourceChain)
        {
            var resource = resourceChain.FirstOrDefault();

            if (resource is null)
            {
                return;
            }

            var node = nodes.FirstOrDefault(n => n.Resource.ResourceId == resource.ResourceId);

            if (node is null)
            {
                node = new ResourceExplorerNode(resource);

                nodes.Add(node);
            }

            AddToTree(node.Children, resourceChain.Skip(1));
        }

        // All three input sequences are materialized first because they are read more than once
        // below.
        public SearchResult SearchFlat(string searchText,
                                       IEnumerable<string> resourceTypes,
                                       IEnumerable<string> searchTags,
                                       IEnumerable<Guid> searchRootResourceIds,
                                       SearchType searchType,
                                       string filterSearchText,
                                       int searchLimit)
        {
            var searchRoots = searchRootResourceIds.ToArray();
            var tags = searchTags.ToArray();
            var types = resourceTypes.ToArray();

            // If any tag is given, the tag search is used, and the text then narrows the tag
            // matches. Otherwise a plain text and type search runs.
            var results = tags.Any()
                        ? SearchWithTags(searchText, searchRoots, tags, types)
                        : SearchWithoutTags(searchText, searchRoots, types);

            // For container searches with filter text, containers anywhere in the organization
            // whose names match that text are added. DistinctBy keeps the first copy of each Id,
            // so a resource already found above is not listed twice.
            if (searchType == SearchType.Container && filterSearchText.IsNotEmpty())
            {
                results = results.Concat(
                        FindResourcePropertiesForFlat(null, filterSearchText, new ResourceTypeFilter(ContainerResourceTypes()))).DistinctBy(r=>r.Id)
                                .ToArray();
            }

            // When the results already exceed searchLimit, the SearchForTags lookup is skipped and
            // BuildSearchResult receives an empty array.
            var containerIds = results.Count > searchLimit
                ? Array.Empty<string>()
                : SearchForTags(searchType, searchText, filterSearchText, searchRoots);

            return BuildSearchResult(results, containerIds, searchLimit);
        }

        // Callers reach this only with at least one tag, which Aggregate needs because it throws
        // on an empty sequence. The tags are ORed, so a resource with any of them matches.
        private IReadOnlyCollection<ResourceProperties> SearchWithTags(string searchText,
                                                                       IReadOnlyCollection<Guid> searchRootResourceIds,
                                                                       IReadOnlyCollection<string> tags,
                                                                       IReadOnlyCollection<string> types)
        {
            var filters = tags.Select(tag => (ISearchFilter)new TagLikeFilter(tag)).Aggregate(SearchFilter.Or);

            // The tag query runs with empty text, so the search text does not narrow this first
            // step.
            var results = searchRootResourceIds.None()
                ? FindResourcePropertiesForFlat(null, string.Empty, filters).ToArray()
                : searchRootResourceIds
                   .SelectMany(id => FindResourcePropertiesForFlat(id, string.Empty, filters))
                   .ToArray();

            // Adds matching descendants of the top-most tagged containers, so content inside a
            // tagged folder is found even when it has no tag itself.
            var tagMatches = GetChildrenForSearchResults(searchText, types, results);

            var filteredTagMatches = results.Concat(tagMatches);

            // Name or id filtering applies to the tagged resources and to their descendants alike.
            var fixedFilteredTagMatches = FilterNameByCurrentCulture(searchText, filteredTagMatches);

            // The type filter runs last, so tagged containers of other types are dropped even
            // though their children were searched.
            if (types.Any())
            {
                fixedFilteredTagMatches = fixedFilteredTagMatches.Where(r => types.Contains(r.ResourceType));
            }

            return fixedFilteredTagMatches.ToArray();
        }

        // Returns an empty array when no result is a container. A null type filter means
        // descendants of any type qualify.
        private IEnumerable<ResourceProperties> GetChildrenForSearchResults(string searchText,
                                                                            IReadOnlyCollection<string> resourceTypes,
                                                                            IReadOnlyList<ResourceProperties> results)
        {
            var containerResources = GetContainerResources(results);

            if (containerResources.None())
            {
                return Array.Empty<ResourceProperties>();
            }

            var typeFilter = resourceTypes.Any()
                          ? new ResourceTypeFilter(resourceTypes)
                          : null;

            var children =
                containerResources
                   .SelectMany(c => FindResourcePropertiesForFlat(c.Id, searchText, typeFilter));

            return children;
        }

        // Keeps container results whose ancestor chain holds no other result. Example: if folder X
        // and its subfolder Y are both results, Y is removed because its parent X is present, so
        // X's subtree is searched only once.
        private IReadOnlyList<ResourceProperties> GetContainerResources(IReadOnlyList<ResourceProperties> results)
        {
            // Type names are compared ordinally with each ResourceType string.
            var containerTypes = ContainerResourceTypes().Select(t => t.Name).ToHashSet(StringComparer.Ordinal);

            return results.Where(r => containerTypes.Contains(r.ResourceType) && Hierarchy(r)).ToArray();

            // Walks ParentProperties upward and returns false as soon as an ancestor's Id appears
            // among the results. It returns true once an item has no parent.
            bool Hierarchy(ResourceProperties resource)
            {
                if (resource.ParentProperties is not null)
                {
                    return !results.Contains(resource.ParentProperties, (a, b) => a.Id == b.Id)
                        && Hierarchy(resource.ParentProperties);
                }

                return true;
            }
        }

        // With no roots, the whole organization is searched. Otherwise the results of each root
        // are concatenated in the order the roots were given.
        private IReadOnlyCollection<ResourceProperties> SearchWithoutTags(string searchText,
                                                                          IReadOnlyCollection<Guid> searchRootResourceIds,
                                                                          IReadOnlyCollection<string> resourceTypes)
        {
            var typeFilter = resourceTypes.Any()
                          ? new ResourceTypeFilter(resourceTypes)
                          : null;

            if (searchRootResourceIds.None())
            {
                return FindResourcePropertiesForFlat(null, searchText, typeFilter)
                    .ToArray();
            }

            var results =
                from id in searchRootResourceIds
                from child in FindResourcePropertiesForFlat(id, searchText, typeFilter)
                select child;

            return results.ToArray();
        }

        // DistinctBy runs before ToDictionary so that repeated resource types in the selection
        // items cannot cause a duplicate key error. Only types whose type info is marked as a
        // container are kept.
        private IEnumerable<Type> ContainerResourceTypes()
        {
            return
                m_resourceViewIndex.ResourceSelectionItems()
                   .DistinctBy(t => t.ResourceType)
                   .ToDictionary(r => r.ResourceType, r => m_typeInfoManager.GetTypeInfo(r.ResourceType))
                   .Where(r => r.Value.IsContainer)
                   .Keys();
        }

        // Returns empty when there is no filter, no text and no parent, so a blank search never
        // returns the whole organization. A parent with blank text lists all of its descendants.
        private IEnumerable<ResourceProperties> FindResourcePropertiesForFlat(Guid? parentId,
                                                                              string searchText,
                                                                              ISearchFilter filter)
        {
            if (filter is null && string.IsNullOrEmpty(searchText) && parentId is null)
            {
                return Array.Empty<ResourceProperties>();
            }

            // System resources and the branding folder are always excluded from flat search.
            var filters = new List<ISearchFilter>
            {
                new IsSystemResourceFilter(false),
                NotBrandingFolderFilter
            };

            if (filter is not null)
            {
                filters.Add(filter);
            }

            if (searchText.IsNotEmptyOrWhiteSpace())
            {
                ISearchFilter textFilter;

                // Uses the full-text index filter when it is enabled and the plain text filter
                // otherwise.
                if (m_fullTextIndexEnabled)
                {
                    textFilter = new ResourceFullTextIndexFilter(searchText);
                }
                else
                {
                    textFilter = new ResourceTextFilter(searchText);
                }

                // Text that parses as a GUID also matches the resource with that id. The two are
                // ORed, so name matches still count.
                if (Guid.TryParse(searchText.Trim(), out var id))
                {
                    textFilter = SearchFilter.Or(textFilter, new ResourceIdFilter(id));
                }

                filters.Add(textFilter);
            }

            var results = parentId.HasValue
                    ? m_resourceService.SearchDescendantResourceProperties(parentId.Value, filters.ToArray())
                    : m_resourceService.SearchAllResourceProperties(m_organization.TypedId, filters.ToArray());

            // Results are narrowed again on the client by name or id, then passed through the
            // access, visibility and ordering rules.
            var fixedFilteredResults = FilterNameByCurrentCulture(searchText, results);

            var filtered = FilterAndOrderProperties(fixedFilteredResults);

            return filtered;
        }

        // A failed parse leaves guid at Guid.Empty, and then only the name test applies. Empty
        // text matches every name, because Contains returns true for an empty string. The text
        // must not be null, since Trim is called on it.
        private static IEnumerable<ResourceProperties> FilterNameByCurrentCulture(string searchText,
                                                                                  IEnumerable<ResourceProperties> resources)
        {
            Guid.TryParse(searchText.Trim(), out var guid);

            return resources.
                Where(r => (guid != Guid.Empty && r.Id == guid) || r.Name.Value.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
        }

        // Evaluated on every read, so each flat search calls GetOrCreate on the branding folder
        // provider before excluding that folder by its unique id.
        private SearchFilterNot NotBrandingFolderFilter => new SearchFilterNot(new UniqueIdFilter(m_brandingFolderProvider.GetOrCreate().UniqueId));

        // The sequence is lazy: access, visibility and sort run only when the caller enumerates
        // it.
        private IEnumerable<ResourceProperties> FilterAndOrderProperties(IEnumerable<ResourceProperties> resourceProperties)
        {
            return resourceProperties.NotNull()
                                     .Where(CanAccess)
                                     .Where(IsVisible)
                                     .OrderBy(GetOrder)
                                     .ThenBy(rp => rp.Name.Value);
        }

        private bool CanAccess(ResourceProperties properties)
        {
            return m_resourceVisibilityFilters.CanAccess(properties);
        }

        private bool IsVisible(ResourceProperties properties)
        {
            return m_resourceVisibilityFilters.IsVisible(properties);
        }

        // Resources without a parent are ordered by folder rules. Others are ordered by their
        // parent type's ChildTypeOrder for the resource's own type.
        private int GetOrder(ResourceProperties properties)
        {
            var type = (properties.ParentProperties is null ? new FolderTypeInfo() : m_typeInfoManager.GetTypeInfo(properties.ParentProperties.ResourceType)) as ResourceTypeInfo;

            return type.ChildTypeOrder(m_typeInfoManager.GetType(properties.ResourceType));
        }

        // Only limit + 1 items are enumerated. Example: with a limit of 50 and 60 results, 51 are
        // taken, the first 50 are kept and a search node is appended. The same rule is then
        // applied recursively to every child list, including the appended node's.
        private List<ResourceExplorerNode> AppendSearchNodeIfTooManyResults(IEnumerable<ResourceExplorerNode> results)
        {
            var limitedResults = results.Take(m_treeViewChildLimit + 1).ToList();

            var resultsWithSearch = limitedResults.Count > m_treeViewChildLimit
                ? limitedResults.Take(m_treeViewChildLimit).Append(SearchNode()).ToList()
                : limitedResults;

            foreach (var result in resultsWithSearch)
            {
                result.Children = AppendSearchNodeIfTooManyResults(result.Children);
            }

            return resultsWithSearch;
        }

        // The placeholder has HasChildren set to false, so the tree shows it as a leaf.
        private ResourceExplorerNode SearchNode()
        {
            return new ResourceExplorerNode(new ResourceReferenceViewModel
            {
                ResourceType = SearchNodeType,
                Name = FormText.Label_Search,
                Description = FormText.Label_Search,
                IconUrl = m_contentUrlResolver.Create(PortalContent.Images_Sprited_search_svg),
                IconName = IconNames.Search,
                HasChildren = false,
            });
        }

        // Null when the profile has no personal folder in this organization.
        public Guid? PersonalFolderId => m_profile.GetPersonalFolder(m_organization.TypedId)?.Id;

        public Guid PublicFolderId => m_organization.PublicFolderReference.Id;

        public Guid PersonalFoldersFolderId => m_organization.PersonalFoldersId;
    }
}
