using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The dimension tree nodes dragged (when Source is the dimension tree).
    /// </summary>
    public partial class TabDropInfo
    {
        public IEnumerable<DimensionTreeNodeSpecifier> DimensionTreeNodes { get; set; }
    }
}
