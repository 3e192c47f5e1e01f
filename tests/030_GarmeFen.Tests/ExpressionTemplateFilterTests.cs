/*
 * Checks expression template filters by building search metadata from small templates and asking
 * each filter whether it matches. SearchMetadata creates a template of a given type whose default
 * field "x" has a given field type. The second namespace block checks the named-set search filters
 * against a stored named set's metadata.
 */
using System.Xml.Linq;
using GarmeFen.Resources.Query.ExpressionTemplates;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // The query designer's tab menu (028 QueryPlaceholderTabContext) offers the expression templates whose search
    // metadata the template filters match: by the placeholder's kind, and for a selected part by the part's kind in it.
    public class ExpressionTemplateFilterTests
    {
        public ExpressionTemplateFilterTests() => ResourceTypeInfoManagerTests.Install();

        private static XElement SearchMetadata(TemplateType type, FieldType defaultFieldType)
        {
            var template = new ExpressionTemplate { Type = type, DefaultField = "x" };
            template.TemplateFields["x"] = new ExpressionTemplateField { FieldType = defaultFieldType };
            // The filters read the metadata element, so it is wrapped in an XDocument and its Root
            // is taken.
            return new XDocument(template.GenerateSearchMetadata()).Root;
        }

        [Fact]
        public void A_member_in_a_set_list_is_offered_the_set_templates_taking_a_member_and_not_the_tuple_ones()
        {
            var member = new Member("[Date].[Year].&[2024]", "[Date].[Year]");
            var filter = new QueryPartExpressionTemplateFilter(member, FieldType.SetList, QueryLocation.Elsewhere, false, false, null);

            // A set template taking a member fits a set-list slot; a tuple template does not, even
            // with the same default field type.
            Assert.True(filter.ResourceMatchesFilter(SearchMetadata(TemplateType.Set, FieldType.Member)));
            Assert.False(filter.ResourceMatchesFilter(SearchMetadata(TemplateType.Tuple, FieldType.Member)));
        }

        [Fact]
        public void An_empty_value_placeholder_is_offered_numeric_templates_and_not_set_ones()
        {
            var filter = new PlaceholderExpressionTemplateFilter(FieldType.Numeric, QueryLocation.Axis);

            // Both templates have a member default field, so the match here depends only on the
            // template type.
            Assert.True(filter.ResourceMatchesFilter(SearchMetadata(TemplateType.Numeric, FieldType.Member)));
            Assert.False(filter.ResourceMatchesFilter(SearchMetadata(TemplateType.Set, FieldType.Member)));
        }
    }
}

namespace GarmeFen.Resources.Tests
{
    using GarmeFen.Core.Persistence.SearchFilters;
    using Pelvazo.Olap;

    // The dimension tree (030 PelvazoResourcesDimensionTreeDataManager) lists a hierarchy's stored named sets: the
    // named sets on the connection's database whose search metadata names that hierarchy as their parent.
    public class DimensionTreeNamedSetSearchTests
    {
        public DimensionTreeNamedSetSearchTests() => ResourceTypeInfoManagerTests.Install();

        [Fact]
        public void A_stored_named_set_is_found_under_its_parent_hierarchy_on_its_database()
        {
            var namedSet = new PelvazoNamedSet
            {
                Connection = new CubeConnectionInfo { DatabaseName = "Sales", CubeName = "Sales" },
                ParentHierarchy = new Pelvazo.Serialization.SerializableUnknownType<IHierarchy>(new Hierarchy { UniqueName = "[Date].[Calendar]" })
            };
            // The metadata records the parent hierarchy's unique name and the connection's
            // database name.
            var metadata = new XDocument(namedSet.GenerateSearchMetadata()).Root;

            // The database filter matches by database name, while the hierarchy filter matches
            // only the exact unique name.
            Assert.True(new ConnectionDatabaseFilter("Sales").ResourceMatchesFilter(metadata));
            Assert.True(new ParentHierarchyUniqueNameFilter("[Date].[Calendar]").ResourceMatchesFilter(metadata));
            Assert.False(new ParentHierarchyUniqueNameFilter("[Date].[Fiscal]").ResourceMatchesFilter(metadata));
        }
    }
}
