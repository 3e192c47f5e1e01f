namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A cube named set, by unique name.
    /// </summary>
    public record NamedSetNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.NamedSet(this);
    }
}
