/*
 * Wraps WAMP calls so that router errors surface as richer exceptions. A WampException whose
 * details carry an ExceptionType key is rebuilt into a chain of DeserializedException inside a
 * PelvazoWampException. Any other WampException becomes a VerboseWampException with JToken values
 * flattened to strings. The overloads without a token, and the extension for result-less calls,
 * all route through the single generic, cancellable HandleWampCall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WampSharp.V2.Core.Contracts;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using Pelvazo.Wamp.Dto;

namespace Pelvazo.Wamp
{

    public static class DeserializingExceptionHandlerExtensions
    {
        public static async Task HandleWampCall(
            this IDeserializingExceptionHandler handler,
            Func<CancellationToken, Task> call,
            CancellationToken cancellationToken)
        {
            // Adapts a result-less call to the generic overload by returning a dummy 0 that is
            // then discarded.
            await handler.HandleWampCall(async ct =>
            {
                await call(ct).ConfigureAwait(false);
                return 0;
            }, cancellationToken).ConfigureAwait(false);
        }
    }

    public class DeserializingExceptionHandler : IDeserializingExceptionHandler
    {

        public Task HandleWampCall(Func<Task> action)
        {
            return this.HandleWampCall(_ => action(), CancellationToken.None);
        }

        public Task<TOut> HandleWampCall<TOut>(Func<Task<TOut>> action)
        {
            return this.HandleWampCall(_ => action(), CancellationToken.None);
        }

        /// <summary>
        /// Rethrows WampException as a PelvazoWampException when the details carry "ExceptionType", and
        /// otherwise as a VerboseWampException; other exceptions pass through untouched.
        /// </summary>
        public async Task<TOut> HandleWampCall<TOut>(Func<CancellationToken, Task<TOut>> action, CancellationToken cancellationToken)
        {
            try
            {
                return await action(cancellationToken).ConfigureAwait(false);
            }
            catch (WampException ex)
            {
                if (IsPelvazoHandledException(ex))
                    throw CreatePelvazoWampException(ex);

                // Arguments, details and keyword arguments are copied with JToken values turned
                // into strings, and null collections become empty ones.
                IReadOnlyList<object> args = ex.Arguments
                    .EmptyIfNull()
                    .Select(EnsureLoggable)
                    .ToList();

                IDictionary<string, object> details = ex.Details
                    .EmptyIfNull()
                    .ToDictionary(d => d.Key, d => EnsureLoggable(d.Value));

                IDictionary<string, object> kwargs = ex.ArgumentsKeywords
                    .EmptyIfNull()
                    .ToDictionary(k => k.Key, k => EnsureLoggable(k.Value));

                throw new VerboseWampException(ex.ErrorUri, args, details, kwargs, ex);
            }
        }

        private static PelvazoWampException CreatePelvazoWampException(WampException ex)
        {
            // ToList plus AsEnumerable selects LINQ's Reverse rather than List's in-place void
            // Reverse. Reversing before the fold makes the first listed entry the outermost: with
            // [A, B, C], C is built with a null inner, B wraps C, and A wraps B and is returned.
            return new PelvazoWampException(GetValues(ex)
                .ToList()
                .AsEnumerable()
                .Reverse()
                .Aggregate<ExceptionDetails, DeserializedException, DeserializedException>(
                    null,
                    (innerException, details) => new DeserializedException(
                        details.TypeName,
                        details.Message,
                        details.StackTrace,
                        innerException,
                        details.Properties),
                    exceptions => exceptions));
        }

        private static object EnsureLoggable(object a)
        {
            // Values are returned unchanged unless they are JToken, which are rendered as JSON
            // text so they log readably.
            return a is JToken
                ? a.ToString()
                : a;
        }

        private static bool IsPelvazoHandledException(WampException ex)
        {
            // A null details dictionary counts as not handled.
            return ex.Details?.ContainsKey("ExceptionType") ?? false;
        }

        private static IEnumerable<ExceptionDetails> GetValues(WampException ex)
        {
            // When the AllExceptions chain evaluates to null, a single entry is built instead from
            // the ExceptionType, ExceptionMessage, ExceptionStackTrace and ExceptionProperties
            // keys.
            return ex.Details?
                    .Get<string>("AllExceptions")
                    .Safe(DeserializeDetails)
                ?? new ExceptionDetails()
                {
                    TypeName = ex.Details?.Get<string>("ExceptionType"),
                    Message = ex.Details?.Get<string>("ExceptionMessage"),
                    StackTrace = ex.Details?.Get<string>("ExceptionStackTrace"),
                    Properties = ex.Details?.Get<IDictionary<string, string>>("ExceptionProperties")
                }.ToEnumerable();
        }

        private static IReadOnlyList<ExceptionDetails> DeserializeDetails(string exceptionDetails)
        {
            // Expects a JSON array of exception details.
            return JsonConvert.DeserializeObject<IReadOnlyList<ExceptionDetails>>(exceptionDetails);
        }
    }
}
