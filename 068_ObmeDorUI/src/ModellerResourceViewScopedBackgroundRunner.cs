/*
 * Runs background actions through a resource-view-scoped runner and adds modeller container setup
 * to each run. Run applies ModellerConfiguration, which registers the session module, a wrapper
 * that runs TAction inside the thread web context, and a copy of the request's view-state info.
 * WithConfiguration returns a new runner around the reconfigured inner runner and keeps the same
 * context objects, so this instance is not changed.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.DependencyInjection;
using ObmeDor.UICore;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI
{
    public sealed class ModellerResourceViewScopedBackgroundRunner
        : IModellerViewScopedBackgroundRunner
    {
        private readonly IResourceViewStateScopedBackgroundRunner backgroundRunner;
        private readonly IThreadWebContext threadWebContext;
        private readonly IRequestViewStateInfo requestViewStateInfo;

        public ModellerResourceViewScopedBackgroundRunner(
            IResourceViewStateScopedBackgroundRunner backgroundRunner,
            IThreadWebContext threadWebContext,
            IRequestViewStateInfo requestViewStateInfo)
        {
            this.backgroundRunner = backgroundRunner;
            this.threadWebContext = threadWebContext;
            this.requestViewStateInfo = requestViewStateInfo;
        }

        public void Run<TAction, TConfig>(TConfig config, bool maintainExecutionContext = false)
            where TAction : class, IBackgroundAction<TConfig>
        {
            ((IBackgroundRunner)backgroundRunner
                .WithConfiguration(ModellerConfiguration<TAction, TConfig>))
                .Run<TAction, TConfig>(config, maintainExecutionContext);
        }

        public IModellerViewScopedBackgroundRunner WithConfiguration(
            Action<ContainerBuilder> configurationAction)
        {
            return new ModellerResourceViewScopedBackgroundRunner(
                backgroundRunner.WithConfiguration(configurationAction),
                threadWebContext,
                requestViewStateInfo);
        }

        private void ModellerConfiguration<TAction, TConfig>(
            ContainerBuilder builder)
            where TAction : IBackgroundAction<TConfig>
        {
            builder.RegisterModule<ModellerSessionModule>();
            // This is registered as IBackgroundAction<TConfig>, so the runner gets the
            // context-entering wrapper instead of TAction directly. The wrapper captures the
            // lifetime scope of whatever container resolves it.
            builder.Register(c =>
            {
                return new ModellerBackgroundAction<TAction, TConfig>(
                    threadWebContext,
                    c.Resolve<ILifetimeScope>());
            }).As<IBackgroundAction<TConfig>>();
            // The snapshot is taken when the configuration action runs and keeps only ResourceId.
            // Background work then sees that value even if the live request info changes later.
            builder.RegisterInstance(new RequestViewStateInfoSnapshot(requestViewStateInfo))
                .As<IRequestViewStateInfo>();
        }

        /// <summary>
        /// Copies ResourceId once in the constructor and exposes it read-only.
        /// </summary>
        private class RequestViewStateInfoSnapshot : IRequestViewStateInfo
        {
            public RequestViewStateInfoSnapshot(IRequestViewStateInfo requestViewStateInfo)
            {
                ResourceId = requestViewStateInfo.ResourceId;
            }

            public Guid? ResourceId { get; }
        }
    }

    public class ModellerBackgroundAction<TAction, TConfig> : IBackgroundAction<TConfig>
        where TAction : IBackgroundAction<TConfig>
    {
        private readonly IThreadWebContext context;
        private readonly ILifetimeScope scope;

        public ModellerBackgroundAction(IThreadWebContext context, ILifetimeScope scope)
        {
            this.context = context;
            this.scope = scope;
        }

        public async Task Run(TConfig config)
        {
            // The disposable from Context() is held until the awaited action finishes, so the
            // context covers the whole asynchronous run. TAction is only resolved from the
            // captured scope at this point.
            using (context.Context())
            {
                await scope.Resolve<TAction>().Run(config).ConfigureAwait(false);
            }
        }
    }
}
