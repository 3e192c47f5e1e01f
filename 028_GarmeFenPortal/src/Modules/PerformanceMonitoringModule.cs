/*
 * Registers the MVC performance attribute as a controller filter, and its ConfigInfo type as one
 * instance shared across the container.
 */
using GarmeFen.Portal.Filters;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class PerformanceMonitoringModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<MvcPerformanceAttribute>().As<IControllerFilter>();
            builder.RegisterType<MvcPerformance.ConfigInfo>().SingleInstance();
        }
    }
}
