using System.Collections.Generic;
using System.Linq;
using Pelvazo.Pooling;

namespace GarmeFen.Core.Pooling
{
    /// <summary>
    /// A resource pool that tells every loan listener when one of its resources is lent out
    /// (OnLoan) and when it comes back (OnReturn, when the loan's context is disposed); the
    /// lending itself is the inner pool's. Written for 030's ADOMD connection pools.
    /// </summary>
    public class NotifyingResourcePool<T> : IResourcePool<T>
    {
        private readonly IResourcePool<T> _innerPool;
        private readonly IReadOnlyList<IResourceLoanListener<T>> _listeners;

        public NotifyingResourcePool(IResourcePool<T> innerPool, IEnumerable<IResourceLoanListener<T>> listeners)
        {
            _innerPool = innerPool;
            _listeners = listeners.ToList();
        }

        public IPooledResourceContext<T> GetResourceContext()
        {
            var context = _innerPool.GetResourceContext();
            foreach (var listener in _listeners)
            {
                listener.OnLoan(context.Resource);
            }
            return new NotifyingContext(context, _listeners);
        }

        public void Dispose()
        {
            _innerPool.Dispose();
        }

        private sealed class NotifyingContext : IPooledResourceContext<T>
        {
            private readonly IPooledResourceContext<T> _inner;
            private readonly IReadOnlyList<IResourceLoanListener<T>> _listeners;
            private bool _returned;

            public NotifyingContext(IPooledResourceContext<T> inner, IReadOnlyList<IResourceLoanListener<T>> listeners)
            {
                _inner = inner;
                _listeners = listeners;
            }

            public T Resource => _inner.Resource;

            public void Dispose()
            {
                if (_returned)
                {
                    return;
                }
                _returned = true;
                foreach (var listener in _listeners)
                {
                    listener.OnReturn(_inner.Resource);
                }
                _inner.Dispose();
            }
        }
    }
}
