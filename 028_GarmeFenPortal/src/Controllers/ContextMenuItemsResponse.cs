/*
 * Holds tab Guids and option items as two separate lists; record equality compares list
 * references, not contents.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record ContextMenuItemsResponse(List<Guid> TabIds, List<PelvazoOptionItemBase> Items);
}
