/*
 * Builds a minimal IMdxQuery around a single query part. QueryMember.ConvertResultMemberIfPossible
 * is then fed result members whose unique names come from QueryMemberUniqueName, to see which ones
 * it binds back to the part. The query's FindQueryPart is the lookup that decides. When a member
 * is bound, the test checks the part Guid on the resulting QueryMember and on its clone. When a
 * member is not bound, the test checks that the very same instance comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A cellset's result member named after a query part ([hierarchy].[Calc…:{part id}], what the
    // MDX generator declares) is bound back to that part as a QueryMember; a member whose id the
    // query doesn't hold, and a plain cube member, stay as they came.
    public class QueryMemberTests
    {
        /// <summary>
        /// Only FindQueryPart, QueryParts and RecurseOnQuery give answers. ReplaceQueryPart throws,
        /// and the refresh does nothing.
        /// </summary>
        private class OnePartQuery : IMdxQuery
        {
            private readonly IQueryPart _part;
            public OnePartQuery(IQueryPart part) => _part = part;
            /// <summary>
            /// Answers only the part's own Guid and null for any other, which is what leaves a
            /// member named after a different part unconverted.
            /// </summary>
            public IQueryPart FindQueryPart(Guid id, bool ignoreMissingResources = false) => id == _part.Guid ? _part : null;
            public IEnumerable<IQueryPart> QueryParts => new[] { _part };
            public ICollection<IFilterProvider> ExternalFilterProviders { get; } = new List<IFilterProvider>();
            /// <summary>
            /// Ignores the traversal callbacks and the doNotRecurse predicate and just filters the
            /// single part. A null findPredicate gives null, which is not true, so nothing is
            /// found.
            /// </summary>
            public List<IQueryPart> RecurseOnQuery(Predicate<IQueryPart> findPredicate, ProcessList processList, PreTraverseProcessNode preTraverseProcessNode,
                PostTraverseProcessNode postTraverseProcessNode, Predicate<IQueryPart> doNotRecurseOnPredicate) => QueryParts.Where(qp => findPredicate?.Invoke(qp) == true).ToList();
            public bool QueryPartReferencesOppositeAxis(IQueryPart queryPart) => false;
            public void TryRefreshDimensionalityIfUnbroken(ICubeConnectionInfo connection) { }
            public IEnumerable<IQueryPart> ReplaceQueryPart(IQueryPart queryPart, IQueryPart replaceWithQueryPart, ICubeConnectionInfo connection) => throw new NotSupportedException();
        }

        [Fact]
        public void ResultMemberNamedAfterAQueryPartBecomesItsQueryMember()
        {
            var part = new Member("[Date].[Year].&[2024]", "[Date].[Year]");
            var query = new OnePartQuery(part);
            // The result member is named with the part's QueryMemberUniqueName, the form the
            // comment above describes.
            var resultMember = new PelvazoMember(part.QueryMemberUniqueName(), "[Date].[Year]");

            var converted = QueryMember.ConvertResultMemberIfPossible(resultMember, query, null);

            var queryMember = Assert.IsType<QueryMember>(converted);
            Assert.Equal(part.Guid, queryMember.SourceQueryPartId);
            Assert.Equal(resultMember.UniqueName, queryMember.UniqueName);
            // Clone must keep SourceQueryPartId, so the copy is checked as well.
            Assert.Equal(part.Guid, ((QueryMember)queryMember.Clone()).SourceQueryPartId);
        }

        [Fact]
        public void MembersTheQueryDoesNotMakeStayAsTheyCame()
        {
            var query = new OnePartQuery(new Member("[Date].[Year].&[2024]", "[Date].[Year]"));
            // A Member for 2023 is a separate part with its own Guid, which this query's
            // FindQueryPart does not know.
            var otherPartsMember = new PelvazoMember(new Member("[Date].[Year].&[2023]", "[Date].[Year]").QueryMemberUniqueName(), "[Date].[Year]");
            var cubeMember = new PelvazoMember("[Date].[Year].&[2024]", "[Date].[Year]");

            // Assert.Same requires the input instance itself back, not an equal copy.
            Assert.Same(otherPartsMember, QueryMember.ConvertResultMemberIfPossible(otherPartsMember, query, null));
            Assert.Same(cubeMember, QueryMember.ConvertResultMemberIfPossible(cubeMember, query, null));
        }
    }
}
