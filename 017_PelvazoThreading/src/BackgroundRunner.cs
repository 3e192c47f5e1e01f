/*
 * Starts a background action on the thread pool without awaiting it, handing the config to the
 * foreground runner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public class BackgroundRunner : IBackgroundRunner {
    private readonly IForegroundRunner _runner;

    public BackgroundRunner(IForegroundRunner runner) {
        _runner = runner;
    }

    public virtual void Run<TAction, TConfig>(TConfig config, bool maintainExecutionContext = false) where TAction : class, IBackgroundAction<TConfig> {
        using IDisposable flowControl = maintainExecutionContext
            ? Utilities.Disposable.Empty
            : ExecutionContext.SuppressFlow();

        // Unless maintainExecutionContext is true, ExecutionContext flow is suppressed while
        // Task.Run queues the work, so ambient values such as AsyncLocal are not carried over.
        // Flow is restored when the using scope ends.
        _ = Task.Run(() => _runner.Run<TAction, TConfig>(config));
    }
}
