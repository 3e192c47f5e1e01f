namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    /// <summary>
    /// How many layers of the dimension tree a fetch populates below the node asked for (the
    /// levelsToPopulate of ITreeNodePopulationStrategy.FetchNodeChildren).
    /// </summary>
    public static class DimensionTreeHierarchyLayer
    {
        /// <summary>
        /// Every layer down to the tree's leaves in one fetch: what the cube configuration asks for,
        /// whose items all come back populated (its strategy stops at the objects a perspective names,
        /// so the tree ends there).
        /// </summary>
        public const int Query = int.MaxValue;
    }
}
