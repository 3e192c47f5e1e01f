/*
 * Base for runners that execute a background action through the derived class's RunInner. Run
 * never lets the action's failures escape: each exception is logged as a warning and swallowed.
 */
using System;
using System.Threading.Tasks;
using Serilog;

namespace Pelvazo.Threading;

public abstract class ForegroundRunner : IForegroundRunner {
    private readonly ILogger _log;


    protected ForegroundRunner(ILogger log) {
        _log = log;
    }

    public async Task Run<TAction, TConfig>(TConfig config) where TAction : class, IBackgroundAction<TConfig> {
        try {
            await RunInner<TAction, TConfig>(config).ConfigureAwait(false);
        }
        catch (AggregateException ex) {
            foreach (var inner in ex.InnerExceptions) {
                _log.Warning(inner, "Background task threw exception");
            }
        }
        catch (Exception ex) {
            _log.Warning(ex, "Background task threw exception");
        }
    }

    protected abstract Task RunInner<TAction, TConfig>(TConfig config) where TAction : class, IBackgroundAction<TConfig>;
}
