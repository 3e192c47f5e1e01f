/*
 * Extension methods for composing and supervising tasks: mapping results, running work in parallel
 * or in sequence, combining tuples of tasks, turning failures into fallbacks or empty results, and
 * giving up on a task when a token fires or a delay ends. The combinators are built on each other.
 * Traverse feeds WhenAll, MaybeResult uses Select and Catch, and Values uses both Traverse and
 * MaybeResult. Every await uses ConfigureAwait(false), so continuations and user delegates may run
 * on a thread-pool thread rather than the caller's context. Tasks that are given up on are routed
 * through Ignore to a process-wide event.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using Pelvazo.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading.Tasks
{
	public static class TaskExtensions
	{
		/// <summary>
		/// Signature for handlers of faults from tasks passed to Ignore; the caller fields carry
		/// the call site that gave up on the task.
		/// </summary>
		[PublicAPI] public delegate void IgnoredException(
			Exception ex,
			string memberName,
			string sourceFilePath,
			int sourceLineNumber);
		/// <summary>
		/// Static event, so every subscriber receives faults from every Ignore call in the process.
		/// </summary>
		[PublicAPI] [CanBeNull] public static event IgnoredException IgnoredExceptionHandler;
		
		[PublicAPI] public delegate void LogException(
			Exception ex,
			string memberName,
			string sourceFilePath,
			int sourceLineNumber);
		/// <summary>
		/// Static event raised by LogExceptions for any faulted task in the process.
		/// </summary>
		[PublicAPI] [CanBeNull] public static event LogException LogExceptionHandler;

		/// <summary>
		/// Wraps a value in an already completed task, letting synchronous fallbacks share the
		/// asynchronous Catch path.
		/// </summary>
		public static Task<T> AsTask<T>([NotNull] this T obj)
			=> Task.FromResult(obj);

        /// <summary>
        /// If the task faults, the await rethrows and select is never called.
        /// </summary>
        [NotNull, ItemNotNull, ContractAnnotation("task:null => halt")]
		public static async Task<TOut> Select<TIn, TOut>(
			[NotNull, ItemNotNull] this Task<TIn> task,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TIn, TOut> select)
            => select(await task.ConfigureAwait(false));

        /// <summary>
        /// Flattens a task-returning projection, so the result completes only after both the source
        /// task and the inner task finish.
        /// </summary>
        [NotNull, ItemNotNull, ContractAnnotation("task:null => halt")]
		public static async Task<TOut> SelectTask<TIn, TOut>(
			[NotNull, ItemNotNull] this Task<TIn> task,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TIn, Task<TOut>> select)
			=> await select(await task.ConfigureAwait(false)).ConfigureAwait(false);

        // Instructs entire process to ignore a Task if it's not awaited
		[PublicAPI]
		public static void Ignore(
			[NotNull] this Task task,
			[NotNull] [CallerMemberName] string memberName = "<Unknown>",
			[NotNull] [CallerFilePath] string sourceFilePath = "<Unknown>",
			[CallerLineNumber] int sourceLineNumber = 0)
		{
			// OnlyOnFaulted means successful or canceled tasks raise nothing; the caller-info
			// values are captured when Ignore is called, not when the fault happens.
			task.ContinueWith(unawaitedTask =>
			{
				// The AggregateException from the task is passed on; if nobody subscribed, the
				// null-conditional call skips reading it.
				IgnoredExceptionHandler?.Invoke(unawaitedTask.Exception, memberName, sourceFilePath, sourceLineNumber);
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		// Instructs entire process to log exceptions in a Task if it's not awaited
		[PublicAPI]
		public static void LogExceptions(
			[NotNull] this Task task,
			[NotNull] [CallerMemberName] string memberName = "<Unknown>",
			[NotNull] [CallerFilePath] string sourceFilePath = "<Unknown>",
			[CallerLineNumber] int sourceLineNumber = 0)
		{
			// Mirrors Ignore but raises LogExceptionHandler, so the two kinds of fault can go to
			// different listeners.
			task.ContinueWith(unawaitedTask =>
			{
				LogExceptionHandler?.Invoke(unawaitedTask.Exception, memberName, sourceFilePath, sourceLineNumber);
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		/// <summary>
		/// Task.WhenAll yields an array, which is returned as the read-only list; an empty source
		/// gives an empty list.
		/// </summary>
		[NotNull, ItemNotNull]
		public static async Task<IReadOnlyList<T>> WhenAll<T>(
			[NotNull, ItemNotNull, InstantHandle(RequireAwait = true)] this IEnumerable<Task<T>> source)
			=> await Task.WhenAll(source).ConfigureAwait(false);
		
		/// <summary>
		/// All projections start as Task.WhenAll enumerates the source, so they run concurrently;
		/// results keep the source order.
		/// </summary>
		[NotNull, ItemNotNull, ContractAnnotation("source:null => halt")]
		public static Task<IReadOnlyList<TOut>> Traverse<TIn, TOut>(
			[NotNull, ItemNotNull, InstantHandle(RequireAwait = true)] this IEnumerable<TIn> source,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TIn, Task<TOut>> select)
			=> source.Select(select).WhenAll();
		
		/// <summary>
		/// Runs one element at a time, unlike Traverse: each task is started only after the
		/// previous one finishes.
		/// </summary>
		[NotNull, ItemNotNull, ContractAnnotation("source:null => halt")]
		public static async Task<IReadOnlyList<TOut>> TraverseInOrder<TIn, TOut>(
			[NotNull, ItemNotNull] this IEnumerable<TIn> source,
			[NotNull] Func<TIn, Task<TOut>> select)
		{
			// The first failure ends the loop and propagates, so elements after it are never
			// started.
			var results = new List<TOut>();
			foreach (var i in source)
				results.Add(await select(i).ConfigureAwait(false));
			return results;
		}

		/// <summary>
		/// Delegates to the combining overload with a selector that rebuilds the results as a
		/// tuple.
		/// </summary>
		[NotNull, ItemNotNull]
		public static Task<(TFirst, TSecond)> WhenAll<TFirst, TSecond>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>) tasks)
			=> tasks.WhenAll((first, second) => (first, second));

		[NotNull, ItemNotNull]
		public static Task<(TFirst, TSecond, TThird)> WhenAll<TFirst, TSecond, TThird>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>, Task<TThird>) tasks)
			=> tasks.WhenAll((first, second, third) => (first, second, third));

		[NotNull, ItemNotNull]
		public static Task<(TFirst, TSecond, TThird, TForth)> WhenAll<TFirst, TSecond, TThird, TForth>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>, Task<TThird>, Task<TForth>) tasks)
			=> tasks.WhenAll((first, second, third, forth) => (first, second, third, forth));
		
		[NotNull, ItemNotNull]
		public static Task<(TFirst, TSecond, TThird, TForth, TFifth)> WhenAll<TFirst, TSecond, TThird, TForth, TFifth>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>, Task<TThird>, Task<TForth>, Task<TFifth>) tasks)
			=> tasks.WhenAll((first, second, third, forth, fifth) => (first, second, third, forth, fifth));

		[NotNull, ItemNotNull]
		public static Task<(TFirst, TSecond, TThird, TForth, TFifth, TSixth)> WhenAll<TFirst, TSecond, TThird, TForth, TFifth, TSixth>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>, Task<TThird>, Task<TForth>, Task<TFifth>, Task<TSixth>) tasks)
			=> tasks.WhenAll((first, second, third, forth, fifth, sixth) => (first, second, third, forth, fifth, sixth));
		
		/// <summary>
		/// The tasks are already running; awaiting them in item order gives the same total wait as
		/// awaiting them together. If Item1 faults, its exception propagates and later faults go
		/// unobserved here, unlike Task.WhenAll, which aggregates them. func runs only when every
		/// task succeeds.
		/// </summary>
		[NotNull, ItemNotNull]
		public static async Task<TOut> WhenAll<TFirst, TSecond, TOut>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>) tasks,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TFirst, TSecond, TOut> func)
			=> func(
			    await tasks.Item1.ConfigureAwait(false),
			    await tasks.Item2.ConfigureAwait(false));

		[NotNull, ItemNotNull]
		public static async Task<TOut> WhenAll<TFirst, TSecond, TThird, TOut>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>, Task<TThird>) tasks,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TFirst, TSecond, TThird, TOut> func)
			=> func(
			    await tasks.Item1.ConfigureAwait(false),
			    await tasks.Item2.ConfigureAwait(false),
			    await tasks.Item3.ConfigureAwait(false));

		[NotNull, ItemNotNull]
		public static async Task<TOut> WhenAll<TFirst, TSecond, TThird, TForth, TOut>(
			[NotNull, ItemNotNull] this (Task<TFirst>, Task<TSecond>, Task<TThird>, Task<TForth>) tasks,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TFirst, TSecond, TThird, TForth, TOut> func)
			=> func(
			    await tasks.Item1.ConfigureAwait(false),
			    await tasks.Item2.ConfigureAwait(false),
			    await tasks.Item3.ConfigureAwait(false),
			    await tasks.Item4.ConfigureAwait(false));
		
		[NotNull, ItemNotNull]
		public static async Task<TOut> WhenAll<TFirst, TSecond, TThird, TForth, TFifth, TOut>(
			[NotNull, ItemNotNull] this
			(Task<TFirst>, Task<TSecond>, Task<TThird>, Task<TForth>, Task<TFifth>) tasks,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TFirst, TSecond, TThird, TForth, TFifth, TOut> func)
			=> func(
			    await tasks.Item1.ConfigureAwait(false),
			    await tasks.Item2.ConfigureAwait(false),
			    await tasks.Item3.ConfigureAwait(false),
			    await tasks.Item4.ConfigureAwait(false),
			    await tasks.Item5.ConfigureAwait(false));

		[NotNull, ItemNotNull]
		public static async Task<TOut> WhenAll<TFirst, TSecond, TThird, TForth, TFifth, TSixth, TOut>(
			[NotNull, ItemNotNull] this
			(Task<TFirst>, Task<TSecond>, Task<TThird>, Task<TForth>, Task<TFifth>, Task<TSixth>) tasks,
			[NotNull, InstantHandle(RequireAwait = true)] Func<TFirst, TSecond, TThird, TForth, TFifth, TSixth, TOut> func)
			=> func(
			    await tasks.Item1.ConfigureAwait(false),
			    await tasks.Item2.ConfigureAwait(false),
			    await tasks.Item3.ConfigureAwait(false),
			    await tasks.Item4.ConfigureAwait(false),
			    await tasks.Item5.ConfigureAwait(false),
			    await tasks.Item6.ConfigureAwait(false));

		/// <summary>
		/// Catches every exception, including cancellation; await unwraps the AggregateException,
		/// so fallback receives the first inner exception.
		/// </summary>
		public static async Task<T> Catch<T>([NotNull, ItemNotNull] this Task<T> task,
			[NotNull, ItemNotNull] Func<Exception, Task<T>> fallback)
		{
			try
			{
				return await task.ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				// A fault in the fallback task propagates to the caller and is not caught again.
				return await fallback(ex).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Lifts a synchronous fallback into a completed task so that one try/catch implementation
		/// serves both overloads.
		/// </summary>
		public static Task<T> Catch<T>([NotNull, ItemNotNull] this Task<T> task,
			[NotNull] Func<Exception, T> fallback)
			=> task.Catch(e => fallback(e).AsTask());

        /// <summary>
        /// A success becomes a value wrapped by MaybeEx.Maybe, and any fault or cancellation
        /// becomes Maybe.None, so the returned task does not fault because of the source task.
        /// </summary>
        [NotNull, ItemNotNull]
		public static Task<Maybe<T>> MaybeResult<T>([NotNull, ItemNotNull] this Task<T> task)
			=> task
				.Select(MaybeEx.Maybe)
				.Catch(_ => Maybe.None<T>());

		/// <summary>
		/// Runs a side effect on failure without handling it; the bare throw rethrows with the
		/// original stack. If action itself throws, that exception replaces the original.
		/// </summary>
		[NotNull, ItemNotNull]
		public static async Task<T> DoOnError<T>(
			[NotNull, ItemNotNull] this Task<T> task,
			[NotNull, InstantHandle(RequireAwait = true)] Action<Exception> action)
		{
			try
			{
				return await task.ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				action(ex);
				throw;
			}
		}
		
		/// <summary>
		/// Turns each task into a maybe before the concurrent wait, so a failed task does not fault
		/// the whole result. The list of maybes is then passed to Values.
		/// </summary>
		[NotNull, ItemNotNull]
		public static Task<IEnumerable<TIn>> Values<TIn>([NotNull, ItemNotNull] this IEnumerable<Task<TIn>> source)
			=> source
				.Traverse(t => t.MaybeResult())
				.Select(m => m.Values());

		[NotNull, ItemNotNull]
		public static async Task<T> SoftCancel<T>([NotNull, ItemNotNull] this Task<T> task, CancellationToken cancellationToken)
		{
			// The linked source lets the delay be cancelled locally without cancelling the
			// caller's token; using disposes it when the method exits.
			using var timeoutCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			// An infinite delay ends only when the token is cancelled, so it acts purely as a
			// cancellation signal.
			var delayTask = Task.Delay(Timeout.InfiniteTimeSpan, timeoutCancellation.Token);
			var result = await Task.WhenAny(task, delayTask).ConfigureAwait(false);
			// Stops the delay once the race is decided, so a finished task leaves no pending delay
			// behind.
			timeoutCancellation.Cancel();

			// The task keeps running after cancellation; Ignore routes any later fault to
			// IgnoredExceptionHandler.
			if (result != task)
				task.Ignore();

			// If the delay won because the token was cancelled, awaiting the cancelled delay
			// throws TaskCanceledException. If the task won, this rethrows its fault.
			await result.ConfigureAwait(false);

			if (result == task)
				return await task.ConfigureAwait(false);

			throw new TaskTimedOutException();
		}
		
		/// <summary>
		/// Waits for at most the given timeout without stopping the task. Returns true if the task
		/// finished first and successfully, and false if the delay finished first.
		/// </summary>
		public static async Task<bool> WaitAsync(
			[NotNull, ItemNotNull] this Task task,
			[NotNull] IDelayer delayer,
			TimeSpan timeout,
			CancellationToken cancellationToken)
		{
			using var timeoutCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
			// The delay is supplied by the injected delayer and receives the linked token, so the
			// Cancel below can end it early.
			var delayTask = delayer.Delay(timeout, timeoutCancellation.Token);
			var result = await Task.WhenAny(task, delayTask).ConfigureAwait(false);
			timeoutCancellation.Cancel();

			if (result != task)
				task.Ignore();

			// A faulted task rethrows here instead of returning true, and a delay that was
			// cancelled or faulted rethrows as well.
			await result.ConfigureAwait(false);
			return result == task;
		}
    }
}
