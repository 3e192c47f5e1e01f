/*
 * Base for factories whose drop handlers edit an MDX query. Set list, query part, tuple and
 * formula drops get the matching Query handlers, each given a QueryDropContext. Subclasses only
 * supply GetQueryBuilder.
 */
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal abstract class QueryDropHandlerFactory : DropHandlerFactory
    {
        #region Constructor

        protected QueryDropHandlerFactory(PlaceholderHelper placeholderHelper)
            : base(placeholderHelper)
        {
        }

        #endregion

        #region Public Overrides

        protected override IDropHandler GetSetListDropHandler(TabDropInfo dropInfo)
        {
            return new QuerySetListDropHandler(GetQueryDropContext(dropInfo));
        }

        protected override IDropHandler GetQueryPartDropHandler(TabDropInfo dropInfo)
        {
            return new QueryQueryPartDropHandler(GetQueryDropContext(dropInfo));
        }

        protected override IDropHandler GetTupleDropHandler(TabDropInfo dropInfo)
        {
            return new QueryTupleDropHandler(GetQueryDropContext(dropInfo));
        }

        protected override IDropHandler GetFormulaDropHandler(TabDropInfo dropInfo)
        {
            return new QueryFormulaDropHandler(GetQueryDropContext(dropInfo));
        }

        #endregion

        #region Protected Methods

        protected abstract QueryBuilder GetQueryBuilder(MdxQuery query);

        protected QueryDropContext GetQueryDropContext(TabDropInfo dropInfo)
        {
            // GetQueryBuilder is passed as a method group, so the context can build the subclass's
            // own query builder, with that subclass's Connection, for whatever query it holds.
            return new QueryDropContext(dropInfo, PlaceholderHelper, GetQueryBuilder);
        }

        #endregion
    }
}
