using GarmeFen.Core.Resources;
using GarmeFen.Core.Initialization;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// Exposes the upgrade services used when the application starts.
/// </summary>
public class StartupModule : Module {
	protected override void Load(ContainerBuilder builder) {
		// External access to upgrade all resources
		builder.RegisterType<AllResourcesUpgrader>()
			.As<IAllResourcesUpgrader>();

		// Registered with the default lifetime, so each resolve yields a new upgrader.
		builder.RegisterType<ApplicationUpgrader>()
			.As<IApplicationUpgrader>();

		// The start runs the application upgrade through it (timed and logged), as a foreground action.
		builder.RegisterType<TimedApplicationUpgrader>();
	}
}
