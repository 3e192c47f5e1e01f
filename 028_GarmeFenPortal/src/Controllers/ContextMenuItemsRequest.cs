/*
 * Wraps tab menu item arguments together with a state pocket key.
 */
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record ContextMenuItemsRequest(string StatePocketKey, TabMenuItemsArgs Request);
}
