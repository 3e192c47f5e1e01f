namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// The member properties folder of a level.
    /// </summary>
    public record MemberPropertiesFolderNodeSpecifier(string LevelUniqueName) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.MemberPropertiesFolder(this);
    }
}
