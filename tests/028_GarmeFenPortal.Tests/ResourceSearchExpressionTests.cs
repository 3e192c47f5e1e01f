/*
 * SearchFilterGenerator splits a search into words and quoted phrases. It adds each part as one
 * SQL parameter and matches a resource only if every part occurs in its name, regardless of case.
 * A blank search yields no filters at all.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ResourceSearchExpressionTests
    {
        [Fact]
        public void EveryWordAndQuotedPhraseOfTheSearchMustBeInTheName()
        {
            var search = new SearchFilterGenerator("sales \"North East\"");
            // The quoted phrase stays one part, without its quotes.
            Assert.Equal(new[] { "sales", "North East" }, search.TextSearchParts);

            var parameters = new List<object>();
            // ToArray forces GetSqlFilter on every filter, which appends each part to the
            // parameter list in order.
            search.Filters.Select(f => f.GetSqlFilter("r", parameters)).ToArray();
            Assert.Equal(new object[] { "sales", "North East" }, parameters);

            bool Finds(string name) => search.Filters.AllFiltersMatchResource(new ResourceProperties { Name = new LocalizableString(name) }, () => null);
            // "sales" and "North East" both occur, ignoring case.
            Assert.True(Finds("Sales north east 2024"));
            // "North East" as a phrase is absent, so one failing part rejects the whole name.
            Assert.False(Finds("Sales north 2024"));
            // Whitespace only produces no parts and so no filters.
            Assert.Empty(new SearchFilterGenerator("  ").Filters);
        }
    }
}
