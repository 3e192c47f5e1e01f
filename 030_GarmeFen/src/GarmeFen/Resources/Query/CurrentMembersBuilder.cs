/*
 * Builds the display text for the members currently filtered on the hierarchies of one template
 * field. The field's value is read from the template instance, and its dimensionality (a list of
 * hierarchy names) is passed to a new FilterMembersProvider built from the query's external filter
 * providers and the cube connection. An empty result becomes the empty-filter label.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Resources.Query
{
    public class CurrentMembersBuilder
    {
        private IMdxQuery _mdxQuery;
        private ICubeConnectionInfo _connection;

        public CurrentMembersBuilder(IMdxQuery mdxQuery, ICubeConnectionInfo connection)
        {
            _mdxQuery = mdxQuery;
            _connection = connection;
        }

        /// <summary>
        /// Returns the same text as GetCurrentMembersText, enclosed in a pair of double quotes.
        /// </summary>
        public string GetCurrentMembersString(TypedTemplateInstance typedTemplateInstance, string fieldKey)
        {
            return "\"" + GetCurrentMembersText(typedTemplateInstance, fieldKey) + "\"";
        }

        public string GetCurrentMembersText(TypedTemplateInstance typedTemplateInstance, string fieldKey)
        {
            var hierarchies = FieldDimensionality(typedTemplateInstance, fieldKey);
            // NullIfEmpty followed by ?? makes the empty-filter label the fallback when the
            // provider gives no members.
            var filterMembers = FilterMembers(hierarchies).NullIfEmpty() 
                ?? QueryText.Label_EmptyFilter;
            return filterMembers;
        }

        private string FilterMembers(IReadOnlyList<string> hierarchies)
        {
            // No hierarchies, such as a missing or non-query-part field value, means members are
            // requested for all hierarchies.
            if (!hierarchies.Any())
            {
                return FilterMembersProvider.ForAllHierarchies;
            }
            return FilterMembersProvider.ForHierarchies(hierarchies);
        }

        /// <summary>
        /// A new provider is built on every access, so it uses the query's external filter
        /// providers as they are at call time.
        /// </summary>
        private FilterMembersProvider FilterMembersProvider => new FilterMembersProvider(_mdxQuery.ExternalFilterProviders, _connection);

        private static IReadOnlyList<string> FieldDimensionality(TypedTemplateInstance typedTemplateInstance, string fieldKey)
        {
            // A missing value or one that is not an IQueryPart gives an empty list rather than
            // null, so FilterMembers always receives a list.
            var set = typedTemplateInstance.GetInstanceValue(fieldKey) as IQueryPart;
            return set?.Dimensionality ?? new List<string>();
        }
    }
}
