namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// The cube itself: the root of the tree.
    /// </summary>
    public record CubeNodeSpecifier() : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Cube(this);
    }
}
