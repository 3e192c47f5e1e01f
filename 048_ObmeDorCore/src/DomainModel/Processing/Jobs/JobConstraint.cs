/*
 * Limits how many holders may have the constraint at once, with TryObtain and Release guarded by
 * one lock. MaxAllowed is read again on every TryObtain, and a value of zero or less throws.
 */
using Serilog;
using System;
using ObmeDor.Core.DomainModel.Processing.Loader;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;
using Pelvazo.Threading;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public abstract class JobConstraint : IJobConstraint
    {
        private int _current = 0;
        private readonly object _lock = new object();

        protected abstract int MaxAllowed { get; }

        public bool TryObtain()
        {
            lock (_lock)
            {
                if (MaxAllowed <= 0)
                {
                    throw new InvalidOperationException($"{nameof(MaxAllowed)} must be greater than zero");
                }

                // With MaxAllowed 2, the first two calls succeed and a third returns false until a
                // Release brings the count back to 1.
                if (_current < MaxAllowed)
                {
                    _current++;
                    return true;
                }
                return false;
            }
        }

        public void Release()
        {
            lock (_lock)
            {
                // Releasing more times than obtained throws instead of letting the count go
                // negative.
                if (_current > 0)
                {
                    _current--;
                    return;
                }

                throw new InvalidOperationException($"{nameof(Release)} has been called for not obtained constraint");
            }
        }
    }
}
