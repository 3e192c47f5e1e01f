using System;

namespace Pelvazo.Threading
{
    public static class LockExtensions
    {
        /// <summary>
        /// Takes the object's monitor through <see cref="PelvazoLock"/>, throwing SynchronizationLockException when it
        /// is not free within the timeout.
        /// </summary>
        /// <summary>Takes the object's monitor through <see cref="PelvazoLock"/>, waiting as long as it takes.</summary>
        public static ILock Lock(this object lockObject) => PelvazoLock.Lock(lockObject);

        public static ILock Lock(this object lockObject, TimeSpan timeout) => PelvazoLock.Lock(lockObject, timeout);
    }
}
