namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// An orphan attribute hierarchy shown as an attribute, by unique name.
    /// </summary>
    public record DimensionAttributeNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.DimensionAttribute(this);
    }
}
