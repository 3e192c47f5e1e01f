using System;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Extensions
{
    public static partial class Async
    {
        /// <summary>
        /// Runs computation; after a failure, while shouldRetry says so for the attempt number,
        /// sleeps for calculateDelay of that number and runs it again. The last failure is
        /// rethrown.
        /// </summary>
        public static FSharpAsync<T> retryWithInternal<T>(FSharpFunc<int, FSharpAsync<Unit>> sleep, FSharpFunc<int, int> calculateDelay, FSharpFunc<int, bool> shouldRetry, FSharpAsync<T> computation)
        {
            return RetryLoop(sleep, calculateDelay, shouldRetry, computation, 1);
        }

        internal sealed partial class RetryLimit
        {
            /// <summary>
            /// Attempt n may be followed by another while n is below the limit, so the work runs at
            /// most times times.
            /// </summary>
            public override bool Invoke(int attempt) => attempt < times;
        }

        internal sealed partial class GiveUpCheck
        {
            public override bool Invoke(int attempt) => attempt < times;
        }
    }
}
