/*
 * Registers, through two dependency-injection modules, the same generic persist handler,
 * RequiresACubeConnectionResourcePersistHandler, as the IResourcePersistHandler for
 * CubeChangedEvent and for QueryConditionEvent, with each module closing the generic over its own
 * event type.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Events.QueryConditionEvents;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

public class CubeChangedEventModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<RequiresACubeConnectionResourcePersistHandler<CubeChangedEvent>>().As<IResourcePersistHandler<CubeChangedEvent>>();
    }
}

public class QueryConditionEventModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<RequiresACubeConnectionResourcePersistHandler<QueryConditionEvent>>().As<IResourcePersistHandler<QueryConditionEvent>>();
    }
}
