/*
 * Supplies a placeholder tab context menu with at most one entry, a remove option with sort order
 * 101, which is offered only when QueryDesignController does not judge the request's tab ids to be
 * a query part wrapper context.
 */
using System.Collections.Generic;
using Pelvazo.UI.OptionItems;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.OptionItemTypes.DesignPlaceholderContextMenu;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus
{
    internal class RemoveOnlyPlaceholderTabContext : IPlaceholderTabContext
    {
        TabMenuItemsArgs _tabMenuItemsArgs;

        public RemoveOnlyPlaceholderTabContext(TabMenuItemsArgs request)
        {
            _tabMenuItemsArgs = request;
        }

        public IEnumerable<PelvazoOptionItemBase> GetOptions()
        {
            if (!QueryDesignController.ContextIsQueryPartWrapper(_tabMenuItemsArgs.TabIds))
            {
                yield return QueryPlaceholderTabContextItemBuilder.RemoveOption(101);
            }
        }
    }
}
