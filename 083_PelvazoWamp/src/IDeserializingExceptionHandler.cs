/*
 * Declares running a WAMP call through a deserializing handler. The plain-delegate overloads are
 * obsolete, and the current overload takes a delegate that accepts a cancellation token, together
 * with that token.
 */
using Serilog;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Wamp;

public interface IDeserializingExceptionHandler
{
    [Obsolete("Use Extension method with CancellationToken")]
    Task HandleWampCall(Func<Task> action);

    [Obsolete("Use overload with CancellationToken")]
    Task<TOut> HandleWampCall<TOut>(Func<Task<TOut>> action);

    Task<TOut> HandleWampCall<TOut>(Func<CancellationToken, Task<TOut>> call, CancellationToken cancellationToken);
}
