namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// Base of the node specifiers. They are records, so specifiers of the same node compare
    /// equal by value (the tree finds nodes by <c>Id.Equals</c>).
    /// </summary>
    public abstract record DimensionTreeNodeSpecifier : IDimensionTreeNodeSpecifier
    {
        public abstract T Accept<T>(IDimensionTreeNodeVisitor<T> visitor);
    }
}
