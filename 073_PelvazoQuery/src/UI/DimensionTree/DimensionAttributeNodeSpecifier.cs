namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// An orphan attribute hierarchy shown as an attribute, by unique name: a hierarchy of the
    /// attribute kind (028's tree walks it as a hierarchy and orders attributes before hierarchies).
    /// </summary>
    public record DimensionAttributeNodeSpecifier(string UniqueName) : HierarchyNodeSpecifier(UniqueName)
    {
        public override NodeType NodeType => NodeType.AttributeHierarchy;

        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.DimensionAttribute(this);
    }
}
