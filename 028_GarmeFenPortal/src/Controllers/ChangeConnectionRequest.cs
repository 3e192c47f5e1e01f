/*
 * Pairs a state pocket key with a dimension tree connection info value.
 */
using Pelvazo.Attributes;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record ChangeConnectionRequest(string StatePocketKey, DimensionTreeConnectionInfo Connection);
}
