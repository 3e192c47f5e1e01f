/*
 * Base for the Autofac adapters: it keeps a lifetime scope and one component registration, and for
 * each call begins a child scope, resolves the component from it, runs the given action and
 * disposes the scope. It also refreshes the cached handler name from every instance it resolves.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Autofac
{
    internal abstract class AutofacMessageHandler<T> : INamedMessageHandler
    {
        private readonly global::Autofac.ILifetimeScope _scope;
        private readonly global::Autofac.Core.IComponentRegistration _registration;
        private string? _handlerName;

        protected AutofacMessageHandler(global::Autofac.ILifetimeScope scope, global::Autofac.Core.IComponentRegistration registration)
        {
            _scope = scope;
            _registration = registration;
        }

        protected void Delegate(Action<T> handleAction)
        {
            // Wraps the action as a function returning a dummy 0, so both overloads share one
            // resolve-and-dispose path.
            Delegate(h =>
            {
                handleAction(h);
                return 0;
            });
        }
        
        protected TResult Delegate<TResult>(Func<T, TResult> handleFunc)
        {
            using var subScope = _scope.BeginLifetimeScope();
            var handler = (T)subScope.ResolveComponent(_registration, Array.Empty<global::Autofac.Core.Parameter>());
            UpdateHandlerName(handler);
            return handleFunc(handler);
        }

        public string HandlerName
        {
            get
            {
                // If the name is read before any message is handled, an instance is resolved in a
                // short-lived scope just to read its name.
                if (_handlerName == null)
                {
                    using var subScope = _scope.BeginLifetimeScope();
                    UpdateHandlerName((T)subScope.ResolveComponent(_registration, Array.Empty<global::Autofac.Core.Parameter>()));
                }
                return _handlerName!;
            }
        }

        [MemberNotNull(nameof(_handlerName))]
        private void UpdateHandlerName(T handler)
        {
            _handlerName = handler is INamedMessageHandler namedHandler ? namedHandler.HandlerName : handler!.GetType().Name;
        }
    }
}
