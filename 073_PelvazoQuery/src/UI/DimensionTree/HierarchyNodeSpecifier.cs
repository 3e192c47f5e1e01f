namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A user or attribute hierarchy, by unique name.
    /// </summary>
    public record HierarchyNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        /// <summary>
        /// The kind of hierarchy (a user hierarchy, or an attribute one for the derived attribute node).
        /// </summary>
        public virtual NodeType NodeType => NodeType.Hierarchy;

        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Hierarchy(this);
    }
}
