/*
 * What is selected in a cell set: a mode, plus the selected nodes, headers and cells. The same
 * selection is also available as node addresses, or as tuples split into cell, row and column
 * tuples. All members are getters that return sequences. AnythingSelected answers the empty case
 * without enumerating them.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public interface IDataSelections
    {
        NewSelectionMode Mode { get; }

        IEnumerable<NodeSelection> Nodes { get; }

        IEnumerable<NodeSelection> Headers { get; }

        IEnumerable<CellSelection> Cells { get; }

        /// <summary>
        /// Combined view of Nodes and Headers; NodeAndHeaderAddresses gives the same combination as
        /// addresses.
        /// </summary>
        IEnumerable<NodeSelection> NodesAndHeaders { get; }

        IEnumerable<INodeAddress> NodeAddresses { get; }

        IEnumerable<INodeAddress> HeaderAddresses { get; }

        IEnumerable<INodeAddress> NodeAndHeaderAddresses { get; }

        IEnumerable<IPelvazoTuple> CellTuples { get; }

        IEnumerable<IPelvazoTuple> RowTuples { get; }

        IEnumerable<IPelvazoTuple> ColumnTuples { get; }

        bool AnythingSelected { get; }

        IEnumerable<INodeAddress> SelectedColumnNodes { get; }

        IEnumerable<INodeAddress> SelectedRowNodes { get; }
    }
}
