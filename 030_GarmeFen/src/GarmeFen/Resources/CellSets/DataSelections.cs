/*
 * Immutable record of a grid selection: a mode plus the selected nodes, headers and cells. All
 * derived properties recompute from those sequences on every access. The extension class
 * classifies a selection by whether it contains column nodes, row nodes or cells, and splits cells
 * into their row and column nodes.
 */
namespace GarmeFen.Resources.CellSets
{
    using System.Collections.Generic;
    using System.Linq;


    using Pelvazo.Collections;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.XpressionGrid;

    public class DataSelections : IDataSelections
    {
        /// <summary>
        /// Shared empty selection in Freeform mode with empty arrays, for which AnythingSelected is
        /// false.
        /// </summary>
        public static readonly IDataSelections Empty = new DataSelections(NewSelectionMode.Freeform, new NodeSelection[] { }, new NodeSelection[] { }, new CellSelection[] { });

        /// <summary>
        /// The sequences are stored as passed, without copying. A lazy sequence is therefore
        /// enumerated again on each property access.
        /// </summary>
        public DataSelections(NewSelectionMode mode, IEnumerable<NodeSelection> nodes, IEnumerable<NodeSelection> headers, IEnumerable<CellSelection> cells)
        {
            Mode = mode;
            Nodes = nodes;
            Headers = headers;
            Cells = cells;
        }

        public NewSelectionMode Mode { get; }
        public IEnumerable<NodeSelection> Nodes { get; }
        public IEnumerable<NodeSelection> Headers { get; }
        public IEnumerable<CellSelection> Cells { get; }

        public IEnumerable<NodeSelection> NodesAndHeaders => Nodes.Concat(Headers);

        public IEnumerable<INodeAddress> NodeAddresses => Nodes.Select(n => n.Address);
        public IEnumerable<INodeAddress> HeaderAddresses => Headers.Select(n => n.Address);
        public IEnumerable<INodeAddress> NodeAndHeaderAddresses => NodesAndHeaders.Select(n => n.Address);

        public IEnumerable<IPelvazoTuple> CellTuples => Cells.Select(c => c.Tuple);
        /// <summary>
        /// Row and column tuples draw on both nodes and headers, filtered by each selection's own
        /// row or column flag.
        /// </summary>
        public IEnumerable<IPelvazoTuple> RowTuples => NodesAndHeaders.Where(n => n.IsRowNode).Select(GetTuple);
        public IEnumerable<IPelvazoTuple> ColumnTuples => NodesAndHeaders.Where(n => n.IsColumnNode).Select(GetTuple);
        /// <summary>
        /// Any mode other than Freeform counts as a selection, even when all three sequences are
        /// empty.
        /// </summary>
        public bool AnythingSelected => Mode != NewSelectionMode.Freeform || Nodes.Any() || Headers.Any() || Cells.Any();

        public IEnumerable<INodeAddress> SelectedColumnNodes => GetSelectedNodes(SnapshotTree.Columns);
        public IEnumerable<INodeAddress> SelectedRowNodes => GetSelectedNodes(SnapshotTree.Rows);

        /// <summary>
        /// Matches on the selection's Tree rather than its row or column flag. The result is
        /// materialized to a new list on every call.
        /// </summary>
        private IEnumerable<INodeAddress> GetSelectedNodes(SnapshotTree snapshotTree)
        {
            return NodesAndHeaders.Where(s => s.Tree == snapshotTree).Select(s => s.Address).ToList();
        }

        private static IPelvazoTuple GetTuple(NodeSelection node)
        {
            return node.Address.Tuple;
        }
    }

    public static class DataSelectionsExtensions
    {
        /// <summary>
        /// Despite the name, "headers" here means any column or row selection from either Nodes or
        /// Headers. The method requires at least one of these and no cell tuples.
        /// </summary>
        public static bool OnlyHeadersSelected(this IDataSelections selections)
        {
            return (selections.SelectedColumnNodes.Any() || selections.SelectedRowNodes.Any()) && selections.CellTuples.None();
        }

        public static bool OnlyCellsSelected(this IDataSelections selections)
        {
            return selections.CellTuples.Any() && !selections.SelectedColumnNodes.Any() && !selections.SelectedRowNodes.Any();
        }

        public static bool BothColumnsAndRowsSelected(this IDataSelections selections)
        {
            return selections.SelectedColumnNodes.Any() && selections.SelectedRowNodes.Any();
        }

        /// <summary>
        /// Yields one node per cell, in cell order: Node1 when it is a row node, otherwise Node2.
        /// ColumnNodes applies the same rule with the column flag.
        /// </summary>
        public static IEnumerable<NodeSelection> RowNodes(this IEnumerable<CellSelection> cells)
        {
            return cells.Select(c => c.Node1.IsRowNode ? c.Node1 : c.Node2);
        }

        public static IEnumerable<NodeSelection> ColumnNodes(this IEnumerable<CellSelection> cells)
        {
            return cells.Select(c => c.Node1.IsColumnNode ? c.Node1 : c.Node2);
        }
    }
}
