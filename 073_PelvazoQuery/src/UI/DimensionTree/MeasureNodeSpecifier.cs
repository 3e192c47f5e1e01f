namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A cube measure, by unique name.
    /// </summary>
    public record MeasureNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Measure(this);
    }
}
