/*
 * Exposes the global Serilog logger as the container's ILogger instance.
 */
using Pelvazo.DependencyInjection;
using Serilog;

namespace GarmeFen.Portal.Modules;

public class LoggingModule : Module {
	protected override void Load(ContainerBuilder builder) {
		builder.RegisterInstance(Serilog.Log.Logger, true).As<ILogger>();
	}
}
