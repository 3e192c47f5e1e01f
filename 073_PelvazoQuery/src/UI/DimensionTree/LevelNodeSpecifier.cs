namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A level, by unique name; the level number orders levels within their hierarchy.
    /// </summary>
    public record LevelNodeSpecifier(string UniqueName, int LevelNumber) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.Level(this);
    }
}
