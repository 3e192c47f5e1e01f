namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A named set stored as a resource, by resource id.
    /// </summary>
    public record PelvazoNamedSetNodeSpecifier(Guid ResourceId) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.PelvazoNamedSet(this);
    }
}
