using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Resources.DataSources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// This module contains the DI default registrations for resource resolution
/// </summary>
public class ResourceResolutionsModule : Module {
	/// <summary>
	/// Registers the view modules for resource resolution views
	/// </summary>
	/// <param name="builder">The builder used for DI registrations</param>
	protected override void Load(ContainerBuilder builder) {
		// Keyed by view state type, so the matching view module is selected from the type of the
		// view state being shown.
		builder.RegisterType<MapConnectionsViewModule>().Keyed<IViewModule>(typeof(MapConnectionsViewState));
		builder.RegisterType<MapResourcesViewModule>().Keyed<IViewModule>(typeof(MapResourcesViewState));
	}
}

/// <summary>
/// Exposes the cube mapping provider held by the current MapConnectionsViewState, so it must be
/// resolvable in the view scope.
/// </summary>
internal class MapConnectionsViewModule : IViewModule {
	public void ConfigureForView(ContainerBuilder builder) {
		// Each resolve reads the provider from the view state instead of building a new one.
		builder.Register(context => {
			return context.Resolve<MapConnectionsViewState>().CubeMappingProvider;
		}).As<ICubeMappingProvider>();
	}
}


/// <summary>
/// Exposes the references provider held by the current MapResourcesViewState.
/// </summary>
internal class MapResourcesViewModule : IViewModule {
	public void ConfigureForView(ContainerBuilder builder) {
		builder.Register(context => {
			return context.Resolve<MapResourcesViewState>().ReferencesProvider;
		}).As<IReferencesProvider>();
	}
}
