using System;

namespace ObmeDor.Core.Experimental;

/// <summary>
/// The outcome of an operation: either its value (Ok) or its error; callers take it apart with
/// <see cref="Match{T}"/> or <see cref="Switch"/> (see <see cref="ResultExtensions"/> for the rest).
/// </summary>
public sealed class Result<TResult, TError>
{
    private readonly bool _isOk;
    private readonly TResult _value;
    private readonly TError _error;

    private Result(bool isOk, TResult value, TError error)
    {
        _isOk = isOk;
        _value = value;
        _error = error;
    }

    public static Result<TResult, TError> Ok(TResult value) => new(true, value, default);

    public static Result<TResult, TError> Error(TError error) => new(false, default, error);

    public T Match<T>(Func<TResult, T> ok, Func<TError, T> error) => _isOk ? ok(_value) : error(_error);

    public void Switch(Action<TResult> ok, Action<TError> error)
    {
        if (_isOk)
            ok(_value);
        else
            error(_error);
    }
}

public static class Result
{
    public static Result<TResult, TError> Ok<TResult, TError>(TResult value) => Result<TResult, TError>.Ok(value);

    public static Result<TResult, TError> Error<TResult, TError>(TError error) => Result<TResult, TError>.Error(error);
}
