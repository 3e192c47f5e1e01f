namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A user or attribute hierarchy, by unique name.
    /// </summary>
    public record HierarchyNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Hierarchy(this);
    }
}
