using System;
using System.Collections.Generic;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// Begins view scopes under the container: the view state (ViewStateModule) plus, for a
    /// request, the request, session and current user; for a stored resource view state, the given
    /// user. Registered once per container, like ViewStateScopeFactory, which calls it.
    /// </summary>
    [SingleInstance(As = new Type[] { typeof(IViewScopeBuilder) })]
    public class ViewScopeBuilder : IViewScopeBuilder
    {
        private readonly ILifetimeScope _parentScope;
        private readonly ISessionModule _sessionModule;

        public ViewScopeBuilder(ILifetimeScope parentScope, ISessionModule sessionModule)
        {
            _parentScope = parentScope;
            _sessionModule = sessionModule;
        }

        public IViewScopeBuilderContext ForResourceViewState(IResourceViewState viewState, User user)
        {
            return new Context(_parentScope, viewState)
                .WithUser(user)
                .WithModule(new ViewStateModule(viewState));
        }

        /// <summary>
        /// A controller's scope: the resource type's view module configures the view (the keyed
        /// IViewModule PortalContainerBuilderFactory registers per resource type).
        /// </summary>
        public IViewScopeBuilderContext ForRequestViewState(IViewState viewState, RequestContext request)
        {
            return new Context(_parentScope, viewState)
                .WithRequestContext(_sessionModule, request)
                .WithUser(User.CurrentUser)
                .WithModule(new ViewStateModule(viewState))
                .WithViewConfiguration();
        }

        private class Context : IViewScopeBuilderContext
        {
            private readonly ILifetimeScope _parentScope;
            private readonly IViewState _viewState;
            private readonly List<Action<ContainerBuilder>> _configuration = new List<Action<ContainerBuilder>>();

            public Context(ILifetimeScope parentScope, IViewState viewState)
            {
                _parentScope = parentScope;
                _viewState = viewState;
            }

            public IViewScopeBuilderContext WithConfiguration(Action<ContainerBuilder> configurationAction)
            {
                _configuration.Add(configurationAction);
                return this;
            }

            /// <summary>
            /// Modules are registered keyed by resource type, or by view state type
            /// (ResourceResolutionsModule): the resource's type is looked up first, then the view
            /// state's; a view with neither module adds nothing.
            /// </summary>
            public IViewScopeBuilderContext WithRegisteredConfiguration<TModule>(Action<TModule, ContainerBuilder> configurationAction) where TModule : class
            {
                var module = ((_viewState as IResourceViewState)?.Resource is { } resource
                                 ? _parentScope.ResolveOptionalKeyed<TModule>(resource.GetType())
                                 : null) ?? _parentScope.ResolveOptionalKeyed<TModule>(_viewState.GetType());
                if (module != null)
                {
                    _configuration.Add(b => configurationAction(module, b));
                }
                return this;
            }

            public ILifetimeScope BeginScope()
            {
                return _parentScope.BeginLifetimeScope(b => _configuration.ForEach(c => c(b)));
            }
        }
    }
}
