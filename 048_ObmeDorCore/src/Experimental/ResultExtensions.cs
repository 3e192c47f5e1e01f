/*
 * Adds LINQ-style and traversal helpers over Result values, which hold either a success value or
 * an error. Select, SelectError and SelectMany map or chain results, and SelectMany stops at the
 * first error. The Traverse methods run a function over a sequence and either stop at the first
 * error or gather every error. WhenAll instead combines fixed tuples of results through curried
 * functions and Apply, merging every error. Other helpers convert to and from Maybe, dictionaries
 * and sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using static Pelvazo.Collections.MaybeEx;

namespace ObmeDor.Core.Experimental;

public static class ResultExtensions
{
    /// <summary>
    /// Maps only the success value. An error passes through unchanged with its new result type.
    /// </summary>
    public static Result<TResult, TError> Select<TSource, TResult, TError>(
        this Result<TSource, TError> source,
        Func<TSource, TResult> f)
    {
        return source.Match(x => Result<TResult, TError>.Ok(f(x)),
            x => Result<TResult, TError>.Error(x));
    }

    public static Result<TSource, TErrorResult> SelectError<TSource, TErrorResult, TError>(
        this Result<TSource, TError> source,
        Func<TError, TErrorResult> f)
    {
        return source.Match(Result<TSource, TErrorResult>.Ok,
            x => Result<TSource, TErrorResult>.Error(f(x)));
    }

    /// <summary>
    /// Exactly one of the two functions runs, chosen by which side the result holds.
    /// </summary>
    public static Result<TNewResult, TNewError> SelectBoth<TResult, TNewResult, TError, TNewError>(
        this Result<TResult, TError> source, Func<TResult, TNewResult> ok,
        Func<TError, TNewError> error)
    {
        return source.Match(x => Result<TNewResult, TNewError>.Ok(ok(x)),
            x => Result<TNewResult, TNewError>.Error(error(x)));
    }

    public static Result<TResult, TError> SelectMany<TSource, TResult, TError>(this Result<TSource, TError> source,
        Func<TSource, Result<TResult, TError>> f)
    {
        // Chains a step that can itself fail. The first error stops the chain and f is not called.
        return source.Match(f, Result<TResult, TError>.Error);
    }

    public static Result<TResult, TError> SelectMany<TSource, TCollection, TResult, TError>(
        this Result<TSource, TError> source,
        Func<TSource, Result<TCollection, TError>> f,
        Func<TSource, TCollection, TResult> g)
    {
        // This overload is what lets query syntax like "from a in r1 from b in r2 select g"
        // compile. An error in source or in f(a) short-circuits to that error.
        return source.Match(a => f(a).Select(b => g(a, b)),
            Result<TResult, TError>.Error);
    }

    /// <summary>
    ///     Runs a list of values through a function that returns a Result<TResult,TError>.
    ///     If all operations succeed, the outputs returned will be in the order of the inputs.
    ///     If any of the operation fails, the first failure will be returned as they are done serially.
    /// </summary>
    public static Result<IEnumerable<TResult>, TError> TraverseResult<TSource, TError, TResult>(
        this IEnumerable<TSource> values, Func<TSource, Result<TResult, TError>> func)
    {
        var outList = new List<TResult>();
        // Values are pulled lazily, so returning on the first error leaves later inputs
        // unevaluated and drops the results collected so far.
        foreach (var value in values)
        {
            var funcResult = func(value);
            var error = funcResult.Match(
                r =>
                {
                    outList.Add(r);
                    return Maybe.None<TError>();
                },
                e => MaybeEx.Maybe(e));
            // Any is true only for the error branch, so OrThrow here always finds a value.
            if (error.Any())
                return Result<IEnumerable<TResult>, TError>.Error(error.OrThrow(new InvalidOperationException()));
        }

        return Result<IEnumerable<TResult>, TError>.Ok(outList);
    }

    /// <summary>
    ///     Similar to `TraverseResult`, but will run all operations even if they fail.
    ///     If any of the operation fail, it will return them
    /// </summary>
    public static Result<IEnumerable<TResult>, IEnumerable<TError>> TraverseResultAEnumerable<TSource, TResult, TError>(
        this IEnumerable<TSource> values,
        Func<TSource, Result<TResult, IEnumerable<TError>>> func)
    {
        // Errors from every failing item are concatenated in input order, starting from an empty
        // sequence.
        return TraverseResultA(values, func,
            Enumerable.Concat, Enumerable.Empty<TError>());
    }

    public static Result<IEnumerable<TResult>, TError> TraverseResultA<TSource, TResult, TError>(
        this IEnumerable<TSource> values,
        Func<TSource, Result<TResult, TError>> func, Func<TError, TError, TError> merger, TError empty)
    {
        var outList = new List<TResult>();
        var error = empty;
        // A separate flag is needed because the merged error may still equal empty after failures.
        // For example, concatenating empty error sequences leaves an empty sequence.
        var hasFailed = false;


        foreach (var value in values)
        {
            var funcResult = func(value);

            funcResult.Switch(r => { outList.Add(r); },
                e =>
                {
                    hasFailed = true;
                    // Errors fold left from the seed. With inputs failing as "a" then "b" and
                    // string concatenation as merger, the error is merger(merger(empty, "a"),
                    // "b").
                    error = merger(error, e);
                });
        }

        return !hasFailed
            ? Result<IEnumerable<TResult>, TError>.Ok(outList)
            : Result<IEnumerable<TResult>, TError>.Error(error);
    }

    /// <summary>
    ///     Similar to `TraverseResult`, but will run all operations even if they fail.
    ///     If any of the operation fail, it will return them
    /// </summary>
    public static Result<IEnumerable<TResult>, IEnumerable<TError>> TraverseResultCollectErrors<TSource, TResult, TError>(
        this IEnumerable<TSource> values, Func<TSource, Result<TResult, TError>> func)
    {
        var outList = new List<TResult>();
        var errorList = new List<TError>();


        foreach (var value in values)
        {
            var funcResult = func(value);

            funcResult.Switch(r => { outList.Add(r); },
                e => { errorList.Add(e); });
        }

        // On any failure the successful outputs are discarded and only the errors are returned.
        return !errorList.Any()
            ? Result<IEnumerable<TResult>, IEnumerable<TError>>.Ok(outList)
            : Result<IEnumerable<TResult>, IEnumerable<TError>>.Error(errorList);
    }

    public static TResult OrThrow<TResult, TError>(this Result<TResult, TError> source, Func<TError, Exception> f)
    {
        // The throw expression runs only on the error branch, raising whatever exception f builds
        // from the error.
        return source.Match(x => x, x => throw f(x));
    }

    public static TResult Or<TResult, TError>(this Result<TResult, TError> source, TResult fallbackValue)
    {
        return source.Match(x => x, x => fallbackValue);
    }

    /// <summary>
    /// The fallback function is called only when the result holds an error.
    /// </summary>
    public static TResult Or<TResult, TError>(this Result<TResult, TError> source, Func<TResult> fallbackValueFunc)
    {
        return source.Match(x => x, x => fallbackValueFunc());
    }

    public static Maybe<TResult> ToMaybe<TResult, TError>(this Result<TResult, TError> source)
    {
        // The error is discarded, leaving only whether a value existed.
        return source.Match(x => MaybeEx.Maybe(x), x => Maybe.None<TResult>());
    }

    public static Result<TResult, TError> ToResult<TResult, TError>(this Maybe<TResult> source, TError errorIfMissing)
    {
        return source.Select(Result<TResult, TError>.Ok).Or(() => Result<TResult, TError>.Error(errorIfMissing));
    }

    public static Result<TResult, TError> ToResult<TResult, TError>(this Maybe<TResult> source,
        Func<TError> errorIfMissing)
    {
        // errorIfMissing is invoked only when the Maybe is empty.
        return source.Select(Result<TResult, TError>.Ok)
            .Or(() => Result<TResult, TError>.Error(errorIfMissing()));
    }

    public static Result<TResult, IEnumerable<TError>> ToErrors<TResult, TError>(this TError error)
    {
        // Lifts a single error into a one-item error sequence, matching the shape
        // TraverseResultAEnumerable expects.
        return Result<TResult, IEnumerable<TError>>.Error([error]);
    }

    public static Result<TValue, TError> GetOrError<TKey, TValue, TError>(this IDictionary<TKey, TValue> source,
        TKey key, TError errorIfMissing)
    {
        // ContainsKey then the indexer means two lookups, but a missing key yields the given error
        // instead of KeyNotFoundException.
        if (!source.ContainsKey(key)) return Result<TValue, TError>.Error(errorIfMissing);
        return Result<TValue, TError>.Ok(source[key]);
    }

    public static Result<TValue, TError> GetOrError<TKey, TValue, TError>(this IReadOnlyDictionary<TKey, TValue> source,
        TKey key,
        TError errorIfMissing)
    {
        if (!source.ContainsKey(key)) return Result<TValue, TError>.Error(errorIfMissing);
        return Result<TValue, TError>.Ok(source[key]);
    }

    public static Result<TValue, TError> GetOrError<TKey, TValue, TError>(this Dictionary<TKey, TValue> source, TKey key,
        TError errorIfMissing)
    {
        if (!source.ContainsKey(key)) return Result<TValue, TError>.Error(errorIfMissing);
        return Result<TValue, TError>.Ok(source[key]);
    }

    public static Result<TValue, TError> FirstOrError<TValue, TError>(this IEnumerable<TValue> source, TError errorIfNone)
    {
        using var iterator = source.GetEnumerator();
        // Only the first element is read, so an infinite sequence is fine.
        if (iterator.MoveNext()) return Result<TValue, TError>.Ok(iterator.Current);
        return Result.Error<TValue, TError>(errorIfNone);
    }

    public static Result<TValue, TError> FirstOrError<TValue, TError>(this IEnumerable<TValue> source,
        Func<TValue, bool> predicate, TError errorIfNone)
    {
        using var iterator = source.GetEnumerator();
        // Stops at the first match. When nothing matches, the whole sequence is enumerated.
        while (iterator.MoveNext())
            if (predicate(iterator.Current))
                return Result<TValue, TError>.Ok(iterator.Current);

        return Result.Error<TValue, TError>(errorIfNone);
    }

    public static Result<TResult, TError> WhenAll<TResult, TError, T1, T2>(
        this (Result<T1, TError> result1, Result<T2, TError> result2) results, Func<T1, T2, TResult> func,
        Func<TError, TError, TError> merger)
    {
        // Unlike SelectMany, every result is inspected. With both failing as e1 and e2 the outcome
        // is merger(e1, e2), and with only the second failing it is e2.
        return CurryLift<T1, T2, TResult, TError>(func)
            .Apply(results.result1, merger)
            .Apply(results.result2, merger);
    }

    public static Result<TResult, TError> WhenAll<TResult, TError, T1, T2, T3>(
        this (Result<T1, TError> result1, Result<T2, TError> result2, Result<T3, TError> result3) results,
        Func<T1, T2, T3, TResult> func, Func<TError, TError, TError> merger)
    {
        return CurryLift<T1, T2, T3, TResult, TError>(func)
            .Apply(results.result1, merger)
            .Apply(results.result2, merger)
            .Apply(results.result3, merger);
    }

    private static Result<TResult, TError> Apply<TResult, TError, T1>(
        this Result<Func<T1, TResult>, TError> func, Result<T1, TError> arg, Func<TError, TError, TError> merger)
    {
        // Once the function side has failed it cannot be applied. A further error is merged after
        // the earlier one, keeping the argument order.
        return func.Match(
            f => arg.Match(
                a => Result<TResult, TError>.Ok(f(a)),
                e2 => Result<TResult, TError>.Error(e2)),
            e1 => arg.Match(
                _ => Result<TResult, TError>.Error(e1),
                e2 => Result<TResult, TError>.Error(merger(e1, e2))));
    }

    private static Result<Func<T1, Func<T2, TResult>>, TError> CurryLift<T1, T2, TResult, TError>(
        Func<T1, T2, TResult> func)
    {
        // Currying turns the two-argument function into nested one-argument functions, so Apply
        // can feed the arguments one at a time.
        return Result.Ok<Func<T1, Func<T2, TResult>>, TError>(t1 => t2 => func(t1, t2));
    }

    private static Result<Func<T1, Func<T2, Func<T3, TResult>>>, TError> CurryLift<T1, T2, T3, TResult, TError>(
        Func<T1, T2, T3, TResult> func)
    {
        return Result.Ok<Func<T1, Func<T2, Func<T3, TResult>>>, TError>(t1 => t2 => t3 => func(t1, t2, t3));
    }
}
