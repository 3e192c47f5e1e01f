/*
 * Registers the task log event renderer with the dependency container.
 */
using GarmeFen.Core.Logging;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;
public class BackgroundTasksModule : Module {
    protected override void Load(ContainerBuilder builder) {
        // SingleInstance shares one renderer across every resolution.
        builder.RegisterType<TaskLogEventRenderer>().As<ITaskLogEventRenderer>().SingleInstance();
    }
}
