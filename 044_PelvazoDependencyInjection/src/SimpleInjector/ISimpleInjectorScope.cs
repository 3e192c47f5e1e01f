/*
 * Declares a SimpleInjector-backed scope: resolve by generic or runtime type, expose its
 * Container, register objects for disposal, and Dispose.
 */
namespace Pelvazo.DependencyInjection.SimpleInjector
{
    using System;
    using global::SimpleInjector;

    internal interface ISimpleInjectorScope
    {
        TService GetInstance<TService>() where TService : class;
        object GetInstance(Type serviceType);
        Container Container { get; }
        void RegisterForDisposal(IDisposable disposable);
        void Dispose();
    }
}
