/*
 * Chooses drop handlers for cell set placeholders. A calculation placeholder gets a
 * CalculationDropHandler, and any other placeholder is passed to the base factory. The factory
 * also supplies the query builder the base uses, an AnalysisQueryBuilder over the placeholder's
 * connection.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class CellSetDropHandlerFactory : QueryDropHandlerFactory
    {
        public CellSetDropHandlerFactory(CellSetQueryPlaceholderHelper cellSetQueryPlaceholderHelper)
            : base(cellSetQueryPlaceholderHelper)
        {
        }

        public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
        {
            if (placeholder is CalculationQueryPlaceholder)
            {
                return GetCalculationDropHandler(dropInfo);
            }

            return base.CreateDropHandler(dropInfo, placeholder);
        }

        private CalculationDropHandler GetCalculationDropHandler(TabDropInfo dropInfo)
        {
            // The handler is built on a plain DropContext from the drop info and this factory's
            // helper, not on the base's query drop context.
            return new CalculationDropHandler(new DropContext(dropInfo, PlaceholderHelper));
        }

        protected override QueryBuilder GetQueryBuilder(MdxQuery query)
        {
            // The cast needs the query to be an AnalysisQuery; any other MdxQuery throws
            // InvalidCastException.
            return new AnalysisQueryBuilder((AnalysisQuery)query, Connection);
        }
    }
}
