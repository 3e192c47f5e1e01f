namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A display folder: its parent node, the kind of folder and its path, so equal paths under different parents stay distinct.
    /// </summary>
    public record DisplayFolderNodeSpecifier(IDimensionTreeNodeSpecifier FolderTreeParent, DisplayFolderType FolderType, string FolderPath) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.DisplayFolder(this);
    }
}
