/*
 * Extends the cell set view option provider for Analysis resources. It appends Analysis-only
 * postback handlers to the inherited ones, and it builds the resource-level option provider from
 * services resolved for this control's state pocket. The base class calls both overrides.
 * CreateResourceOptionProvider is reached through the base ResourceOptionProvider property, which
 * then sets permission flags on the returned object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.OptionItemTypes.ContextMenu;
using GarmeFen.Portal.OptionItemTypes.Data;
using GarmeFen.Portal.OptionItemTypes.Data.ColumnFilters;
using GarmeFen.Portal.OptionItemTypes.Home;
using GarmeFen.Portal.OptionItemTypes.Home.ExportTypes;
using GarmeFen.Resources.CellSets;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
    public class AnalysisViewOptionProvider : CellSetViewOptionProvider<Analysis>
    {
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(CellSetInteractive<Analysis> control)
        {
            // Base mappings come first, then the Analysis ones. Concat is lazy, so neither
            // sequence runs until the caller enumerates the result.
            return base.GetPostbackActions(control).Concat(GetAnalysisPostbackActions(control));
        }

        private IEnumerable<PelvazoOptionItemMapping> GetAnalysisPostbackActions(CellSetInteractive<Analysis> control)
        {
            // The control may be a CellSetInteractive that is not an AnalysisView. In that case
            // this iterator yields nothing and only the base mappings remain.
            var analysisView = control as AnalysisView;
            if (analysisView != null)
            {
                yield return new PelvazoOptionItemMapping(typeof(Transpose), analysisView.Transpose_Action);
                // All three column filter option types route to the same
                // ColumnFilterMenuItem_Action handler. The three row filter types below likewise
                // share RowFilterMenuItem_Action.
                yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.Data.ColumnFilters.None), analysisView.ColumnFilterMenuItem_Action);
                yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.Data.ColumnFilters.Empty), analysisView.ColumnFilterMenuItem_Action);
                yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.Data.ColumnFilters.EmptyZero), analysisView.ColumnFilterMenuItem_Action);
                yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.Data.RowFilters.None), analysisView.RowFilterMenuItem_Action);
                yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.Data.RowFilters.Empty), analysisView.RowFilterMenuItem_Action);
                yield return new PelvazoOptionItemMapping(typeof(GarmeFen.Portal.OptionItemTypes.Data.RowFilters.EmptyZero), analysisView.RowFilterMenuItem_Action);
            }
        }

        protected override CellSetOptionProvider CreateResourceOptionProvider()
        {
            // Assigned inside the callback below. If the callback is not invoked, the null is
            // returned unchanged.
            AnalysisOptionProvider optionProvider = null;

            // The lambda parameters match the seven type arguments by position, and all seven are
            // resolved for this control's state pocket key.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<PreventConsumerDefaultDrillThrough, ISecurityService, IUserProvider, IUrlResolver, IViewState, IOrganizationScopedProfile, ICopilotAccessLevels>((preventConsumerDefaultDrillThrough,securityService,userProvider, urlResolver, viewState, profile, copilotAccess) =>
            {
                // Controller comes from the base class, which looks it up by the same state pocket
                // key, so the resource and the services share one state pocket.
                optionProvider = new AnalysisOptionProvider(Controller.ResourceInstance, preventConsumerDefaultDrillThrough, securityService, userProvider, urlResolver, viewState, profile, copilotAccess);
            });

            return optionProvider;
        }
    }
}
