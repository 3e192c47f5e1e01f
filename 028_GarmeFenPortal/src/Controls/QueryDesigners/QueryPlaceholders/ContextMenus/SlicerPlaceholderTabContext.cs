/*
 * Slicer version of the placeholder tab context: it holds the Slicer resource and overrides
 * GetOptionBuilder to return a SlicerPlaceholderTabContextItemBuilder for itself.
 */
using System.Collections.Generic;

using GarmeFen.Resources.Slicers;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus
{
    internal class SlicerPlaceholderTabContext : QueryPlaceholderTabContext
    {
        public Slicer SlicerResource { get; private set; }

        public SlicerPlaceholderTabContext(IEnumerable<IQueryPart> tabQueryParts,
            Slicer slicerResource) : base(tabQueryParts)
        {
            SlicerResource = slicerResource;
        }

        public SlicerPlaceholderTabContext(TabMenuItemsArgs request,
            SlicerQueryPlaceholderHelper tabPlaceholderHelper) : base(request, tabPlaceholderHelper)
        {
            // Here the slicer comes from the helper's ResourceInstance; the other constructor
            // receives it directly.
            SlicerResource = tabPlaceholderHelper.ResourceInstance;
        }

        protected override QueryPlaceholderTabContextItemBuilder GetOptionBuilder()
        {
            return new SlicerPlaceholderTabContextItemBuilder(this);
        }
    }
}
