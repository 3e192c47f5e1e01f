/*
 * Set list drop handler factory whose only change is to build queries with
 * DrillThroughFiltersQueryBuilder over the helper's connection.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class DrillThroughFiltersDropHandlerFactory : SetListHelperDropHandlerFactory
    {
        public DrillThroughFiltersDropHandlerFactory(PlaceholderHelper placeholderHelper)
            : base(placeholderHelper)
        {
        }

        protected override QueryBuilder GetQueryBuilder(MdxQuery query)
        {
            // The cast needs a SetListQuery; any other query type throws InvalidCastException.
            return new DrillThroughFiltersQueryBuilder((SetListQuery)query, Connection);
        }
    }
}
