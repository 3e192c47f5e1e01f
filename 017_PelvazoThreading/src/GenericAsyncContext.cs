/*
 * Wraps an async callback as an IAsyncDisposable so it runs at the end of an await using block.
 */
using System;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public class GenericAsyncContext : IAsyncDisposable {
    private bool _alreadyDisposed;
    private readonly Func<Task> _disposeAction;
    public GenericAsyncContext(Func<Task> disposeAction) {
        _disposeAction = disposeAction;
    }
    
    public async ValueTask DisposeAsync() {
        if (_alreadyDisposed) return;
        await _disposeAction.Invoke().ConfigureAwait(false);
        // The flag is set only after the callback completes, so if the callback throws, a later
        // DisposeAsync runs it again.
        _alreadyDisposed = true;
    }
}
