/*
 * Disposable provider of read and write locks per view-state key, which can also remove a key.
 */
using System;

namespace GarmeFen.Portal.Filters
{
    public interface IViewStateLockProvider : IDisposable
    {
        IDisposable GetReadLock(string key);

        IDisposable GetWriteLock(string key);

        void Remove(string key);
    }
}
