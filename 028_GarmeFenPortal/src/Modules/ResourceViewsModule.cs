/*
 * Registers a null view-state repository as the default IViewStateRepository, plus the open
 * generic view-state factory so any closed form of it can be resolved.
 */
using GarmeFen.Portal.Models;
using Pelvazo.DependencyInjection;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.DataSource;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules;

public class ResourceViewsModule : Module {
	protected override void Load(ContainerBuilder builder) {
		builder.RegisterType<NullViewStateRepository>().As<IViewStateRepository>();
		builder.RegisterGeneric(typeof(ResourceViewStateFactory<>));
	}
}
