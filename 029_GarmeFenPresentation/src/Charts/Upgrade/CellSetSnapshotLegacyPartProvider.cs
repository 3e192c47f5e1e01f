/*
 * Exposes a cell set snapshot and its query resource in the hash-keyed and address-keyed forms
 * that legacy chart parts use. Tuple and cell hashes come from the injected generator as plain
 * strings. They map back to tuples, or to cell addresses built from major members followed by
 * minor members. Other members answer layout questions about measures and the minor tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Presentation.Charts.Upgrade
{
    public class CellSetSnapshotLegacyPartProvider : ICellSetSnapshotLegacyPartProvider
    {
        private readonly ICellSetSnapshot _snapshot;
        private readonly CellSetResource _resource;
        private readonly ILegacyTupleHashGenerator _hashGenerator;

        public CellSetSnapshotLegacyPartProvider(ICellSetSnapshot snapshot, CellSetResource resource, ILegacyTupleHashGenerator hashGenerator)
        {
            _snapshot = snapshot;
            _resource = resource;
            _hashGenerator = hashGenerator;
        }

        public bool MeasureAxisIsRows => _resource.Query.RowsAxis.Dimensionality.Contains("[Measures]");

        /// <summary>
        /// Only the major tree is checked; if it has no measure nodes, All yields true.
        /// </summary>
        public bool AllMeasuresAreCalculated => _snapshot.MajorTree.PreOrderTree().Where(n => n.Hierarchy == "[Measures]").All(n => n.Member.IsCalculated);

        /// <summary>
        /// Major-tree nodes come before minor-tree nodes in the sequence fed to the dictionary.
        /// </summary>
        public IDictionary<string, IPelvazoTuple> AllTupleHashesToTuples() => _snapshot.MajorTree.PreOrderTree().Concat(_snapshot.MinorTree.PreOrderTree())
            .ToDictionarySafe(GenerateTupleHash, n => n.Tuple);

        private string GenerateTupleHash(ICellSetNode node) => _hashGenerator.GenerateTupleHash(node.Tuple).ToPlainString();

        public IDictionary<string, CellAddress> AllCellHashesToCellAddresses() => _snapshot.Cells.ToDictionary(GenerateCellHash, a => new CellAddress(a.MajorTuple.Members.Concat(a.MinorTuple.Members)));

        private string GenerateCellHash(IAddressedCell cell) => _hashGenerator.GenerateCellHash(cell).ToPlainString();

        public IEnumerable<IPelvazoMember> FilterToMinorMembers(IEnumerable<IPelvazoMember> tupleMembers)
        {
            // The set gives constant-time lookups, and the input's order and repeats are kept.
            var minorMemberSet = _snapshot.MinorTree.PreOrderTree().Select(n => n.Member).ToHashSet();
            return tupleMembers.Where(minorMemberSet.Contains);
        }

        /// <summary>
        /// One address per major leaf: for leaf (A,B) and minor tuple (X), the address is A,B,X, or
        /// B,X when repeated horizontally.
        /// </summary>
        public IEnumerable<CellAddress> CellsForMinorNode(IPelvazoTuple minorTuple, bool isRepeatedHorizontally) => _snapshot.MajorTree.TreeLeaves()
            .Select(majorNode => new CellAddress((!isRepeatedHorizontally ? majorNode.Tuple.Members : majorNode.Tuple.Members.Skip(1))
            .Concat(minorTuple.Members)));
    }
}
