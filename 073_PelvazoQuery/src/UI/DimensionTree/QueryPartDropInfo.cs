namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// The dimension tree nodes dropped (or otherwise picked) by the user, from which an
    /// <see cref="IQueryPartFactory"/> makes query parts.
    /// </summary>
    [UsedInTypeScript]
    public class QueryPartDropInfo
    {
        public IEnumerable<DimensionTreeNodeSpecifier> DimensionTreeNodes { get; set; }
    }
}
