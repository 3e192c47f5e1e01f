/*
 * Declares the double-dispatch contract over the seventeen kinds of dimension tree node. A caller
 * gets one typed result per node kind without type tests, because each node's Accept chooses the
 * matching method. Adding a node kind means adding a method here, and every visitor must then
 * implement it.
 */
namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// One method per kind of dimension tree node; <see cref="IDimensionTreeNodeSpecifier.Accept{T}"/>
    /// picks the one for the node.
    /// </summary>
    public interface IDimensionTreeNodeVisitor<out T>
    {
        T Cube(CubeNodeSpecifier node);
        T Dimension(DimensionNodeSpecifier node);
        T Hierarchy(HierarchyNodeSpecifier node);
        T Level(LevelNodeSpecifier node);
        T Member(MemberNodeSpecifier node);
        T Measure(MeasureNodeSpecifier node);
        T PelvazoCalculatedMember(PelvazoCalculatedMemberNodeSpecifier node);
        T PelvazoNamedSet(PelvazoNamedSetNodeSpecifier node);
        T DisplayFolder(DisplayFolderNodeSpecifier node);
        T MeasureGroup(MeasureGroupNodeSpecifier node);
        T NamedSet(NamedSetNodeSpecifier node);
        T DimensionAttribute(DimensionAttributeNodeSpecifier node);
        T MemberPropertiesFolder(MemberPropertiesFolderNodeSpecifier node);
        T MemberProperty(MemberPropertyNodeSpecifier node);
        T TimeFunctionsFolder(TimeFunctionsFolderNodeSpecifier node);
        T TimeFunction(TimeFunctionNodeSpecifier node);
        T Search(SearchNodeSpecifier node);
    }
}
