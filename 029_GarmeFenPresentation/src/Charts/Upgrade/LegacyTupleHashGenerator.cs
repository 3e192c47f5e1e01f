using Autofac.AttributeExtensions;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.Charts.Upgrade
{
    /// <summary>
    /// The 32-bit hashes an old chart keyed its styles by: a tuple's 64-bit TupleHash folded to 32 bits, and for a
    /// cell the same fold of its major and minor tuples' hashes combined (as AddressedCell.TupleHash combines them).
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILegacyTupleHashGenerator) })]
    public class LegacyTupleHashGenerator : ILegacyTupleHashGenerator
    {
        public int GenerateTupleHash(IPelvazoTuple tuple) => tuple.TupleHash.GetHashCode();

        public int GenerateCellHash(IAddressedCell cell) => (cell.MajorTuple.TupleHash ^ cell.MinorTuple.TupleHash).GetHashCode();
    }
}
