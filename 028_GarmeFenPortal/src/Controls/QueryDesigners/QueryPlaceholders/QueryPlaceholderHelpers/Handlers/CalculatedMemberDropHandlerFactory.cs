/*
 * Drop handler factory for calculated member placeholders. It treats drillthrough override set
 * placeholders specially and passes every other placeholder to the cell set factory.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
    internal class CalculatedMemberDropHandlerFactory : CellSetDropHandlerFactory
    {
        public CalculatedMemberDropHandlerFactory(CalculatedMemberQueryPlaceholderHelper calculatedMemberQueryPlaceholderHelper)
            : base(calculatedMemberQueryPlaceholderHelper)
        {
        }

        public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
        {
            // This test runs before the base, so an override set placeholder gets a set list
            // handler with override validation instead of the calculation or default handling.
            if (placeholder is DrillthroughOverrideSetQueryPlaceholder)
            {
                return new DrillthroughOverrideSetListDropHandler(GetQueryDropContext(dropInfo));
            }
            return base.CreateDropHandler(dropInfo, placeholder);
        }
    }
}
