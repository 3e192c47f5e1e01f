using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.Charts.Upgrade
{
    /// <summary>
    ///     The hashes an old chart's stored styles were keyed by: one per tuple, one per cell. Written from its caller,
    ///     CellSetSnapshotLegacyPartProvider.
    /// </summary>
    public interface ILegacyTupleHashGenerator
    {
        int GenerateTupleHash(IPelvazoTuple tuple);

        int GenerateCellHash(IAddressedCell cell);
    }
}
