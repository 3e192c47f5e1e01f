/*
 * Resolves a path of names, from the outermost parent down to the leaf, to the single resource it
 * names in one organization. The search finds candidates by the last segment's name. It then keeps
 * only those whose parent chain, walked upward, matches the reversed path one segment at a time.
 * Full resources come through the contextual service, while properties come through the
 * current-user service under a system user context. Both throw when two candidates match.
 */
namespace Pelvazo.Web.Core.Resources
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using GarmeFen.Core.Persistence.SearchFilters;
  using GarmeFen.Core.Resources;
  using GarmeFen.Core.Security;
  using Pelvazo.Collections;
  using Pelvazo.Utilities;

  public class ResourcePathLoader : IResourceLoader<IResourcePath>
  {
    private readonly IOrganization organization;
    private readonly IContextualResourceService resourceService;

    public ResourcePathLoader(IOrganization organization, IContextualResourceService resourceService)
    {
      this.organization = organization;
      this.resourceService = resourceService;
    }

    public Guid? ResolvePath(IResourcePath identifier)
    {
      return this.GetResourceProperties(identifier)?.Id;
    }

    public Resource GetResourceForRead(IResourcePath identifier)
    {
      return this.FindMatchingResource(identifier.Path);
    }

    private Resource FindMatchingResource(IReadOnlyCollection<string> path)
    {
      var resourceName = path.LastOrDefault();
      // An empty path has no leaf name, so it resolves to null without searching.
      if (resourceName == null)
      {
        return null;
      }

      return SingleOrDefault(this.resourceService.SearchAllResources(this.organization.Id, new ISearchFilter[] { new ResourceNameFilter(resourceName) }).Where(
        resource => this.ResourcePropertiesMatch(path, resource.Properties)), path);
    }

    public ResourceProperties GetResourceProperties(IResourcePath identifier)
    {
      // The properties search runs inside a system user context, which ends when the using block
      // exits.
      using (new SystemUserContext())
      {
        return this.FindMatchingResourceProperties(identifier.Path);
      }
    }

    private ResourceProperties FindMatchingResourceProperties(IReadOnlyCollection<string> path)
    {
      var resourceName = path.LastOrDefault();
      if (resourceName == null)
      {
        return null;
      }

      return SingleOrDefault(CurrentUserResourceService.Static.SearchAllResourceProperties(this.organization.Id,
        new ISearchFilter[] { new ResourceNameFilter(resourceName) }).Where(properties => this.ResourcePropertiesMatch(path, properties)), path);
    }

    private bool ResourcePropertiesMatch(IReadOnlyCollection<string> path,
      ResourceProperties leafResourceProperties)
    {
      var reversePath = path.Reverse().ToList();

      // For path Docs, Reports the reversed list is Reports, Docs: the leaf pairs with "Reports"
      // and its parent with "Docs".
      var parentsAndPathParts = leafResourceProperties.Iterate(p => p.ParentProperties).PairWithOrDefault(reversePath);

      return parentsAndPathParts.All(pair => this.MatchesPathPart(pair.Item1, pair.Item2));
    }

    private bool MatchesPathPart(ResourceProperties potentialMatch, string pathPart)
    {
      // A missing ancestor or a system resource fails the pair, even when names agree.
      if (potentialMatch == null || potentialMatch.SystemResource)
      {
        return false;
      }

      if (potentialMatch.Name.DefaultCultureValue == pathPart)
      {
        return true;
      }

      // A null segment is accepted only against the organization's personal folders node.
      if (potentialMatch.Id == this.organization.PersonalFoldersId && pathPart == null)
      {
        return true;
      }

      return false;
    }

    private static T SingleOrDefault<T>(IEnumerable<T> matchingItems, IReadOnlyCollection<string> path)
    {
      // Two items are enough to detect ambiguity without enumerating the whole search.
      var enumerated = matchingItems.Take(2).ToList();
      if (enumerated.CountExceeds(1))
      {
        throw new DuplicateResourcePathException(path);
      }

      return enumerated.SingleOrDefault();
    }
  }
}
