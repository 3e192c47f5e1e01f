namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A time function (template resource) under a hierarchy.
    /// </summary>
    public record TimeFunctionNodeSpecifier(string HierarchyUniqueName, Guid ResourceId) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.TimeFunction(this);
    }
}
