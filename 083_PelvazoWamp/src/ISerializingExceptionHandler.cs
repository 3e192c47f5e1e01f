/*
 * Declares running actions through a serializing exception handler. The three plain-delegate
 * overloads are obsolete.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Wamp.Dto;

namespace Pelvazo.Wamp;

public interface ISerializingExceptionHandler
{
    [Obsolete("Use extension method with cancellation token")]
    Task SerializeExceptions(Func<Task> action);
    [Obsolete("Use overload with cancellation token")]
    Task<TOut> SerializeExceptions<TOut>(Func<Task<TOut>> action);
    [Obsolete("Use extension method with cancellation token")]
    Task<IEnumerable<TOut>> SerializeExceptions<TOut>(Func<Task<IEnumerable<TOut>>> action);
    /// <summary>
    /// The current overload takes a call that accepts a cancellation token, together with the token
    /// to hand it.
    /// </summary>
    Task<TOut> SerializeExceptions<TOut>(Func<CancellationToken, Task<TOut>> call, CancellationToken cancellationToken);
}
