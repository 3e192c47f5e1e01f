/*
 * Keeps the shared query drop handling and only supplies a
 * PublicationRuleRecipientSlicersQueryBuilder. The query must be a SetListQuery, or the cast
 * throws.
 */
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class PublicationRuleDropHandlerFactory : QueryDropHandlerFactory
    {
        public PublicationRuleDropHandlerFactory(PlaceholderHelper placeholderHelper)
            : base(placeholderHelper)
        {
        }

        protected override QueryBuilder GetQueryBuilder(MdxQuery query)
        {
            return new PublicationRuleRecipientSlicersQueryBuilder((SetListQuery)query, Connection);
        }
    }
}
