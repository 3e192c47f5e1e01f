namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    /// <summary>
    /// What a dimension tree node id points at: its first field (as a number), read back by
    /// DimensionTreeNodeManager, whose accessors each accept only their own kind.
    /// </summary>
    public enum NodeType
    {
        Dimension,
        DimensionDisplayFolder,
        DimensionHierarchy,
        CalculatedMemberHierarchyFolder,
        HierarchyLevel,
        Member,
        MemberPropertiesFolder,
        MemberProperty,
        MeasureGroup,
        TimeFunctionsFolder,
        TimeFunction,
        // The kinds DimensionTreePopulationStrategy (the Web Forms tree's other version) writes
        // that the names above don't cover; appended, so the numbers above don't move.
        Root,
        Cubes,
        Attributes,
        Measures,
        NamedSet,
        NamedSetChildren,
        MemberAndMeasure
    }
}
