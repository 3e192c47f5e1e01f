/*
 * Carries an option item and its index with a pocket key, placeholder and tab Guids, and a
 * right-click-drag flag.
 */
using System;
using System.Collections.Generic;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controllers
{
    [Pelvazo.Attributes.UsedInTypeScript]
    public record ContextItemSelectedRequest (string StatePocketKey, Guid PlaceholderId, IEnumerable<Guid> TabGuids, int Index, PelvazoOptionItem Item, bool IsRightClickDrag);
}
