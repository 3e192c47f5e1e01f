namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// A folder of time functions under a hierarchy; Guid.Empty is the root folder.
    /// </summary>
    public record TimeFunctionsFolderNodeSpecifier(string HierarchyUniqueName, Guid FolderId) : DimensionTreeNodeSpecifier
    {
        public override T Accept<T>(IDimensionTreeNodeVisitor<T> visitor) => visitor.TimeFunctionsFolder(this);
    }
}
