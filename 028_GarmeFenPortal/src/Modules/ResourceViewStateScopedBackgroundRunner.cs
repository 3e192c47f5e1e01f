using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Serilog;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// Runs a background action in a scope of its own over the resource's view state: the stored resource view state's
    /// scope (ViewScopeBuilder: the view state and the user who asked, and the session it was asked from) with the resource's view configuration, as the
    /// request's view scope has it, and the configuration the caller adds (the modeller's, IModellerViewScopedBackgroundRunner);
    /// the request may be over by the time it runs. As BackgroundRunner: fire-and-forget, failures are logged. The
    /// action is the one the scope holds for the config type (a caller's wrapper), else the action type itself.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IResourceViewStateScopedBackgroundRunner) })]
    public class ResourceViewStateScopedBackgroundRunner : ForegroundRunner, IResourceViewStateScopedBackgroundRunner
    {
        private readonly IViewScopeBuilder _viewScopeBuilder;
        private readonly IResourceViewState _viewState;
        private readonly User _user;
        private readonly SessionId _sessionId;
        private readonly ILogger _log;
        private readonly IReadOnlyList<Action<ContainerBuilder>> _configuration;

        public ResourceViewStateScopedBackgroundRunner(IViewScopeBuilder viewScopeBuilder, IResourceViewState viewState, ILogger log, Maybe<System.Web.HttpSessionStateBase> session)
            : this(viewScopeBuilder, viewState, User.CurrentUser, session.Select(s => new SessionId(s.SessionID)).OrNull(), log, Array.Empty<Action<ContainerBuilder>>())
        {
        }

        private ResourceViewStateScopedBackgroundRunner(IViewScopeBuilder viewScopeBuilder, IResourceViewState viewState, User user, SessionId sessionId, ILogger log,
            IReadOnlyList<Action<ContainerBuilder>> configuration)
            : base(log)
        {
            _viewScopeBuilder = viewScopeBuilder;
            _viewState = viewState;
            _user = user;
            _sessionId = sessionId;
            _log = log;
            _configuration = configuration;
        }

        public void Run<TAction, TConfig>(TConfig config, bool maintainExecutionContext = false) where TAction : class, IBackgroundAction<TConfig>
        {
            using IDisposable flowControl = maintainExecutionContext
                ? Pelvazo.Utilities.Disposable.Empty
                : ExecutionContext.SuppressFlow();

            _ = Task.Run(() => base.Run<TAction, TConfig>(config));
        }

        public IResourceViewStateScopedBackgroundRunner WithConfiguration(Action<ContainerBuilder> configurationAction)
        {
            return new ResourceViewStateScopedBackgroundRunner(_viewScopeBuilder, _viewState, _user, _sessionId, _log, _configuration.Concat(new[] { configurationAction }).ToArray());
        }

        protected override async Task RunInner<TAction, TConfig>(TConfig config)
        {
            var context = _viewScopeBuilder.ForResourceViewState(_viewState, _user).WithViewConfiguration();
            // The session that asked hears of the action's progress (the modeller's session messenger needs its id).
            if (_sessionId != null)
                context = context.WithConfiguration(b => b.RegisterInstance(_sessionId));
            foreach (var configurationAction in _configuration)
                context = context.WithConfiguration(configurationAction);

            using (var scope = context.BeginScope())
            {
                var action = scope.ResolveOptional<IBackgroundAction<TConfig>>() ?? scope.Resolve<TAction>();
                await action.Run(config).ConfigureAwait(false);
            }
        }
    }
}
