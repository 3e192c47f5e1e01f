/*
 * Keeps a lazily built pool of phantom apps whose maximum size follows a setting, and rebuilds the
 * pool when the setting's value no longer matches the size it was built with. Every
 * GetResourceContext call goes through ApplicationPool, so the size is checked again on each
 * checkout. Subclasses supply CreateApp, which the pool calls to make new items. Dispose disposes
 * the current pool only if one has been built.
 */
using System;
using GarmeFen.Core.Settings.New;
using Pelvazo.Pooling;

namespace GarmeFen.Portal.Printing.Phantom
{
    public abstract class PhantomAppPool<T> : IResourcePool<T> where T : IPhantomApp
    {
        private readonly PrintingServicePoolSize _printingServicePoolSize;
        /// <summary>
        /// Passed as the pool's minimum item count, so the pool is not asked to keep any app in
        /// reserve.
        /// </summary>
        private const int MinItems = 0;
        private int _currentMaxItems;
        private ResourcePool<T> _appPool;
        private readonly object _poolLock = new object();

        protected abstract T CreateApp();

        protected PhantomAppPool(PrintingServicePoolSize printingServicePoolSize)
        {
            _printingServicePoolSize = printingServicePoolSize;
            // This starting value never decides anything on its own: _appPool is still null, so
            // the first access builds the pool from the setting anyway.
            _currentMaxItems = 10;
        }

        public void Dispose()
        {
            _appPool?.Dispose();
        }

        public IPooledResourceContext<T> GetResourceContext()
        {
            return ApplicationPool.GetResourceContext();
        }

        private ResourcePool<T> ApplicationPool
        {
            get
            {
                // A size change disposes the old pool and its processes before building a new one;
                // the check and swap run under a lock.
                lock (_poolLock)
                {
                    if (_appPool is null || _printingServicePoolSize.Value != _currentMaxItems)
                    {
                        _currentMaxItems = _printingServicePoolSize.Value;
                        _appPool?.Dispose();
                        _appPool = ResourcePoolBuilder.ResourcePool<T>()
                            .WithMinimumPooledItems(MinItems)
                            .WithMaximumPooledItems(_currentMaxItems)
                            .WithIdleCleanupDelay(TimeSpan.FromMinutes(1))
                            .Build(CreateApp, IsApplicationValid);
                    }

                    return _appPool;
                }
            }
        }

        /// <summary>
        /// The pool calls this to decide whether an item is still usable; it only forwards the
        /// app's IsValid.
        /// </summary>
        private static bool IsApplicationValid(T resource) => resource.IsValid;
    }
}
