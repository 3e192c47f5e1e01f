/*
 * Runs an async action under an exception-handling policy and returns its result.
 */
using System;
using System.Threading.Tasks;

namespace ObmeDor.Core.Exceptions
{
    public interface IExceptionHandlingStrategy
    {
        Task<T> TryExecuteAsync<T>(Func<Task<T>> action);
    }
}
