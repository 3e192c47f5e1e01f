namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A calculated member or measure stored as a resource, by resource id.
    /// </summary>
    public record PelvazoCalculatedMemberNodeSpecifier(Guid ResourceId) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.PelvazoCalculatedMember(this);
    }
}
