using System;
using Serilog;

namespace Pelvazo.Web.Core.Resources;

// The constructor of ViewScopedBackgroundRunner (ViewScopedBackgroundRunner.cs), as WithConfiguration calls it: jobs run
// fire-and-forget (BackgroundRunner) through a ViewScopedForegroundRunner, each in its own scope from the context the
// factory gives, with the stacked configuration applied.
public sealed partial class ViewScopedBackgroundRunner
{
    public ViewScopedBackgroundRunner(Func<IViewScopeBuilderContext> getScopeBuilderContext, Action<IViewScopeBuilderContext> configure, ILogger log)
        : base(new ViewScopedForegroundRunner(getScopeBuilderContext, configure, log))
    {
        this.getScopeBuilderContext = getScopeBuilderContext;
        this.configure = configure;
        this.log = log;
    }
}
