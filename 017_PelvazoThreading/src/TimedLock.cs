/*
 * Wraps Monitor so a lock is taken with a timeout and released by disposing the returned ILock.
 * Lock(o) uses DefaultLockTimeout, which is three minutes unless SetDefaultLockTimeout overrides
 * it process-wide; passing null restores the default. A timeout throws
 * SynchronizationLockException.
 */
using System;
using System.Threading;

namespace Pelvazo.Threading
{
    public class TimedLock : ILock
    {
        private readonly object _target;

        public static void SetDefaultLockTimeout(TimeSpan? timeSpan)
        {
            _defaultLockTimeout = timeSpan;
        }

        public static TimeSpan DefaultLockTimeout => _defaultLockTimeout ?? TimeSpan.FromMinutes(3);
        private static TimeSpan? _defaultLockTimeout;

        public static ILock Lock(object o)
        {
            if (o == null)
            {
                throw new ArgumentNullException(nameof(o));
            }
            return Lock(o, DefaultLockTimeout);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Cannot be disposed until lock is released")]
        public static ILock Lock(object o, TimeSpan timeout)
        {
            if (o == null)
            {
                throw new ArgumentNullException(nameof(o));
            }
            var acquired = false;
            try
            {
                // The ref overload sets acquired even if TryEnter then throws, so the catch can
                // release a lock that was actually taken.
                Monitor.TryEnter(o, timeout, ref acquired);
            }
            catch
            {
                if (acquired)
                {
                    Monitor.Exit(o);
                }
                throw;
            }
            return (acquired)
                ? new TimedLock(o)
                : throw new SynchronizationLockException("Timeout waiting for lock");
        }

        /// <summary>
        /// Takes no lock itself; it only records the object that Dispose will exit.
        /// </summary>
        public TimedLock(object o)
        {
            _target = o ?? throw new ArgumentNullException(nameof(o));
        }

        public void Dispose()
        {
            // Must run on the owning thread, or Monitor.Exit throws SynchronizationLockException.
            Monitor.Exit(_target);
        }
    }
}
