/*
 * Base for the bus wrappers: it holds a lifetime scope and one handler registration. Each Delegate
 * call opens a child scope, resolves the registration's implementation type there, records the
 * handler's name and runs the action before the scope is disposed, so no handler instance outlives
 * its message.
 */
using System;
using SimpleInjector;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal abstract class SimpleInjectorMessageHandler<T> : INamedMessageHandler
    {
        private readonly ILifetimeScope _scope;
        private readonly InstanceProducer _handlerRegistration;

        /// <summary>
        /// Taken from the most recently resolved handler; null until a message is handled or the
        /// name is first read.
        /// </summary>
        private string _handlerName;

        protected SimpleInjectorMessageHandler(ILifetimeScope scope, InstanceProducer handlerRegistration)
        {
            _scope = scope;
            _handlerRegistration = handlerRegistration;
        }

        protected void Delegate(Action<T> handleAction)
        {
            Delegate(h =>
            {
                handleAction(h);
                // The action form reuses the function form, returning a dummy result.
                return 0;
            });
        }

        protected TResult Delegate<TResult>(Func<T, TResult> handleFunc)
        {
            using var scope = _scope.BeginLifetimeScope();
            var handler = (T) scope.Resolve(_handlerRegistration.Registration.ImplementationType);
            UpdateHandlerName(handler);
            return handleFunc(handler);
        }

        public string HandlerName
        {
            get
            {
                if (_handlerName == null)
                {
                    // Reading the name before any message has been handled resolves a handler in a
                    // throwaway scope just to learn it.
                    using var scope = _scope.BeginLifetimeScope();
                    UpdateHandlerName((T) scope.Resolve(_handlerRegistration.Registration.ImplementationType));
                }

                return _handlerName;
            }
        }

        private void UpdateHandlerName(T handler)
        {
            // A handler that names itself is used as-is; otherwise its runtime class name is used.
            _handlerName = handler is INamedMessageHandler namedHandler
                ? namedHandler.HandlerName
                : handler.GetType().Name;
        }
    }
}
