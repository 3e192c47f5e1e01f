using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
  /// <summary>
  /// Decides whether two hierarchies clash by checking if their source attributes share an
  /// attribute relationship chain.
  /// </summary>
  public class AttributeChainHelper : IAttributeChainHelper
  {
    private readonly ICubeDefinition cube;


    public AttributeChainHelper(ICubeDefinition cubeDefinition)
    {
      cube = cubeDefinition;
    }

    /// <summary>
    /// Checks if the two hierarchies generate the same member set by checking their level attributes\s chains for duplicates
    /// This is a hack to get around something in AS again, a quick look on the web tells us AS will throw an arbitrary error on
    /// subquery.day = '20171202' and subquery2.week = '201748'
    /// where subquery.week = subquery2.week etc. same members, AS just doesnt care.
    /// </summary>
    public bool IsConflict(string hierarchy, string hierarchyToCheckAgainst)
    {
      var attrAndChainsPairsForHierachy = GetAttributeAndChainsPairsForHierarchy(hierarchy);
      var chainsForHierarchy = GetAttributeAndChainsPairsForHierarchy(hierarchyToCheckAgainst);
      // A conflict means at least one chain is shared by both sides. If either side has no chains,
      // the result is false.
      return GetConflictingChains(attrAndChainsPairsForHierachy, chainsForHierarchy).Any();
    }

    /// <summary>
    /// Checks if the two hierarchies generate the same member set by checking their level attributes\s chains for duplicates
    /// This is a hack to get around something in AS again, a quick look on the web tells us AS will throw an arbitrary error on
    /// subquery.day = '20171202' and subquery2.week = '201748'
    /// where subquery.week = subquery2.week etc. same members, AS just doesnt care.
    /// </summary>
    public bool IsConflict(string hierarchy, IEnumerable<string> hierarchiesToCheckAgainst)
    {
      var attrAndChainsPairsForHierachy = GetAttributeAndChainsPairsForHierarchy(hierarchy);
      // The chains of all the given hierarchies are pooled, so a shared chain with any one of them
      // counts as a conflict.
      var chainsForHierarchy = hierarchiesToCheckAgainst.SelectMany(GetAttributeAndChainsPairsForHierarchy);
      return GetConflictingChains(attrAndChainsPairsForHierachy, chainsForHierarchy).Any();
    }

    public IEnumerable<AttributeAndChain> GetAttributeAndChainsPairsForHierarchy(string filterAttributeOrHierarchy)
    {
      // An attribute hierarchy uses its own attribute. A user hierarchy is expanded through the
      // source attribute of each of its levels.
      if (cube.IsAttributeHierarchy(filterAttributeOrHierarchy))
      {
        return GetAttributeAndChainPairs(filterAttributeOrHierarchy).ToList();
      }
      else
      {
        // user hierarchy
        return GetAttributeAndChainPairsForLevels(cube.GetLevels(filterAttributeOrHierarchy));
      }
    }

    public IEnumerable<Tuple<AttributeAndChain, AttributeAndChain>> GetConflictingChains(IEnumerable<AttributeAndChain> attributesForChain1, IEnumerable<AttributeAndChain> attributesForChain2)
    {
      // Pairs are matched by Chain equality, so the result depends on how
      // AttributeRelationshipChain defines equality. Each matching combination gives its own
      // tuple.
      return attributesForChain1.Join(attributesForChain2, ac => ac.Chain, ac => ac.Chain, System.Tuple.Create).ToList();
    }

    public IEnumerable<AttributeAndChain> GetAttributeAndChainPairsForLevels(IEnumerable<IPelvazoLevel> pelvazoLevels)
    {
      // Levels without a source attribute are dropped. The results are marked as coming from a
      // user hierarchy.
      var toReturn = pelvazoLevels.Select(level => cube.GetSourceAttributeForLevel(level)).NotNull().SelectMany(GetUserHierarchyAttributeAndChainPairs).ToList();
      return toReturn;
    }

    private IEnumerable<AttributeAndChain> GetUserHierarchyAttributeAndChainPairs(string attribute)
    {
      return GetChainsForAttribute(attribute).Select(c => new AttributeAndChain{Attribute = attribute, Chain = c, UserHierarchySourced = true});
    }

    public IEnumerable<AttributeAndChain> GetAttributeAndChainPairs(string attribute)
    {
      return GetChainsForAttribute(attribute).Select(c => new AttributeAndChain { Attribute = attribute, Chain = c});
    }

    private IEnumerable<AttributeRelationshipChain> GetChainsForAttribute(string attribute)
    {
      return cube.GetAttributeChains(attribute);
    }
  }
}
