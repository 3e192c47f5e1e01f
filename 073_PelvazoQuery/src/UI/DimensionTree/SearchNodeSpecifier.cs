namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// The search node appended when a node has more children than the tree shows.
    /// </summary>
    public record SearchNodeSpecifier() : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Search(this);
    }
}
