/*
 * Runs each foreground action in its own child lifetime scope of the injected scope, resolving the
 * action type there and running it with the config.
 */
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Threading;

namespace Pelvazo.DependencyInjection
{
    [InstancePerDependency(typeof(IForegroundRunner))]
    public class BIForegroundRunner : ForegroundRunner
    {
        private readonly ILifetimeScope _parentScope;

        public BIForegroundRunner(ILifetimeScope parentScope, ILogger log)
            : base(log)
        {
            _parentScope = parentScope;
        }

        protected override async Task RunInner<TAction, TConfig>(TConfig config)
        {
            // The scope is disposed only after the awaited run completes, so the action's scoped
            // dependencies stay alive for the whole run.
            using (var scope = _parentScope.BeginLifetimeScope())
            {
                await scope.Resolve<TAction>().Run(config).ConfigureAwait(false);
            }
        }
    }
}
