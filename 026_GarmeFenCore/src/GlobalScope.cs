/*
 * Opens scopes the same way as the container extensions, but against the process-wide
 * GlobalContainer, which must be assigned before any BeginScope call.
 */
using System;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core;

public static class GlobalScope
{
    public static IScoped<T> BeginScope<T>()
    {
        return BeginScope<T>(_ => { });
    }

    public static Scoped<T> BeginScope<T>(Action<ContainerBuilder> registrationAction)
    {
        var scope = GlobalContainer.BeginLifetimeScope(registrationAction);
        return new Scoped<T>(scope);
    }

    public static IContainer GlobalContainer { get; set; }
}
