/*
 * Adds the diagnostics-requirement filter to the container's set of controller filters.
 */
using GarmeFen.Portal.Filters;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

public class DiagnosticsModule : Module {
	protected override void Load(ContainerBuilder builder) {
		// Diagnostics filters
		builder.RegisterType<RequiresDiagnosticsFilter>().As<IControllerFilter>();
	}
}
