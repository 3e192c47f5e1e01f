/*
 * Tests walking a query-part tree. RecurseOnQuery collects matching parts parent first,
 * GetAncestry lists a part's ancestors nearest first, and FindQueryPart finds a part by its Guid.
 * A second predicate stops descent below the parts it matches.
 */
using System.Linq;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace Pelvazo.Query.Tests
{
	public class QueryPartTraversalTests
	{
		[Fact]
		public void SetOnAnAxisIsWalkedParentFirstAndAncestryIsNearestFirst()
		{
			var first = new Member("[Date].[Year].&[2024]");
			var second = new Member("[Date].[Year].&[2025]");
			var set = new MemberSet(first, second);
			var axis = new SetList(set);

			var members = axis.RecurseOnQuery(qp => qp is Member, null, out var recursed);
			Assert.True(recursed);
			Assert.Equal(new IQueryPart[] { first, second }, members);

			Assert.Equal(new IQueryPart[] { set, axis }, QueryPartTraversal.GetAncestry(axis, second).ToArray());
			Assert.Same(second, new IQueryPart[] { axis }.FindQueryPart(second.Guid));
		}

		[Fact]
		public void RecursePredicateKeepsChildrenUnwalked()
		{
			var set = new MemberSet(new Member("[Date].[Year].&[2024]"));
			// The stop predicate matches the MemberSet, so its member is never visited and nothing
			// is collected.
			var found = new SetList(set).RecurseOnQuery(qp => qp is Member, qp => qp is MemberSet, out _);
			Assert.Empty(found);
		}
	}
}
