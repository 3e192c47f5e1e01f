using System;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Runs an action, retrying it on failure as the runner's policy allows.
    /// </summary>
    public interface IRetryableOperationRunner
    {
        void RunWithRetry(Action action);

        /// <summary>runOnRetry runs before each retry.</summary>
        T RunWithRetry<T>(Func<T> action, Action runOnRetry);

        T RunWithRetry<T>(Func<T> action);
    }
}
