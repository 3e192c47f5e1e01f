using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.Charts.Upgrade
{
    /// <summary>
    ///     What upgrading an old chart reads from a cell set snapshot: its legacy tuple and cell hashes and its axes.
    ///     Written from its implementation, CellSetSnapshotLegacyPartProvider.
    /// </summary>
    public interface ICellSetSnapshotLegacyPartProvider
    {
        bool MeasureAxisIsRows { get; }

        bool AllMeasuresAreCalculated { get; }

        IDictionary<string, IPelvazoTuple> AllTupleHashesToTuples();

        IDictionary<string, CellAddress> AllCellHashesToCellAddresses();

        IEnumerable<IPelvazoMember> FilterToMinorMembers(IEnumerable<IPelvazoMember> tupleMembers);

        IEnumerable<CellAddress> CellsForMinorNode(IPelvazoTuple minorTuple, bool isRepeatedHorizontally);
    }
}
