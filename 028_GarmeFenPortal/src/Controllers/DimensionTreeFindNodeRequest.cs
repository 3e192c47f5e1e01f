using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The node DimensionTreeController.FindNode locates: its kind and identifier (a unique name, or the
    /// resource Guid for the portal's calculated members and named sets) in the given connection's tree.
    /// </summary>
    [UsedInTypeScript]
    public class DimensionTreeFindNodeRequest
    {
        public required DimensionTreeConnectionInfo Connection { get; set; }
        public required NodeType NodeType { get; set; }
        public required string Identifier { get; set; }
    }
}
