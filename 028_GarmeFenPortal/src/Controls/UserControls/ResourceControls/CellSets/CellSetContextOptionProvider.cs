/*
 * Turns the actions that the cell set action provider reports for a selection into client-side
 * context menu items. ContextItems flattens each action into zero or more items through a lazy
 * iterator. Drill down, drill up and drill through only produce items when the current user may
 * explore this cell set resource and the simple pivot view switch is off. A drill-through action
 * expands into one drill-across item per usable, permitted target, followed by the default
 * drill-through item when that is allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.OptionItemTypes.ContextMenu;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Text;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets {
	public class CellSetContextOptionProvider {
		private ICellSetContextActionProvider _cellSetContextActionProvider;
		private CellSetResource _cellSetResource;
		private PreventConsumerDefaultDrillThrough _preventConsumerDefaultDrillThrough;
		private ISecurityService _securityService;
		private IDrillThroughSecurityChecker _drillThroughSecurityChecker;
		private IUserProvider _userProvider;

		public CellSetContextOptionProvider(
			ICellSetContextActionProvider cellSetContextActionProvider,
			CellSetResource cellSetResource,
			PreventConsumerDefaultDrillThrough preventConsumerDefaultDrillThrough,
			ISecurityService securityService,
			IDrillThroughSecurityChecker drillThroughSecurityChecker,
			IUserProvider userProvider) {
			_cellSetContextActionProvider = cellSetContextActionProvider;
			_cellSetResource = cellSetResource;
			_preventConsumerDefaultDrillThrough = preventConsumerDefaultDrillThrough;
			_securityService = securityService;
			_drillThroughSecurityChecker = drillThroughSecurityChecker;
			_userProvider = userProvider;
		}

		/// <summary>
		/// Nothing runs until the result is enumerated, and the permission checks run again for
		/// each action during enumeration, so enumerating twice queries security twice.
		/// </summary>
		public IEnumerable<PelvazoOptionItemBase> ContextItems(CellSetSelectionContext context) =>
			_cellSetContextActionProvider.Actions(context).SelectMany(CreateContextOptionItem);

		private IEnumerable<PelvazoOptionItemBase> CreateContextOptionItem(
			AnalysisContextAction analysisContextAction) {
			// An unrecognised action type throws only when enumeration reaches that action, not
			// when ContextItems is called.
			switch(analysisContextAction.Type) {
				case AnalysisContextActionType.DrillDown:
					if(CanExplore && !PortalSwitch.SimplePivotView.Enabled)
						yield return CreateDrillDownItem();
					break;
				case AnalysisContextActionType.DrillUp:
					if(CanExplore && !PortalSwitch.SimplePivotView.Enabled)
						yield return CreateDrillUpItem();
					break;
				case AnalysisContextActionType.DrillThrough:
					if(CanExplore && !PortalSwitch.SimplePivotView.Enabled) {
						// The resource must implement IDrillSource, or the cast throws.
						// Drill-across items are yielded before the default drill-through item.
						foreach(var item in CreateDrillAcrossItems((IDrillSource) _cellSetResource))
							yield return item;
						if(CanCreateDefaultDrillThrough) yield return CreateDrillThroughItem();
					}
					break;
				// Cube actions are not gated by CanExplore or the simple view switch. The cast
				// assumes this type is always built as the generic action carrying IPelvazoAction
				// data.
				case AnalysisContextActionType.CubeAction:
					yield return CreateCellActionItem(
								((AnalysisContextAction<IPelvazoAction>) analysisContextAction).Data);
					break;
				default:
					throw new InvalidEnumArgumentException("analysisContextAction",
						(int) analysisContextAction.Type, typeof(AnalysisContextAction));
			}
		}

		/// <summary>
		/// Recomputed on every read from the resource properties and the user that the user
		/// provider currently returns.
		/// </summary>
		private bool CanExplore => _securityService.CanExplore(_cellSetResource.Properties, _userProvider.User);

		/// <summary>
		/// Binds the item to the client-side MemberAction handler. The action name becomes the id
		/// suffix, and the action content travels as the item value.
		/// </summary>
		private static PelvazoOptionItemBase CreateCellActionItem(IPelvazoAction action) {
			var cmi = ContextMenuItemBuilder.BuildOptionItem(EventHandlerLocation.Client,
				typeof(MemberAction),
				action.Caption,
				12, action.Description);
			cmi.IdSuffix = action.Name;
			cmi.Value = action.Content;
			return cmi;
		}

		/// <summary>
		/// The resource must enable the default detail-report drill-through. If consumers are then
		/// prevented, only a user who can design DrillThroughCellSet in the resource's organization
		/// qualifies. For example, flag on, prevention on and no design right gives false.
		/// </summary>
		private bool CanCreateDefaultDrillThrough =>
			_cellSetResource.DefaultDetailReportDrillThrough &&
			(!_preventConsumerDefaultDrillThrough.Value ||
				_securityService.CanDesignType(_cellSetResource.Organization, typeof(DrillThroughCellSet)));

		private static PelvazoOptionItemBase CreateDrillUpItem() => ContextMenuItemBuilder.BuildOptionItem(
			EventHandlerLocation.Client, typeof(ContextDrillUp), CellSetText.Label_DrillUp, 0,
			CellSetText.Tooltip_DrillUp);

		private static PelvazoOptionItemBase CreateDrillDownItem() =>
			ContextMenuItemBuilder.BuildOptionItem(
				EventHandlerLocation.Client, typeof(ContextDrillDown),
				CellSetText.Label_DrillDown, 1, CellSetText.Tooltip_DrillDown);

		/// <summary>
		/// Shares the ContextDrillThrough handler with the drill-across items but passes
		/// Guid.Empty's string where those pass a target resource id.
		/// </summary>
		private static PelvazoOptionItemBase CreateDrillThroughItem() {
			return ContextMenuItemBuilder.BuildOptionItem(
				EventHandlerLocation.Client, typeof(ContextDrillThrough),
				DrillThroughText.Label_CreateDrillThrough, 30,
				CellSetText.Tooltip_DrillThrough,
				Guid.Empty.ToString());
		}

		private IEnumerable<PelvazoOptionItemBase> CreateDrillAcrossItems(
			IDrillSource drillSource) {
			// Mutates the drill source by pruning missing targets before they are read. Remaining
			// targets must be usable and pass the drill-through checker.
			drillSource.RemoveMissingTargets();
			return drillSource.DrillTargets
				.Where(
					rr => rr.IsUsable && _drillThroughSecurityChecker.CanDrillThrough(rr.ResourceProperties))
				.Select(CreateDrillAcrossItem);
		}

		/// <summary>
		/// The label embeds the target's name, and the target id is passed in both trailing
		/// argument positions.
		/// </summary>
		private static PelvazoOptionItem CreateDrillAcrossItem(
			ResourceReference<Resource> resourceReference) =>
				ContextMenuItemBuilder.BuildOptionItem(
					EventHandlerLocation.Client, typeof(ContextDrillThrough),
					DrillThroughText.Label_DrillAcrossToResource.FormatWith(resourceReference.Name.Value), 20,
					CellSetText.Tooltip_DrillThrough,
					resourceReference.Id.ToString(), resourceReference.Id.ToString());
	}
}
