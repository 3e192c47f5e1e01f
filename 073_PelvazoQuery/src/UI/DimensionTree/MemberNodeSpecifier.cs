namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A cube member, by unique name.
    /// </summary>
    public record MemberNodeSpecifier(string UniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Member(this);
    }
}
