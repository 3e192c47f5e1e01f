using System;
using System.Collections.Generic;
using System.Threading;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// The state of one run under a retry strategy: the exceptions seen so far and the token that
    /// cancels the run.
    /// </summary>
    public interface IRetryOperation : IDisposable
    {
        /// <summary>Decides whether to retry after this exception, and after what delay.</summary>
        RetryDelay HandleError(Exception exception);

        void RememberException(Exception exception);

        IReadOnlyCollection<Exception> Exceptions { get; }

        CancellationToken Cancellation { get; }
    }
}
