namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A measure group, by name.
    /// </summary>
    public record MeasureGroupNodeSpecifier(string MeasureGroupName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.MeasureGroup(this);
    }
}
