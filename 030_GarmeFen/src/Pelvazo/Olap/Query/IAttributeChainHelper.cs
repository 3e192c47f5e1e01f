using System.Collections.Generic;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Checks whether attribute chains from different hierarchies of the same dimension conflict
    /// when used together in one query.
    /// </summary>
    public interface IAttributeChainHelper
	{
        /// <summary>
        /// A conflict means the two hierarchies cannot be combined without one restricting the
        /// other in order.
        /// </summary>
        bool IsConflict(string hierarchy, string hierarchyToCheckAgainst);

        /// <summary>
        /// True if the hierarchy conflicts with any of the given hierarchies.
        /// </summary>
        bool IsConflict(string hierarchy, IEnumerable<string> hierarchiesToCheckAgainst);

        /// <summary>
        /// Determine the correct chain for this filter attribute.
        /// The chain is determined from the first instance of the attribute
        /// (it might be multiple as it could be repeated in a drag/pivot and in the filter area).
        /// </summary>
        IEnumerable<AttributeAndChain> GetAttributeAndChainsPairsForHierarchy(string filterAttributeOrHierarchy);

        /// <summary>
        /// Given multiple levels determine if any level following a level in its respective list of
        /// followers conflicts if it is also found after its list of followers.
        /// A level must be from the same dimension to consider it's dependents as part of the set.
        /// If dimension names are identical hierarchy names can conflict. If they are different hierarchies can't conflict.
        /// 
        /// Example level {A,B}, {A,C} and {A,C,E} where A is the dimension name. The no error will ever be found because B is only
        /// present in the first chain and there exists a chain {B} itself.
        /// 
        /// However given level sets {A,B}, {A,B,C}, and {A,C}, there could be an error because B and C precede each other
        /// in chains {A,B,C} and {A,C}.
        /// </summary>
        IEnumerable<AttributeAndChain> GetAttributeAndChainPairsForLevels(IEnumerable<IPelvazoLevel> pelvazoLevels);

		/// <summary>
		/// Given two sets of chains, determines if there are any attribute/chain
		/// pairs from the first grouping that diverge later with an attribute/chain pair in the second grouping.
		/// if so, the conflicting chains are returned in multiple pairs, with the first attribute/chain pair
		/// being from the attributesForChain1 and the second pair being from attributesForChain2
		/// This is a directional test: conflicts will be returned with chain1 potentially after chain2, but not vice-versa.
		/// </summary>
		/// <param name="attributesForChain1">Attribute and chain pairs of the first grouping</param>
		/// <param name="attributesForChain2">Attribute and chain pairs of the second grouping</param>
		IEnumerable<System.Tuple<AttributeAndChain, AttributeAndChain>> GetConflictingChains(IEnumerable<AttributeAndChain> attributesForChain1, IEnumerable<AttributeAndChain> attributesForChain2);


		/// <summary>
		/// All chain pairs containing the attribute, not only the first instance as in
		/// GetAttributeAndChainsPairsForHierarchy.
		/// </summary>
		IEnumerable<AttributeAndChain> GetAttributeAndChainPairs(string attribute);
	}
}
