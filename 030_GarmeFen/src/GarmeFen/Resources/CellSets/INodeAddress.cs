/*
 * Locates a header node by its tuple. It carries an aggregate flag and a NodeAddressHash that
 * ICellSetSnapshot.FindNode resolves.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public interface INodeAddress
    {
        IPelvazoTuple Tuple { get; }

        bool IsAggregate { get; }

        NodeAddressHash Hash { get; }
    }
}
