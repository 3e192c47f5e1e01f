namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Starts at 1, so default(PelvazoHierarchyOrigin) is 0 and matches no named value.
    /// </summary>
    public enum PelvazoHierarchyOrigin
    {
        UserHierarchy = 1,
        AttributeHierarchy,
        ParentChildHierarchy
    }
}
