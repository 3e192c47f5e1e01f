/*
 * Registers nothing on load; only when a view is configured does it expose view info for
 * ConfiguredCube resources.
 */
using GarmeFen.Portal.Models;
using GarmeFen.Resources.CubeConfiguration;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

public class ConfiguredCubeModule : Module, IViewModule {
	protected override void Load(ContainerBuilder builder) {
	}

	public void ConfigureForView(ContainerBuilder builder) {
		builder.RegisterType<ResourceViewInfo<ConfiguredCube>>().As<IResourceViewInfo>();
	}
}
