namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A dimension, by unique name ("[Measures]" is the measures dimension).
    /// </summary>
    public record DimensionNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Dimension(this);
    }
}
