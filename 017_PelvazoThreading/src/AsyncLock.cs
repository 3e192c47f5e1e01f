/*
 * Gives async code a one-at-a-time lock: LockAsync waits for the single slot of a semaphore and
 * returns a Releaser, and disposing that Releaser frees the slot.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public class AsyncLock {
    private readonly SemaphoreSlim _semaphore;

    public AsyncLock() {
        _semaphore = new SemaphoreSlim(1);
    }

    public async Task<Releaser> LockAsync() {
        await _semaphore.WaitAsync().ConfigureAwait(false);
        return new Releaser(this);
    }

    public struct Releaser : IDisposable {
        private readonly AsyncLock _toRelease;

        internal Releaser(AsyncLock toRelease) {
            _toRelease = toRelease;
        }

        public void Dispose() {
            // A default Releaser holds no lock, so disposing it does nothing.
            _toRelease?._semaphore.Release();
        }
    }
}
