namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A member property of a level, by level unique name and property name.
    /// </summary>
    public record MemberPropertyNodeSpecifier(string LevelUniqueName, string PropertyName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.MemberProperty(this);
    }
}
