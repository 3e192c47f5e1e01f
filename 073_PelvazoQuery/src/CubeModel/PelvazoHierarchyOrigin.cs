namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Starts at 1, so default(PelvazoHierarchyOrigin) is 0 and matches no named value.
    /// </summary>
    public enum PelvazoHierarchyOrigin
    {
        UserHierarchy = 1,
        AttributeHierarchy,
        ParentChildHierarchy,
        // Read by 030\'s MDX generators (another version\'s origins); appended.
        Query,
        TimeIntelligence,
        // Read by 028's DimensionTreeNodeSpecifierFactory (another version's origin); appended.
        PelvazoOrphanAttribute,
        // Read by 028's Web Forms DimensionTreePopulationStrategy (another version's origin: hierarchies
        // that stand for named sets, which it lists apart); appended.
        NamedSet
    }
}
