/*
 * Answers summary lookups from resource history as it stood at one moment, for one user and
 * conflict version. The first request for an id fetches that resource and its descendants'
 * properties in a single call and builds them into a tree, storing each node under its own id so
 * later lookups inside it need no fetch. Full resources and search metadata are loaded only when
 * needed and kept per id for the life of the instance.
 */
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Utilities;
using System.Xml.Linq;

namespace Pelvazo.Web.Core.Models.Summaries;

public class HistoricalSummaryResourceProvider : ISummaryResourceProvider
{
    private readonly ResourceHistoryRepository _historyRepository;
    private readonly DateTimeOffset _asAt;
    private readonly VersionIndex _conflictVersion;
    private readonly User _user;
    /// <summary>
    /// Tree nodes keyed by their own resource id; an id is present only after a PopulateHistory
    /// call whose result contained it.
    /// </summary>
    private readonly Dictionary<Guid, PropertiesNode> _historicalProperties;
    private readonly Dictionary<Guid, Resource> _historicalResources;
    private readonly Dictionary<Guid, XElement> _historicalSearchMetadata;

    public HistoricalSummaryResourceProvider(
        ResourceHistoryRepository historyRepository,
        DateTimeOffset asAt,
        VersionIndex conflictVersion,
        User user)
    {
        _historyRepository = historyRepository;
        _asAt = asAt;
        _conflictVersion = conflictVersion;
        _user = user;
        _historicalProperties = [];
        _historicalResources = [];
        _historicalSearchMetadata = [];
    }

    public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
    {
        return SearchResources(
            parentResourceId,
            n => n.Children,
            searchFilters);
    }

    public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
    {
        // PreOrder yields the parent first, so Skip(1) leaves only descendants: for A with child B
        // holding D, and child C, this gives B, D, C.
        return SearchResources(
            parentResourceId,
            n => n.PreOrder().Skip(1),
            searchFilters);
    }

    private IEnumerable<Resource> SearchResources(
        Guid parentResourceId,
        Func<PropertiesNode, IEnumerable<PropertiesNode>> getResourceProperties,
        params ISearchFilter[] searchFilters)
    {
        // An id whose root was not found is never stored, so it is fetched again on every call.
        if (!_historicalProperties.ContainsKey(parentResourceId))
        {
            PopulateHistory(parentResourceId);
        }

        return _historicalProperties.Get(parentResourceId).Maybe()
            .SelectMany(getResourceProperties)
            .NotNull()
            .Where(r => searchFilters.All(f => f.ResourceMatchesFilter(r.Properties,
                () => GetSearchMetadata(GetResource(r.Properties)))))
            .Select(r => GetResource(r.Properties))
            .ToList();
    }

    private XElement GetSearchMetadata(Resource resource) =>
        _historicalSearchMetadata.GetOrCreateNew(resource.Id, resource.GenerateSearchMetadata);
    
    public Resource GetResource(Guid resourceId)
    {
        return GetResourceProperties(resourceId).Safe(GetResource);
    }

    private Resource GetResource(ResourceProperties resourceProperties)
    {
        // Loads the resource at the time its properties were last saved, kept by id so repeated
        // searches reuse it.
        return _historicalResources.GetOrCreateNew(resourceProperties.Id, () => 
            _historyRepository.GetResourceAt<Resource>(resourceProperties.Id, resourceProperties.LastSaved!.Value, _user));
    }

    private ResourceProperties? GetResourceProperties(Guid resourceId)
    {
        if (!_historicalProperties.ContainsKey(resourceId))
        {
            PopulateHistory(resourceId);
        }

        return _historicalProperties.Get(resourceId)?.Properties;
    }

    private void PopulateHistory(Guid resourceId)
    {
        var resourcesProperties = _historyRepository.GetResourceAndDescendantsPropertiesAt(resourceId, _asAt, _conflictVersion, _user);
        var rootProperties = resourcesProperties.FirstOrDefault(p => p.Id == resourceId);
        if (rootProperties != null)
        {
            // Groups the fetched properties by parent id so the recursive builder finds each
            // node's children without rescanning the list.
            var children = resourcesProperties.ToLookup(p => p.Parent.Id);
            
            foreach (var node in BuildPropertiesNode(rootProperties).PreOrder())
            {
                _historicalProperties[node.Properties.Id] = node;
            }

            PropertiesNode BuildPropertiesNode(ResourceProperties properties) =>
                new(properties, children[properties.Id].Select(BuildPropertiesNode).ToList());
        }
    }

    private record PropertiesNode(
        ResourceProperties Properties, 
        IEnumerable<PropertiesNode> Children) : ITreeNode<PropertiesNode>;
}
