/*
 * Synchronous per-name locking: each name gets a one-slot SemaphoreSlim plus a count of holders
 * and waiters. Lock registers the caller under _locksGate, then blocks on the semaphore outside
 * the gate so that other names stay usable. It returns a disposable that releases the slot. When
 * the count reaches zero, the entry is disposed and removed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;

namespace Pelvazo.Threading {
    public class NamedLock {
        private readonly IDictionary<string, LockWithCount> _locks;
        private readonly object _locksGate = new object();

        public NamedLock() {
            _locks = new Dictionary<string, LockWithCount>();
        }

        public IDisposable Lock(string name) {
            ObtainLock(name);
            return new Releaser(() => ReleaseLock(name));
        }

        private void ObtainLock(string name) {
            LockWithCount lockWithCount;
            lock (_locksGate) {
                lockWithCount = _locks.GetOrCreateNew(name, () => new LockWithCount());
                // Counting inside the gate before waiting stops a concurrent ReleaseLock from
                // disposing the semaphore this caller is about to wait on.
                lockWithCount.MarkWaitingForLock();
            }

            // The blocking wait happens after the gate is left, so a long hold on one name does
            // not stall lookups for others.
            lockWithCount.Obtain();
        }

        private void ReleaseLock(string name) {
            lock (_locksGate) {
                if (!_locks.ContainsKey(name)) {
                    return;
                }

                var lockWithCount = _locks[name];
                lockWithCount.Release();
                if (lockWithCount.QueueCount == 0) {
                    // Example: A holds and B waits, giving a count of 2. A's release leaves 1 and
                    // B proceeds. B's release leaves 0, which disposes the entry and removes it.
                    _locks[name].Dispose();
                    _locks.Remove(name);
                }
            }
        }

        private class LockWithCount : IDisposable{
            private readonly SemaphoreSlim _semaphore;
            public uint QueueCount { get; private set; }

            public LockWithCount() {
                _semaphore = new SemaphoreSlim(1);
            }

            public void MarkWaitingForLock() {
                QueueCount++;
            }

            public void Obtain() {
                _semaphore.Wait();
            }

            public void Release() {
                QueueCount--;
                _semaphore.Release();
            }

            public void Dispose() {
                _semaphore.Dispose();
            }
        }

        /// <summary>
        /// Lock returns this struct boxed as IDisposable, so _disposed lives on that box. Disposing
        /// the same returned object twice throws ObjectDisposedException instead of releasing
        /// again.
        /// </summary>
        private struct Releaser : IDisposable {
            private readonly Action _release;
            private bool _disposed;

            internal Releaser(Action release) {
                _release = release;
                _disposed = false;
            }

            public void Dispose() {
                if (_disposed) {
                    throw new ObjectDisposedException("Lock already disposed");
                }

                _disposed = true;
                _release();
            }
        }
    }
}
