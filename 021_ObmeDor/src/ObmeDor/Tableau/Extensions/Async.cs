/*
 * Lets C# code compose F# async computations: map and bind chain a function onto an async result,
 * and the retry methods rerun a computation after it fails. Each method builds its result with the
 * default async builder inside Delay, so nothing runs until the returned async is started. The
 * retry entry points pick a sleep function, a per-attempt delay and an int-to-bool check, then
 * pass them on with the computation.
 */
using System;
using System.Runtime.ExceptionServices;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Extensions
{
    public static partial class Async
    {
        public static FSharpAsync<TResult> map<T, TResult>(FSharpFunc<T, TResult> func, FSharpAsync<T> b)
        {
            // Delay postpones the Bind until the returned async runs; the value x that b produces
            // goes to func, and Return wraps its output.
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<TResult>>.FromConverter(_ =>
                builder.Bind(b, FSharpFunc<T, FSharpAsync<TResult>>.FromConverter(x =>
                    builder.Return(func.Invoke(x))))));
        }

        public static FSharpAsync<TResult> bind<T, TResult>(FSharpFunc<T, FSharpAsync<TResult>> func, FSharpAsync<T> b)
        {
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // Unlike map, func already returns an async, so its result is used directly as the
            // continuation.
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<TResult>>.FromConverter(_ =>
                builder.Bind(b, FSharpFunc<T, FSharpAsync<TResult>>.FromConverter(x =>
                    func.Invoke(x)))));
        }

        internal static FSharpAsync<T> RetryLoop<T>(FSharpFunc<int, FSharpAsync<Unit>> sleep, FSharpFunc<int, int> calculateDelay, FSharpFunc<int, bool> shouldGiveUp, FSharpAsync<T> computation, int times)
        {
            FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // Catch turns an exception from computation into Choice2Of2 so the failure can be
            // inspected; Delay makes each recursive call start a fresh run of computation.
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<T>>.FromConverter(_ =>
                builder.Bind(FSharpAsync.Catch(computation), FSharpFunc<FSharpChoice<T, Exception>, FSharpAsync<T>>.FromConverter(result =>
                {
                    if (result is FSharpChoice<T, Exception>.Choice1Of2 success)
                    {
                        return builder.Return(success.Item);
                    }

                    Exception e = ((FSharpChoice<T, Exception>.Choice2Of2)result).Item;
                    // A true result means try again: sleep calculateDelay(times) milliseconds,
                    // then recurse with times + 1. For example, a failure at times 0 with a delay
                    // of 500 sleeps 500 ms and retries with times 1.
                    if (shouldGiveUp.Invoke(times))
                    {
                        return builder.Bind(sleep.Invoke(calculateDelay.Invoke(times)), FSharpFunc<Unit, FSharpAsync<T>>.FromConverter(dummy =>
                            RetryLoop(sleep, calculateDelay, shouldGiveUp, computation, times + 1)));
                    }

                    // ExceptionDispatchInfo rethrows with the original stack trace intact; the
                    // next throw only satisfies the compiler, since Throw never returns.
                    ExceptionDispatchInfo.Capture(e).Throw();
                    throw new Exception("Unreachable code reached.");
                }))));
        }

        public static FSharpAsync<T> retryInternal<T>(FSharpFunc<int, FSharpAsync<Unit>> sleep, int times, FSharpAsync<T> computation)
        {
            // The delay is always zero, so attempts follow one another without waiting.
            return retryWithInternal(sleep,
                FSharpFunc<int, int>.FromConverter(_ => 0),
                new RetryLimit(times),
                computation);
        }

        public static FSharpAsync<TResult> retry<TResult>(int times, FSharpAsync<TResult> computation)
        {
            return retryInternal(FSharpFunc<int, FSharpAsync<Unit>>.FromConverter(millisecondsDueTime => FSharpAsync.Sleep(millisecondsDueTime)), times, computation);
        }

        public static FSharpAsync<TResult> retryWithDelay<TResult>(int times, int timeout, FSharpAsync<TResult> computation)
        {
            // Every retry waits the same timeout milliseconds, because the delay function ignores
            // the attempt number.
            return retryWithInternal(FSharpFunc<int, FSharpAsync<Unit>>.FromConverter(millisecondsDueTime => FSharpAsync.Sleep(millisecondsDueTime)),
                FSharpFunc<int, int>.FromConverter(_ => timeout),
                new GiveUpCheck(times),
                computation);
        }

        internal sealed partial class RetryLimit : FSharpFunc<int, bool>
        {
            public int times;

            internal RetryLimit(int times)
            {
                this.times = times;
            }
        }

        internal sealed partial class GiveUpCheck : FSharpFunc<int, bool>
        {
            public int times;

            internal GiveUpCheck(int times)
            {
                this.times = times;
            }
        }
    }
}
