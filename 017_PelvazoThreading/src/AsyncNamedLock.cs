/*
 * Serializes async work per string name. Each name maps to its own one-slot semaphore plus a count
 * of holders and waiters. The entry is created on the first request and dropped when the count
 * falls back to zero. Lock waits for the name's slot and returns a Releaser whose disposal
 * releases it. Dictionary and count changes happen under _locksGate, while the wait itself happens
 * outside the gate on the returned task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public class AsyncNamedLock {
    private readonly IDictionary<string, LockWithCount> _locks;
    private readonly object _locksGate = new object();

    public AsyncNamedLock() {
        _locks = new Dictionary<string, LockWithCount>();
    }

    public async Task<Releaser> Lock(string name) {
        await ObtainLock(name).ConfigureAwait(false);
        return new Releaser(this, name);
    }

    private Task ObtainLock(string name) {
        lock (_locksGate) {
            if (!_locks.ContainsKey(name)) {
                _locks[name] = new LockWithCount();
            }

            // The count rises inside the gate, so a concurrent ReleaseLock sees this waiter and
            // keeps the entry instead of removing it.
            return _locks[name].Obtain();
        }
    }

    private void ReleaseLock(string name) {
        lock (_locksGate) {
            if (!_locks.ContainsKey(name)) {
                // Releasing a name with no entry is ignored.
                return;
            }

            var lockWithCount = _locks[name];
            lockWithCount.Release();
            // Example: one holder and one waiter give a count of 2, so the first release leaves 1
            // and keeps the entry; the second release leaves 0 and removes it.
            if (lockWithCount.QueueCount == 0) {
                _locks.Remove(name);
            }
        }
    }

    private class LockWithCount {
        private readonly SemaphoreSlim _semaphore;
        public uint QueueCount { get; private set; }

        public LockWithCount() {
            _semaphore = new SemaphoreSlim(1);
        }

        public Task Obtain() {
            QueueCount++;
            return _semaphore.WaitAsync();
        }

        public void Release() {
            QueueCount--;
            _semaphore.Release();
        }
    }

    public struct Releaser : IDisposable {
        private readonly AsyncNamedLock _lockManager;
        private readonly string _lockName;

        internal Releaser(AsyncNamedLock lockManager, string lockName) {
            _lockManager = lockManager;
            _lockName = lockName;
        }

        public void Dispose() {
            _lockManager?.ReleaseLock(_lockName);
        }
    }
}
