/*
 * Undoable command that expands one member of the chart view, identified by MemberHash; Revert
 * collapses that member again rather than restoring any saved state.
 */
using GarmeFen.Resources.CellSets.ExpandCollapses;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
    public class ExpandMemberCommand : ICommand
    {
        private readonly IChartViewState viewState;

        public ExpandMemberCommand(IChartViewState viewState)
        {
            this.viewState = viewState;
        }

        /// <summary>
        /// Parsed and looked up in the current snapshot on every access, so MemberHash must be set
        /// before Execute or Revert.
        /// </summary>
        private IPelvazoMember Member
        {
            get { return viewState.Snapshot.GetMember(NodeMemberHash.Parse(MemberHash)); }
        }

        public string MemberHash { get; set; }

        public void Execute()
        {
            new MemberExpander(viewState.ResourceInstance, Member).Expand();
        }

        public void Revert()
        {
            new MemberCollapser(viewState.ResourceInstance, Member).Collapse();
        }
    }
}
