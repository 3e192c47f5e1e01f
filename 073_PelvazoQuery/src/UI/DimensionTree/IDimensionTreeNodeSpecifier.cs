namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// Identifies one node of the dimension tree (cube, dimension, hierarchy, level, member,
    /// folder...). Specifiers are sent to the browser as node ids and come back in requests, and
    /// two specifiers of the same node are equal.
    /// </summary>
    public interface IDimensionTreeNodeSpecifier
    {
        /// <summary>
        /// Calls the visitor's method for this kind of node.
        /// </summary>
        T Accept<T>(IDimensionTreeNodeVisitor<T> visitor);
    }
}
