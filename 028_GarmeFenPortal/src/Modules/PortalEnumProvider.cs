/*
 * Publishes a fixed list of enum types, each paired with a dotted namespace string, as a single
 * IEnumProvider registered through the attribute. The list comes from an iterator, so each
 * enumeration of Enums yields new EnumInfo objects in the same order, and adding an enum means
 * adding one more yield here.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Enums;
using Pelvazo.Web.Core;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Profiling;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Core.BackgroundTasks;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;
using GarmeFen.Core.Resources;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Modules;

[SingleInstance(As = new[] { typeof(IEnumProvider) })]
public class PortalEnumProvider : IEnumProvider {
	public IEnumerable<EnumInfo> Enums {
		get {
			// TaskStatus is the background-task enum named by the alias at the top of the file.
			yield return new EnumInfo { Namespace = "Pelvazo.BackgroundTasks", EnumType = typeof(TaskStatus) };
			// The namespace strings are labels chosen per entry, not the enums' CLR namespaces,
			// and several entries share one, such as the two RibbonItems entries.
			yield return new EnumInfo { Namespace = "Pelvazo.RibbonItems", EnumType = typeof(EventHandlerLocation) };
			yield return new EnumInfo { Namespace = "Pelvazo.RibbonItems", EnumType = typeof(OptionDisplayTargets) };
			yield return new EnumInfo { Namespace = "Pelvazo", EnumType = typeof(SaveType) };
			yield return new EnumInfo { Namespace = "Pelvazo.Resources", EnumType = typeof(NameValidateStatus) };
			yield return new EnumInfo { Namespace = "Pelvazo", EnumType = typeof(AnalysisContextActionType) };
			yield return new EnumInfo { Namespace = "Pelvazo.Resources.CellSets", EnumType = typeof(SortOrder) };
			yield return new EnumInfo { Namespace = "Pelvazo.Dashboards", EnumType = typeof(ImageDisplay) };
			yield return new EnumInfo { Namespace = "Pelvazo.Dashboards", EnumType = typeof(DashboardSizeMode) };
			yield return new EnumInfo { Namespace = "Pelvazo", EnumType = typeof(BrandingResource) };
			yield return new EnumInfo { Namespace = "Pelvazo.Debug", EnumType = typeof(ProfilingType) };
		}
	}
}
