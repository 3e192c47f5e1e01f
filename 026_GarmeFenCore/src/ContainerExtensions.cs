/*
 * Opens a child lifetime scope of a container, optionally with extra registrations, and wraps it
 * in Scoped<T> for resolving T.
 */
using System;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core;

public static class ContainerExtensions
{
    public static IScoped<T> BeginScope<T>(this IContainer globalContainer)
    {
        // A no-op registration action.
        return BeginScope<T>(globalContainer, _ => { });
    }

    public static Scoped<T> BeginScope<T>(this IContainer globalContainer, Action<ContainerBuilder> registrationAction)
    {
        var scope = globalContainer.BeginLifetimeScope(registrationAction);
        return new Scoped<T>(scope);
    }
}
