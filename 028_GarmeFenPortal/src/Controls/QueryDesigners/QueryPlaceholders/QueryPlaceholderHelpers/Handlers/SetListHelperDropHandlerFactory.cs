/*
 * Uses the shared query drop handling with a SetListQueryBuilder. The query handed to
 * GetQueryBuilder must be a SetListQuery, or the cast throws.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class SetListHelperDropHandlerFactory : QueryDropHandlerFactory
    {
        public SetListHelperDropHandlerFactory(PlaceholderHelper placeholderHelper)
            : base (placeholderHelper)
        {
        }

        protected override QueryBuilder GetQueryBuilder(MdxQuery query)
        {
            return new SetListQueryBuilder((SetListQuery) query, Connection);
        }
    }
}
