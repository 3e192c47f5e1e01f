/*
 * Finds the path to a dimension tree node within a cube definition, returned as a read-only
 * collection of node specifiers.
 */
using System.Collections.Generic;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    public interface IDimensionTreeNodeLocator
    {
        IReadOnlyCollection<IDimensionTreeNodeSpecifier> PathToNode(ICubeDefinition cubeDefinition, IDimensionTreeNodeSpecifier node);
    }
}
