/*
 * Covers three small query-part rules. A SetList of two sets unwraps to itself, and an empty
 * MemberSet is named with the untitled label. A reference to a named set without its resource gets
 * an empty description.
 */
using System.Linq;
using GarmeFen.Core.Localization;
using Moq;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace Pelvazo.Query.Tests
{
	public class QueryPartTests
	{
		[Fact]
		public void SetListOfTwoSetsUnwrapsToItself()
		{
			var setList = new SetList(new MemberSet(new Member("[Date].[Year].&[2024]")), new MemberSet(new Member("[Product].[Category].&[4]")));
			// Assert.Same checks identity, so the call must return this very instance, not an
			// equal copy.
			Assert.Same(setList, setList.UnwrapPastReferencedQueryPart());
		}

		[Fact]
		public void EmptyMemberSetIsNamedUntitled()
		{
			var set = new MemberSet();
			set.UpdateName(Mock.Of<ICubeDefinition>(), Enumerable.Empty<IQueryPart>());
			Assert.Equal(QueryPartText.Label_Untitled, set.Name.Value);
		}

		[Fact]
		public void ReferenceToANamedSetWithoutItsResourceHasNoDescription()
		{
			var namedSet = new PelvazoNamedSetInstance { NamedSetResource = null };
			var reference = new ReferenceSet(namedSet);
			reference.UpdateDescription(Mock.Of<ICubeDefinition>(), new IQueryPart[] { namedSet });
			Assert.True(reference.Description.IsNullOrEmpty());
		}
	}
}
