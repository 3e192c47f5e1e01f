/*
 * Creates the option provider for drill-through cell set views. The DrillThroughOptionProvider is
 * built inside a callback that receives a URL resolver, view state, organization-scoped profile
 * and copilot access levels resolved for the control's state pocket, plus the controller's
 * resource instance.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Core.Copilot;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSets;

public class DrillThroughViewOptionProvider : CellSetViewOptionProvider<DrillThroughCellSet>
{
	protected override CellSetOptionProvider CreateResourceOptionProvider()
	{
		DrillThroughOptionProvider optionProvider = null;
		Modules.FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey)
			.With<Pelvazo.Web.Core.Api.IUrlResolver, Pelvazo.Web.Core.Resources.IViewState, GarmeFen.Core.Security.IOrganizationScopedProfile, ICopilotAccessLevels>((urlResolver, viewState, profile, copilotAccess) => {
				optionProvider = new(Controller.ResourceInstance, urlResolver, viewState, profile, copilotAccess);
			});
			
		// This returns null if the callback was not invoked.
		return optionProvider;
	}
}
