/*
 * Checks two things. A permalink added through PermalinksRepository over the in-memory store keeps
 * its generated id, its slug and its creator, and can be updated and removed. ExactTagFilter
 * matches only whole tags, ignoring case, against resource properties and against search-metadata
 * XML alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class PermalinkAndTagTests
    {
        [Fact]
        public void A_permalink_is_kept_with_its_slug_and_creator_and_changed_through_the_repository()
        {
            var store = new MemoryPermalinkStore();
            var repository = new PermalinksRepository(store);
            var resource = new ResourceProperties { Id = Guid.NewGuid(), Name = new LocalizableString("Sales & Margin 2024") };
            var user = new User("Ann", "Ann", @"CORP\ann", "ann");

            // Slicers are on and exploration is off when the link is added.
            var link = repository.Add(resource, user, enableSlicers: true, enableExploration: false);

            Assert.Equal(8, link.LinkId.Length);
            // The slug lowercases the name, drops the ampersand and joins the words with hyphens,
            // so "Sales & Margin 2024" becomes "sales-margin-2024".
            Assert.Equal("sales-margin-2024", link.Slug);
            // CreatedBy holds the user's third constructor argument, as the stored record is read
            // back through the repository.
            Assert.Equal(@"CORP\ann", repository.Get(link.LinkId).CreatedBy);

            // Besides setting RunAs, this update turns on exploration, which was off when the link
            // was added.
            var updated = repository.Update(link.LinkId, "bob", false, true, user);
            Assert.Equal("bob", updated.RunAs);
            Assert.True(repository.LinksForResource(resource, user).Single().ExplorationEnabled);

            // After removal, Get finds nothing under the old id.
            repository.Remove(link.LinkId, user);
            Assert.Null(repository.Get(link.LinkId));
        }

        [Fact]
        public void The_tag_filter_matches_whole_tags_only_in_memory_and_in_the_search_metadata()
        {
            var properties = new ResourceProperties { TagList = new[] { "Finance", "North" } };
            XNamespace r = "urn:Schemas-Pelvazo-BI-Resource";
            // The metadata's TagsUpper attribute comes from the same properties, so both overloads
            // see the same tags.
            var metadata = new XElement(r + "SearchMetadata", new XElement(r + "Properties", new XAttribute("TagsUpper", properties.TagsUpper)));

            // The lowercase "north" still matches the tag "North".
            Assert.True(new ExactTagFilter("north").ResourceMatchesFilter(properties, () => metadata));
            Assert.True(new ExactTagFilter("north").ResourceMatchesFilter(new XDocument(metadata).Root));
            // "nor" is only a prefix of "North" and not a whole tag, so neither overload matches
            // it.
            Assert.False(new ExactTagFilter("nor").ResourceMatchesFilter(properties, () => metadata));
            Assert.False(new ExactTagFilter("nor").ResourceMatchesFilter(new XDocument(metadata).Root));
        }
    }
}
