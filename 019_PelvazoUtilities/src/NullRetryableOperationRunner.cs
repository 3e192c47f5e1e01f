/*
 * Runner that calls the action exactly once with no retry. runOnRetry is ignored, and any
 * exception propagates to the caller.
 */
using System;

namespace Pelvazo.Utilities
{
    public class NullRetryableOperationRunner : IRetryableOperationRunner
    {
        public void RunWithRetry(Action action)
        {
            action();
        }

        public T RunWithRetry<T>(Func<T> action, Action runOnRetry)
        {
            return action();
        }

        public T RunWithRetry<T>(Func<T> action)
        {
            return action();
        }
    }
}
