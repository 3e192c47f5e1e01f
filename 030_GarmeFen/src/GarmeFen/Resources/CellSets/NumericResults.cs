/*
 * Wraps another ICellSetResults and keeps only cells that have content which is either a real
 * number or a null value. It then prunes both trees to nodes that have at least one leaf
 * referenced by such a cell. Cells is filtered on first read and cached in _cells. TuplesHaveCells
 * collects every major and minor tuple of those cells once and caches the set in _tuplesHaveCells.
 * The trees are rebuilt on each read but reuse both caches, so changes in the base results after
 * the first read are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.XpressionGrid;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Resources.CellSets
{
    public class NumericResults : ICellSetResults
    {
        private readonly ICellSetResults _baseResults;
        private HashSet<IPelvazoTuple> _tuplesHaveCells;
        private IReadOnlyList<IAddressedCell> _cells;

        public NumericResults(ICellSetResults baseResults)
        {
            _baseResults = baseResults ?? throw new ArgumentNullException("baseResults");
        }

        public ICellSetTree MajorTree => FilterTree(_baseResults.MajorTree);
        public ICellSetTree MinorTree => FilterTree(_baseResults.MinorTree);

        private ICellSetTree FilterTree(ICellSetTree tree)
        {
            return new CellSetTree(FilterNodes(tree.RootNodes));
        }

        private IEnumerable<ICellSetNode> FilterNodes(IEnumerable<ICellSetNode> nodes)
        {
            return nodes.Where(HasCells).Select(n => new FilteredCellSetNode(n, FilterNodes));
        }

        private bool HasCells(ICellSetNode node)
        {
            // Example: a node whose leaves carry tuples A and B stays when some kept cell uses B
            // as its major or minor tuple. If neither is used, the node is dropped with its whole
            // subtree, because Where runs before the children are wrapped.
            return node.Leaves().Any(leaf => TuplesHaveCells.Contains(leaf.Tuple));
        }

        private HashSet<IPelvazoTuple> TuplesHaveCells => _tuplesHaveCells ?? (_tuplesHaveCells = BuildCellTuples());

        private HashSet<IPelvazoTuple> BuildCellTuples()
        {
            var tuplesHaveCells = new HashSet<IPelvazoTuple>();
            // Reading Cells here fills _cells first if it is still empty, so both caches come from
            // the same filtered list.
            Cells.ForEach(cell =>
            {
                tuplesHaveCells.Add(cell.MajorTuple);
                tuplesHaveCells.Add(cell.MinorTuple);
            });
            return tuplesHaveCells;
        }

        public IReadOnlyList<IAddressedCell> Cells => _cells ??
                                                      (_cells = _baseResults.Cells
                                                          .Where(c =>
                                                              c.HasContent &&
                                                              (c.Content.IsValueNull || c.Content.IsRealNumber))
                                                          .ToList());
    }
}
