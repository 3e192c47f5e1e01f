/*
 * Base for undoable commands that apply to the nodes and cells a user has selected on a chart. It
 * turns ChartSelections into tuples through the view state, then into series appearances for the
 * selected nodes and point appearances for the selected cells. Each has a get-or-create form and a
 * form that reads only existing appearances. ChartSelections must be set before any of these
 * members is read, and each one is re-evaluated every time it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Charts;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public abstract class SelectionsCommand : ICommand
    {
        private readonly IChartViewState viewState;

        public abstract void Execute();
        public abstract void Revert();

        protected SelectionsCommand(IChartViewState viewState)
        {
            this.viewState = viewState;
        }

        public ClientChartSelections ChartSelections { get; set; }

        protected IEnumerable<SeriesAppearance> SelectedNodeAppearances
        {
            // Creates any missing series appearances, unlike ExistingSelectedNodeAppearances,
            // which only reads the existing ones.
            get { return SelectedNodeTuples.Select(ChartAppearance.Series.GetOrCreate).NotNull(); }
        }

        protected IEnumerable<SeriesAppearance> ExistingSelectedNodeAppearances
        {
            get { return SelectedNodeTuples.Select(ChartAppearance.Series.Get).NotNull(); }
        }

        /// <summary>
        /// Tests each stored point against every selected node tuple and keeps the points whose key
        /// the tuple is a subset of; the cost grows with points times selected nodes.
        /// </summary>
        protected IEnumerable<PointAppearance> ExistingCellAppearancesUnderSelectedNodes
        {
            get
            {
                return ChartAppearance.Points.Points
                    .Where(p => SelectedNodeTuples.Any(tuple => new PelvazoTuple(tuple.Members).IsSubsetOf(p.Key)))
                    .Select(p => p.Value);
            }
        }

        private IEnumerable<IPelvazoTuple> SelectedNodeTuples
        {
            get { return ChartSelections.Nodes.Select(viewState.GetTuple); }
        }

        protected IEnumerable<PointAppearance> SelectedCellAppearances
        {
            get { return SelectedCellAddresses.Select(ChartAppearance.Points.GetOrCreate).NotNull(); }
        }

        protected IEnumerable<PointAppearance> SelectedCellExistingAppearances
        {
            get { return SelectedCellAddresses.Select(ChartAppearance.Points.Get).NotNull(); }
        }

        private IEnumerable<CellAddress> SelectedCellAddresses
        {
            // Each selected intersection becomes a cell address by joining the major node's
            // members with the minor node's members, in that order.
            get { return ChartSelections.Intersections.Select(
                i =>
                {
                    var majorNodeTuple = MajorNodeOrRootTuple(i);
                    var minorNodeTuple = MinorNodeOrRootTuple(i);

                    return new CellAddress(majorNodeTuple.Members.Concat(minorNodeTuple.Members));
                }
            ); }
        }

        private IPelvazoTuple MajorNodeOrRootTuple(ChartIntersectionSelection intersection)
        {
            return SelectedNodeWithMembersOrDefault(intersection.MajorNode, viewState.Snapshot.MajorTree.RootNodes.FirstOrDefault());
        }

        private IPelvazoTuple MinorNodeOrRootTuple(ChartIntersectionSelection intersection)
        {
            return SelectedNodeWithMembersOrDefault(intersection.MinorNode, viewState.Snapshot.MinorTree.RootNodes.FirstOrDefault());
        }

        /// <summary>
        /// When the selected node has no member hashes, this falls back to a tuple of the default
        /// node's member. For example, an intersection with an empty major node and minor node M
        /// gives the address made of the first major root's member followed by M's members.
        /// </summary>
        private IPelvazoTuple SelectedNodeWithMembersOrDefault(ChartNodeSelection selectedNode, ICellSetNode defaultNode)
        {
            return selectedNode.MemberHashes.Any() 
                ? viewState.GetTuple(selectedNode) 
                : new PelvazoTuple(defaultNode.Member);
        }

        protected ChartAppearanceSettings ChartAppearance
        {
            get { return viewState.ChartAppearance; }
        }    
    }
}
