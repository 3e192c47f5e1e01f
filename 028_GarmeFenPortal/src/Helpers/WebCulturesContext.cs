/*
 * Tracks which culture provider is current for a web request or an async flow, and allows
 * temporary overrides. The provider stack is kept in HttpContext.Items for each request. It is
 * also copied into an AsyncLocal, so code later in the same async flow without HttpContext.Current
 * still finds the stack. Cultures reads the top of the stack, and OverrideCultureProvider pushes
 * onto it through StateStack.Override. Because the class is a single instance, one AsyncLocal
 * serves every request.
 */
using System;
using System.Collections;
using System.Threading;
using System.Web;
using Autofac;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Patterns;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance]
    public class WebCulturesContext : ICurrentCulturesContext
    {
        private const string HttpContextItemKey = "CurrentCultureProviderStack";

        public WebCulturesContext(ILogger log)
        {
            _log = log;
            _asyncLocalCultureStateStack = new AsyncLocal<StateStack<ICultureProvider>>();
        }

        public ICultureProvider Cultures(string itemName = null)
        {
            // When GetProviders finds no stack, the default provider is returned instead of null.
            return GetProviders(itemName)?.Current ?? DefaultCultureProvider.Instance;
        }

        public IDisposable OverrideCultureProvider(ICultureProvider newProvider)
        {
            if (newProvider == null)
            {
                throw new ArgumentNullException("newProvider");
            }

            var providers = GetProviders();
            // An override needs a stack, and no stack exists outside both a request and an async
            // flow that has seen one.
            if (providers == null)
            {
                throw new UnableToOverrideCultureException("Unable to override the culture provider when there is no http context.");
            }

            return providers.Override(newProvider);
        }

        private StateStack<ICultureProvider> GetProviders(string itemName = null)
        {
            if (HttpContext.Current != null)
            {
                IDictionary items = HttpContext.Current.Items;
                var culturesStack = items[HttpContextItemKey] as StateStack<ICultureProvider>;
                if (culturesStack == null)
                {
                    // The first call in a request creates the stack seeded with the default
                    // provider and caches it in Items, so later calls in that request share it.
                    culturesStack = new StateStack<ICultureProvider>(DefaultCultureProvider.Instance);
                    items[HttpContextItemKey] = culturesStack;
                }

                // The assignment both stores and returns the request's stack. Async-local values
                // flow into work started afterwards, so that work keeps using this stack.
                return _asyncLocalCultureStateStack.Value = culturesStack;
            }

            if (_asyncLocalCultureStateStack.Value != null)
            {
                return _asyncLocalCultureStateStack.Value;
            }

            // Logging is gated by a switch and includes a stack trace, which helps locate culture
            // lookups made outside any context.
            if (GarmeFen.Core.CoreSwitch.LogHttpContextlessTranslations.Enabled)
            {
                _log.ForContext("ItemName", itemName)
                    .ForContext("StackTrace", Environment.StackTrace)
                    .Debug("Getting culture provider when we have no culture in http or async context.");
            }

            return null;
        }

        private readonly AsyncLocal<StateStack<ICultureProvider>> _asyncLocalCultureStateStack;
        private ILogger _log;
    }

    public class UnableToOverrideCultureException : Exception
    {
        public UnableToOverrideCultureException(string message) : base(message) { }
    }
}
