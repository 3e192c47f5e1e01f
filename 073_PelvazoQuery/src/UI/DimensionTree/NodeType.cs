namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// The kind of a dimension tree node as the client names it: the node the tree looks for
    /// (028's DimensionTreeController maps the kinds with a node specifier, the rest find nothing)
    /// and the node a missing schema object may be mapped onto (028's MissingMemberTreeNode);
    /// a hierarchy node tells a user hierarchy from an attribute one (AttributeHierarchy).
    /// Unknown is the zero value.
    /// </summary>
    public enum NodeType
    {
        Unknown = 0,
        Cube,
        Dimension,
        Hierarchy,
        Level,
        Member,
        Measure,
        MeasureGroup,
        DimensionAttribute,
        PelvazoCalculatedMember,
        PelvazoNamedSet,
        Calculation,
        Attribute,
        NamedSet,
        MemberProperty,
        NotApplicable,
        AttributeHierarchy,
        // The kinds 028's copilot writes into its cube:// node links by name.
        CubeNamedSet,
        PortalNamedSet,
        CalculatedMember
    }
}
