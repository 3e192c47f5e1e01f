using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    /// <summary>
    /// The dimension tree node a query part stands for (the query designer's "find in dimension tree"):
    /// the reverse of 073's QueryPartFactory. Parts with no node of their own (formulas, templates,
    /// sets built of several parts) give null.
    /// </summary>
    public static class QueryPartToNodeSpecifierConverter
    {
        public static IDimensionTreeNodeSpecifier GetDimensionTreeNodeSpecifier(IQueryPart queryPart, ICubeDefinition cubeDefinition)
        {
            switch (queryPart.UnwrapPastReferencedQueryPart())
            {
                case PelvazoCalculatedMemberInstance calculatedMember:
                    return new PelvazoCalculatedMemberNodeSpecifier(calculatedMember.CalculatedMemberResource.Id);
                case PelvazoNamedSetInstance namedSet:
                    return new PelvazoNamedSetNodeSpecifier(namedSet.NamedSetResource.Id);
                case Measure measure:
                    return new MeasureNodeSpecifier(measure.UniqueName);
                case MeasureGroup measureGroup:
                    return new MeasureGroupNodeSpecifier(measureGroup.MeasureGroupName);
                case DimensionAttribute attribute:
                    return new DimensionAttributeNodeSpecifier(attribute.UniqueName);
                case Hierarchy hierarchy:
                    return new HierarchyNodeSpecifier(hierarchy.UniqueName);
                case Level level:
                    // The tree names a level by its number as well; a level the cube doesn't know has no node.
                    var cubeLevel = cubeDefinition?.GetLevel(level.UniqueName);
                    return cubeLevel == null ? null : new LevelNodeSpecifier(level.UniqueName, cubeLevel.LevelNumber);
                case Member member:
                    return new MemberNodeSpecifier(member.UniqueName);
                case Pelvazo.Query.QueryParts.NamedSet cubeNamedSet:
                    return new NamedSetNodeSpecifier(cubeNamedSet.UniqueName);
                case MemberProperty property:
                    return new MemberPropertyNodeSpecifier(property.LevelUniqueName, property.PropertyName);
                case Dimension dimension:
                    return new DimensionNodeSpecifier(dimension.UniqueName);
                default:
                    return null;
            }
        }
    }
}
