/*
 * Runs a piece of work and then tells a subclass how it ended. Completed is called after the work
 * returns, and Failed receives the exception before it is rethrown to the caller. The plain,
 * value-returning and async overloads all follow this pattern.
 */
using System;
using System.Threading.Tasks;

namespace Pelvazo.Web.Core
{
    public abstract class DownloadNotifierBase : IDownloadNotifier
    {
        public abstract void Completed();

        public abstract void Failed(Exception exception);

        public void NotifyAfter(Action func)
        {
            // Wraps the Action in a Func that returns 0, so the generic overload does all the
            // notifying.
            NotifyAfter(() =>
            {
                func();
                return 0;
            });
        }

        public T NotifyAfter<T>(Func<T> func)
        {
            try
            {
                var res = func();
                // Completed is inside the try, so an exception thrown by Completed itself also
                // reaches Failed and is rethrown.
                Completed();
                return res;
            }
            catch (Exception ex)
            {
                Failed(ex);
                // A bare throw keeps the original stack trace, and the caller still sees the
                // failure after Failed has run.
                throw;
            }
        }

        public async Task<T> NotifyAfter<T>(Func<Task<T>> func)
        {
            try
            {
                var res = await func().ConfigureAwait(false);
                Completed();
                return res;
            }
            catch (Exception ex)
            {
                Failed(ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the details an ExceptionWithFailureDetails already carries; any other exception
        /// gets BasicFailureDetails built from its message.
        /// </summary>
        protected static IFailureDetails GetFailureDetails(Exception exception)
        {
            if (!(exception is ExceptionWithFailureDetails notifiedAsFailure))
            {
                return new BasicFailureDetails(exception.Message);
            }

            return notifiedAsFailure.FailureDetails;
        }
    }
}
