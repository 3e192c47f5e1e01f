/*
 * A formatted cell that also carries its address: the major and minor axis tuples that meet at it,
 * its own cell tuple, and a string hash. ContainsTuple asks whether a given tuple is part of that
 * address.
 */
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public interface IAddressedCell : IFormattedCell
    {
        IPelvazoTuple MajorTuple { get; }

        IPelvazoTuple MinorTuple { get; }

        string TupleHash { get; }

        bool ContainsTuple(IPelvazoTuple tuple);

        IPelvazoTuple CellTuple { get; }
    }
}
