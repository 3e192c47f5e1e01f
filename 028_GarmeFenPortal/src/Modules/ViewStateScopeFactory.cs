/*
 * Single-instance factory that opens a lifetime scope for a view state and request. It asks the
 * view scope builder for a builder for that pair, then begins the scope.
 */
using System;
using Autofac.AttributeExtensions;
using System.Web.Routing;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Logging;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    [SingleInstance(As = new Type[] { typeof(IViewStateScopeFactory) })]
    public class ViewStateScopeFactory : IViewStateScopeFactory
    {
        private readonly IViewScopeBuilder _viewScopeBuilder;

        public ViewStateScopeFactory(
            IViewScopeBuilder viewScopeBuilder)
        {
            this._viewScopeBuilder = viewScopeBuilder;
        }

        public ILifetimeScope Create(IViewState viewState, RequestContext request)
        {                      
            // The scope is returned and not kept here, so disposing it is left to the caller.
            return _viewScopeBuilder.ForRequestViewState(viewState, request).BeginScope();
        }
    }
}
