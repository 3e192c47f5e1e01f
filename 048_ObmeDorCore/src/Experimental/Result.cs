using System;

namespace ObmeDor.Core.Experimental;

/// <summary>
/// Either a value (Ok) or an error (Error); Match/Switch run the function for the one it holds.
/// </summary>
public sealed class Result<TValue, TError>
{
    private readonly TValue _value;
    private readonly TError _error;
    private readonly bool _isOk;

    private Result(TValue value, TError error, bool isOk)
    {
        _value = value;
        _error = error;
        _isOk = isOk;
    }

    public static Result<TValue, TError> Ok(TValue value) => new(value, default!, true);

    public static Result<TValue, TError> Error(TError error) => new(default!, error, false);

    /// <summary>
    /// A plain value is an Ok result (068's solution-folder validation returns values where an Ok result is due).
    /// </summary>
    public static implicit operator Result<TValue, TError>(TValue value) => Ok(value);

    public T Match<T>(Func<TValue, T> ok, Func<TError, T> error) => _isOk ? ok(_value) : error(_error);

    public void Switch(Action<TValue> ok, Action<TError> error)
    {
        if (_isOk)
            ok(_value);
        else
            error(_error);
    }
}

/// <summary>
/// Creates results with the types given explicitly.
/// </summary>
public static class Result
{
    public static Result<TValue, TError> Ok<TValue, TError>(TValue value) => Result<TValue, TError>.Ok(value);

    public static Result<TValue, TError> Error<TValue, TError>(TError error) => Result<TValue, TError>.Error(error);
}
