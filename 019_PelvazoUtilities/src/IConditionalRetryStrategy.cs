using System;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// A strategy that configures retrying differently per kind of exception; the first matching
    /// condition decides.
    /// </summary>
    public interface IConditionalRetryStrategy : IRetryStrategy
    {
        IConditionalRetryStrategy ElseWhen(Func<Exception, bool> condition, Func<IRetryStrategy, IRetryStrategy> configure);

        IRetryStrategy Else(Func<IRetryStrategy, IRetryStrategy> configure);
    }
}
