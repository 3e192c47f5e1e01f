/*
 * Query part usable in a set; reports subcube invalidity per cube definition.
 */
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.QueryParts
{
    public interface ISetComponent : IQueryPart
    {
        bool IsInvalidInSubCube(ICubeDefinition cubeDef);
    }
}
