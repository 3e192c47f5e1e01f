/*
 * Builds F# async workflows that run a cleanup step after a body however the body ends, and uses
 * that to dispose an IAsyncDisposable after a workflow that consumes it. TryFinally starts the
 * body with handlers that first start the cleanup and only then pass on the body's result,
 * exception or cancellation. BindUsing wraps the consumer and DisposeAsync in delayed workflows
 * and hands them to TryFinally.
 */
using System;
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Extensions
{
    public static class AsyncDisposable
    {
        /// <summary>
        /// Adapts a delegate to the F# function type that the FSharp.Core async APIs take.
        /// </summary>
        private static FSharpFunc<TArg, TResult> ToFunc<TArg, TResult>(Converter<TArg, TResult> f)
        {
            return FSharpFunc<TArg, TResult>.FromConverter(f);
        }

        /// <summary>
        /// The returned workflow ends the way the body did, unless finallyF throws or is cancelled,
        /// in which case that exception or cancellation is reported instead.
        /// </summary>
        public static FSharpAsync<T> TryFinally<T>(FSharpAsync<T> body, FSharpAsync<Unit> finallyF)
        {
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // The cancellation token is read when the workflow starts, and body and finallyF run
            // under it, except that finallyF runs uncancelled after the body is cancelled.
            return builder.Delay(ToFunc<Unit, FSharpAsync<T>>(unitVar =>
                builder.Bind(FSharpAsync.CancellationToken, ToFunc<CancellationToken, FSharpAsync<T>>(ct =>
                    FSharpAsync.FromContinuations(
                        ToFunc<Tuple<FSharpFunc<T, Unit>, FSharpFunc<Exception, Unit>, FSharpFunc<OperationCanceledException, Unit>>, Unit>(continuations =>
                        {
                            // FromContinuations supplies the success, exception and cancellation
                            // continuations in that order.
                            FSharpFunc<T, Unit> continuation = continuations.Item1;
                            FSharpFunc<Exception, Unit> exceptionContinuation = continuations.Item2;
                            FSharpFunc<OperationCanceledException, Unit> cancelContinuation = continuations.Item3;

                            // After success, the value t is held until finallyF completes and is
                            // then delivered. finallyF runs under the same token ct, so a
                            // cancellation during cleanup goes to cancelContinuation and t is
                            // dropped.
                            FSharpFunc<T, Unit> finallyContinuation = ToFunc<T, Unit>(t =>
                            {
                                FSharpAsync.StartWithContinuations(
                                    finallyF,
                                    ToFunc<Unit, Unit>(unitVar0 => continuation.Invoke(t)),
                                    exceptionContinuation,
                                    cancelContinuation,
                                    FSharpOption<CancellationToken>.Some(ct));
                                return null;
                            });

                            // The body's exception reaches the caller only after finallyF
                            // finishes; if finallyF itself throws, its exception replaces the
                            // body's.
                            FSharpFunc<Exception, Unit> finallyExceptionHandler = ToFunc<Exception, Unit>(exception =>
                            {
                                FSharpAsync.StartWithContinuations(
                                    finallyF,
                                    ToFunc<Unit, Unit>(unitVar0 => exceptionContinuation.Invoke(exception)),
                                    exceptionContinuation,
                                    cancelContinuation,
                                    FSharpOption<CancellationToken>.Some(ct));
                                return null;
                            });

                            // On cancellation, finallyF still runs, then the cancellation is
                            // passed on; an exception from finallyF is reported instead.
                            FSharpFunc<OperationCanceledException, Unit> finallyCancelHandler = ToFunc<OperationCanceledException, Unit>(cancelled =>
                            {
                                FSharpAsync.StartWithContinuations(
                                    finallyF,
                                    ToFunc<Unit, Unit>(unitVar0 => cancelContinuation.Invoke(cancelled)),
                                    exceptionContinuation,
                                    cancelContinuation,
                                    FSharpOption<CancellationToken>.Some(CancellationToken.None));
                                return null;
                            });

                            // The body starts only here, when the outer workflow runs, and each of
                            // its three outcomes is routed through the handlers above.
                            FSharpAsync.StartWithContinuations(
                                body,
                                finallyContinuation,
                                finallyExceptionHandler,
                                finallyCancelHandler,
                                FSharpOption<CancellationToken>.Some(ct));
                            return null;
                        }))))));
        }

        public static FSharpAsync<U> BindUsing<T, U>(FSharpAsyncBuilder builder, T value, FSharpFunc<T, FSharpAsync<U>> bindF) where T : IAsyncDisposable
        {
            FSharpAsyncBuilder asyncBuilder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // Both parts are delayed, so bindF runs only when TryFinally starts the body, and
            // DisposeAsync is called only once cleanup begins, after bindF's workflow has ended in
            // any way.
            return TryFinally(
                asyncBuilder.Delay(ToFunc<Unit, FSharpAsync<U>>(unitVar => bindF.Invoke(value))),
                asyncBuilder.Delay(ToFunc<Unit, FSharpAsync<Unit>>(unitVar => FSharpAsync.AwaitTask(value.DisposeAsync().AsTask()))));
        }
    }
}
