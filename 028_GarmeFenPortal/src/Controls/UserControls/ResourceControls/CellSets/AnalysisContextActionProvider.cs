/*
 * Builds the context actions offered for a selection in a cell set view. In order, it yields
 * drill-up and drill-down actions, then a drill-through action, then whatever the cell-action and
 * member-action providers return. The first two kinds appear only when the security service lets
 * the current user explore the resource. Drill decisions come from the members gathered by
 * GetAllSelectedMembers, checked against the connection's cube definition.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
	public class AnalysisContextActionProvider : ICellSetContextActionProvider
	{
		public AnalysisContextActionProvider(
			ICellActionContextActionProvider cellActionContextActionProvider,
			ISecurityService securityService,
			IUserProvider currentUser,
			ICubeDefinitionFactory cubeDefinitionFactory,
			ICellSetDrillThrough drillThrough,
			IMemberActionContextActionProvider memberActionContextActionProvider)
		{
			_cellActionContextActionProvider = cellActionContextActionProvider;
			_securityService = securityService;
			_currentUser = currentUser;
			_cubeDefinitionFactory = cubeDefinitionFactory;
			_drillThrough = drillThrough;
			_memberActionContextActionProvider = memberActionContextActionProvider;
		}

		/// <summary>
		/// This is an iterator, so the security check and the provider calls run only when the
		/// result is enumerated. Cell and member actions are added whether or not the user may
		/// explore.
		/// </summary>
		public IEnumerable<AnalysisContextAction> Actions(CellSetSelectionContext context)
		{
			if (_securityService.CanExplore(context.ResourceInstance.Properties, _currentUser.User))
			{
				foreach (var ddAction in GetDrillUpDownActions(context))
				{
					yield return ddAction;
				}

				// Drill-through also needs the resource to implement IDrillSource and the
				// drill-through service to accept the selections.
				if (context.ResourceInstance is IDrillSource && _drillThrough.SelectionCanBeDrilledThrough(context.Selections))
				{
					yield return new AnalysisContextAction(AnalysisContextActionType.DrillThrough);
				}
			}
			foreach (var action in _cellActionContextActionProvider.CellActions(context))
			{
				yield return action;
			}
			foreach (var memberAction in _memberActionContextActionProvider.MemberActions(context))
			{
				yield return memberAction;
			}
		}
		private IEnumerable<AnalysisContextAction> GetDrillUpDownActions(CellSetSelectionContext context)
		{
			var cubeDef = _cubeDefinitionFactory.GetCubeDef(context.ResourceInstance.Connection);
			var members = GetAllSelectedMembers(context).ToList();

			// All is true on an empty list, so an empty selection yields no drill actions, as does
			// one made only of QueryMember objects.
			if (members.All(m => m is QueryMember))
			{
				yield break;
			}

			// Each action is yielded at most once, however many members qualify. A member that has
			// a parent and is not a leaf produces both DrillUp and DrillDown.
			if (members.Any(m => m.ParentUniqueName.IsNotEmpty()))
			{
				yield return new AnalysisContextAction(AnalysisContextActionType.DrillUp);
			}

			if (members.Any(m => !cubeDef.IsLeaf(m.UniqueName)))
			{
				yield return new AnalysisContextAction(AnalysisContextActionType.DrillDown);
			}
		}

		private static IEnumerable<IPelvazoMember> GetAllSelectedMembers(CellSetSelectionContext context)
		{
			var fromRowsAndColumns = context.Selections.NodesAndHeaders.Where(n => !n.IsBlank && !n.IsHierarchyHeaderNode).Select(h => h.NodeMember);

			var queryHierarchies = context.ResourceInstance.Query.Axes.SelectMany(a => a.Dimensionality)
			                              .ToHashSet();

			// Cell members are deduplicated and kept only when their hierarchy is on one of the
			// query's axes. Tuple members of any other hierarchy, and members with no hierarchy,
			// are dropped.
			var fromCells = context.Selections.Cells.Where(c => !c.IsBlank)
			                       .SelectMany(c => c.Tuple.Members)
			                       .Distinct()
			                       .Where(m => m.Hierarchy != null && queryHierarchies.Contains(m.Hierarchy));

			// Header members are not deduplicated against cell members, which does not matter for
			// the Any and All checks that use them.
			return fromRowsAndColumns.Concat(fromCells);
		}

		private readonly ICellActionContextActionProvider _cellActionContextActionProvider;
		private readonly ISecurityService                 _securityService;
		private readonly IMemberActionContextActionProvider _memberActionContextActionProvider;
		private readonly ICellSetDrillThrough _drillThrough;
		private readonly IUserProvider                    _currentUser;
		private readonly ICubeDefinitionFactory           _cubeDefinitionFactory;
	}
}
