/*
 * Publishes the portal's tooltip text sets through one ITooltipProvider registered by the
 * attribute. Each set pairs a dotted key with a text collection provider that wraps the static
 * ResourceManager of a tooltip resources class, so the text itself is read from those resources.
 * The iterator yields nine entries in a fixed order and builds new wrapper objects on every
 * enumeration.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Portal.Models.Admin;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Client.ResourceTranslation;
using GarmeFen.Portal.Client.ResourceExplorer;
using GarmeFen.Portal.Client.DimensionTree;
using GarmeFen.Portal.Client.TemplateExplorer;
using Pelvazo.Web.Core.Tooltips;


namespace GarmeFen.Portal.Modules;

/// <summary>
/// All portal tooltips provider
/// </summary>
[SingleInstance(As = new[] { typeof(ITooltipProvider) })]
public class PortalTooltipProvider : ITooltipProvider {
    // Adding a tooltip set takes one more yield with a distinct key and its resources class's
    // ResourceManager; nothing else in this provider has to change.
    public IEnumerable<TooltipInfo> ScriptedTooltips {
        get {
            // Keys combine the GarmeFen.Tooltips prefix with a short area name, and each area has
            // its own resources class.
            yield return new TooltipInfo(
				"GarmeFen.Tooltips.Initialization", 
				new ResourceManagerTextCollectionProvider(InitializationTooltips.ResourceManager));
			
			yield return new TooltipInfo(
				"GarmeFen.Tooltips.ResourceControl",
				new ResourceManagerTextCollectionProvider(ResourceControlTooltips.ResourceManager));
			
			yield return new TooltipInfo(
				"GarmeFen.Tooltips.Shape",
				new ResourceManagerTextCollectionProvider(ShapeTooltips.ResourceManager));

			yield return new TooltipInfo(
				"GarmeFen.Tooltips.Settings",
				new ResourceManagerTextCollectionProvider(SettingsTooltips.ResourceManager));

			yield return new TooltipInfo(
				"GarmeFen.Tooltips.ResourceTranslation",
				new ResourceManagerTextCollectionProvider(ResourceTranslationTooltips.ResourceManager));

			yield return new TooltipInfo(
				"GarmeFen.Tooltips.ResourceExplorer",
				new ResourceManagerTextCollectionProvider(ResourceExplorerTooltips.ResourceManager));

			yield return new TooltipInfo(
				"GarmeFen.Tooltips.DimensionTree",
				new ResourceManagerTextCollectionProvider(DimensionTreeTooltips.ResourceManager));

			yield return new TooltipInfo(
				"GarmeFen.Tooltips.TemplateExplorer",
				new ResourceManagerTextCollectionProvider(TemplateExplorerTooltips.ResourceManager));

			yield return new TooltipInfo(
				"GarmeFen.Tooltips.Copilot",
				new ResourceManagerTextCollectionProvider(CopilotTooltips.ResourceManager));
		}
	}
}
