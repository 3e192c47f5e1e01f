/*
 * Runs background actions inside a dependency-injection scope built fresh for each run. The public
 * runner gains configuration steps by returning a new instance with a longer combined delegate.
 * The foreground runner takes a context from the factory, registers the action, applies the stored
 * delegates, opens a scope, resolves and runs the action, then disposes the scope.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Threading;
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Resources;

/// <summary>
/// Provides functionality for running background threads with a custom scope.
/// </summary>
public sealed partial class ViewScopedBackgroundRunner : BackgroundRunner, IViewScopedBackgroundRunner
{
    private readonly Func<IViewScopeBuilderContext> getScopeBuilderContext;
    private readonly Action<IViewScopeBuilderContext> configure;
    private readonly ILogger log;

    public IViewScopedBackgroundRunner WithConfiguration(Action<ContainerBuilder> configurationAction)
    {
        // Leaves this runner unchanged; delegate addition makes the new step run after all earlier
        // ones.
        return new ViewScopedBackgroundRunner(getScopeBuilderContext, configure + (c => c.WithConfiguration(configurationAction)), log);
    }
}



internal class ViewScopedForegroundRunner : ForegroundRunner
{
    private readonly Func<IViewScopeBuilderContext> getScopeBuilderContext;
    private readonly Action<IViewScopeBuilderContext> configure;

    public ViewScopedForegroundRunner(Func<IViewScopeBuilderContext> getScopeBuilderContext, Action<IViewScopeBuilderContext> configure, ILogger log) : base(log)
    {
        this.getScopeBuilderContext = getScopeBuilderContext;
        this.configure = configure;
    }

    protected override async Task RunInner<TAction, TConfig>(TConfig config)
    {
        // The using declaration disposes the scope once the awaited run finishes or throws.
        using var scope = CreateBackgroundScope<TAction, TConfig>();

        await scope.Resolve<TAction>().Run(config);
    }

    private ILifetimeScope CreateBackgroundScope<TAction, TConfig>() where TAction : IBackgroundAction<TConfig>
    {
        var backgroundScopeBuilderContext = getScopeBuilderContext();

        // This registration is added before the stored configure steps are applied to the same
        // context.
        backgroundScopeBuilderContext.WithConfiguration(b => b.Register(c => c.Resolve<TAction>())
            .As<IBackgroundAction<TConfig>>());

        configure(backgroundScopeBuilderContext);

        return backgroundScopeBuilderContext.BeginScope();
    }
}
