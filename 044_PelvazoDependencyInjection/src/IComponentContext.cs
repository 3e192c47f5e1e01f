/*
 * Resolves services by generic or runtime type, by key, or optionally, and reports whether a
 * service type is registered.
 */
namespace Pelvazo.DependencyInjection
{
    using System;

    public interface IComponentContext
    {
        TService Resolve<TService>();
        object Resolve(Type serviceType);
        TService ResolveKeyed<TService>(object key);
        object? ResolveOptional(Type serviceType);
        bool IsRegistered(Type serviceType);
    }
}
