/*
 * Gives the client its localized texts by listing the resource classes whose strings are exposed.
 * Each entry wraps a resource class's ResourceManager in a ResourceManagerTextCollectionProvider,
 * and the whole list is handed out through IClientTextProvider. The list holds 49 providers in
 * three commented groups: 38 for the portal, 3 for the client-side controller and 8 for
 * client-side controls. This code uses no types from these namespaces other than those resource
 * classes, the provider wrapper and the registration attribute. So most using directives here
 * serve only to bring resource classes into scope. Removing an entry can leave a directive unused,
 * and adding one may need a new directive.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Portal.Client.ConflictResolution;
using GarmeFen.Portal.Client.DimensionTree;
using GarmeFen.Portal.Client.NotificationHub;
using GarmeFen.Portal.Client.ResourceTranslation;
using GarmeFen.Portal.Client.Welcome;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.QueryDesigners.TemplateInstanceEditors;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Portal.Controls.TreeViews;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes;
using GarmeFen.Portal.Controls.UserControls.ResourceManagement;
using GarmeFen.Portal.Controls.UserControls.RichTextEditor;
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.Helpers.ExportCellLimits;
using GarmeFen.Portal.Models.Admin;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Pages.Diagnostics;
using GarmeFen.Portal.Templates;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    /// <summary>
    /// Registered as the single IClientTextProvider instance. With no access modifier the class is
    /// internal, so other assemblies can reach it only through that interface. It keeps no fields,
    /// so one shared instance carries no state between callers, and each read of
    /// TextCollectionProviders stands alone.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IClientTextProvider) })]
    class PortalClientTextProvider : IClientTextProvider
    {
        // The expression body builds a new array and new provider objects on every read of the
        // property. Callers that read it more than once get fresh instances each time, not a
        // cached list. To expose a new resource class to the client, add a line in the matching
        // group; the texts of a class left out are not offered by this provider. DrillThroughText
        // is written with its full namespace, which fixes the type even if another imported
        // namespace declares a DrillThroughText too. Entries keep their source order, and nothing
        // here removes a resource manager listed twice.
        public IEnumerable<ITextCollectionProvider> TextCollectionProviders => new[]
        {
            //Portal
            new ResourceManagerTextCollectionProvider(KpiText.ResourceManager),
            new ResourceManagerTextCollectionProvider(CellSetText.ResourceManager),
            new ResourceManagerTextCollectionProvider(GarmeFen.Resources.DrillThroughText.ResourceManager),
            new ResourceManagerTextCollectionProvider(PivotTableText.ResourceManager),
            new ResourceManagerTextCollectionProvider(TemplateInstanceEditorText.ResourceManager),
            new ResourceManagerTextCollectionProvider(TreeViewText.ResourceManager),
            new ResourceManagerTextCollectionProvider(PageText.ResourceManager),
            new ResourceManagerTextCollectionProvider(RichTextEditorText.ResourceManager),
            new ResourceManagerTextCollectionProvider(CommonText.ResourceManager),
            new ResourceManagerTextCollectionProvider(SetConnectionText.ResourceManager),
            new ResourceManagerTextCollectionProvider(SlicerText.ResourceManager),
            new ResourceManagerTextCollectionProvider(SimpleSlicerText.ResourceManager),
            new ResourceManagerTextCollectionProvider(UserControlText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ResourcePropertiesText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ControlText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ChartText.ResourceManager),
            new ResourceManagerTextCollectionProvider(DashboardText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ComboBoxText.ResourceManager),
            new ResourceManagerTextCollectionProvider(EmailManagerText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ImportText.ResourceManager),
            new ResourceManagerTextCollectionProvider(SettingsText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ModalPopupText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ResourceControlText.ResourceManager),
            new ResourceManagerTextCollectionProvider(DeployToCubeText.ResourceManager),
            new ResourceManagerTextCollectionProvider(DiagnosticText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ShapeText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ResourceSummaryText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ConsumerViewText.ResourceManager),
            new ResourceManagerTextCollectionProvider(WebFarmText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ResourceText.ResourceManager),
            new ResourceManagerTextCollectionProvider(AuthenticationText.ResourceManager),
            new ResourceManagerTextCollectionProvider(InitializationText.ResourceManager),
            new ResourceManagerTextCollectionProvider(BrandingSettingsText.ResourceManager),
            new ResourceManagerTextCollectionProvider(InitializationTooltips.ResourceManager),
            new ResourceManagerTextCollectionProvider(ResourceControlTooltips.ResourceManager),
            new ResourceManagerTextCollectionProvider(SettingsTooltips.ResourceManager),
            new ResourceManagerTextCollectionProvider(HelpMenuText.ResourceManager),
            new ResourceManagerTextCollectionProvider(LegendPlacementText.ResourceManager),
            
            //Client-side Controller
            new ResourceManagerTextCollectionProvider(ResourceTranslationText.ResourceManager),
            new ResourceManagerTextCollectionProvider(NotificationText.ResourceManager),
            new ResourceManagerTextCollectionProvider(WelcomeText.ResourceManager),

            //Client-side Controls
            new ResourceManagerTextCollectionProvider(ConflictResourceText.ResourceManager),
            new ResourceManagerTextCollectionProvider(DashboardResourceText.ResourceManager),
            new ResourceManagerTextCollectionProvider(QueryPlaceholderText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ConflictResolutionText.ResourceManager),
            new ResourceManagerTextCollectionProvider(PublicationRuleText.ResourceManager),
            new ResourceManagerTextCollectionProvider(DimensionTreeText.ResourceManager),
            new ResourceManagerTextCollectionProvider(ExportCellLimitText.ResourceManager),
            new ResourceManagerTextCollectionProvider(CopilotText.ResourceManager),
        };
    }
}
