/*
 * Registers a sensitive-info clearing handler keyed by the OlapDataSource type, so lookups by that
 * type find it, and adds OlapDataSource view info when views are configured.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.DataSources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

public class OlapDataSourceModule : Module, IViewModule {
	protected override void Load(ContainerBuilder builder) {
		builder.RegisterType<ResourceClearSensitiveInfoHandlerProxy<OlapDataSource>>()
			.Keyed<IResourceClearSensitiveInfoHandler>(typeof(OlapDataSource));
	}

	public void ConfigureForView(ContainerBuilder builder) {
		builder.RegisterType<ResourceViewInfo<OlapDataSource>>().As<IResourceViewInfo>();
	}
}
