/*
 * Runs an action on an IAsyncDisposable and then awaits its DisposeAsync, whether the action
 * succeeds or throws. The three lighter overloads wrap sync or resultless actions into the
 * Task<TReturn> form, using 0 as a discarded result. All disposal logic therefore lives in the
 * last overload.
 */
using System;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public static class Dispose {
    public static Task<TReturn> UsingAsync<TDisposable, TReturn>(this TDisposable disposable, Func<TDisposable, TReturn> action) where TDisposable : IAsyncDisposable {
        // The sync action runs inside the lambda that the last overload calls within its try, so
        // an exception from it still reaches the finally and disposes.
        return UsingAsync<TDisposable, TReturn>(disposable, d => Task.FromResult<TReturn>(action(d)));
    }

    public static Task UsingAsync<TDisposable>(this TDisposable disposable, Action<TDisposable> action) where TDisposable : IAsyncDisposable {
        return UsingAsync<TDisposable, int>(disposable, d => {
            action.Invoke(d);
            return Task.FromResult(0);
        });
    }

    public static Task UsingAsync<TDisposable>(this TDisposable disposable, Func<TDisposable, Task> action) where TDisposable : IAsyncDisposable {
        return UsingAsync<TDisposable, int>(disposable, async d => {
            await action.Invoke(d).ConfigureAwait(false);
            return 0;
        });
    }

    public static async Task<TReturn> UsingAsync<TDisposable, TReturn>(this TDisposable disposable, Func<TDisposable, Task<TReturn>> action) where TDisposable : IAsyncDisposable {
        try{
            return await action(disposable).ConfigureAwait(false);
        }
        finally{
            // This runs after the action finishes or faults; if DisposeAsync itself throws, that
            // exception replaces the action's.
            await disposable.DisposeAsync().ConfigureAwait(false);
        }
    }
}
