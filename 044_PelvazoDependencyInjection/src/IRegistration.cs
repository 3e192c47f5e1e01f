/*
 * Fluent configuration of one registration: the As and Keyed calls choose the services it answers,
 * AsOneOfMany lets it join a collection, and the last three set its lifetime; each call returns
 * the registration to continue with.
 */
namespace Pelvazo.DependencyInjection
{
    using System;

    public interface IRegistration
    {
        IRegistration AsSelf();
        IRegistration As<TService>();
        IRegistration As(Type serviceType);
        IRegistration Keyed<TService>(object key);
        IRegistration Keyed(object key, Type serviceType);
        IRegistration AsImplementedInterfaces();
        IRegistration AsSelfAndBaseTypes();
        IRegistration AsOneOfMany();
        IRegistration SingleInstance();
        IRegistration InstancePerDependency();
        IRegistration InstancePerLifetimeScope();
    }
}
