/*
 * Declares running a cancellable operation with retry, in a synchronous form and a Task-returning
 * form; the work is passed as a delegate that receives the token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IDataMigrationRetryableOperationRunner
    {
        void RunWithRetry(Action<CancellationToken> action, ILogger logger, CancellationToken cancellationToken);
        Task RunWithRetry(Func<CancellationToken, Task> action, ILogger logger, CancellationToken cancellationToken);
    }
}
