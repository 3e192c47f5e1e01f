using System;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using ObmeDor.Tableau;

namespace ObmeDor.Tableau;

public static class WorkbookUpdateErrorExtensions
{
    /// <summary>
    /// Lets C# callers handle both union cases by passing one function per case, each receiving the
    /// case's payload in item and returning a common result type.
    /// </summary>
    public static T Match<T>(
        this WorkbookUpdateError error,
        Func<DatasourceDoesNotHaveRepositoryLocation, T> first,
        Func<CouldNotFindDatasourceMapping, T> second)
    {
        if (error is WorkbookUpdateError.DatasourceDoesNotHaveRepositoryLocation)
        {
            var e = (WorkbookUpdateError.DatasourceDoesNotHaveRepositoryLocation)error;
            return first(e.item);
        }
        else
        {
            // Any error that is not the first case is cast to this case, so the cast throws
            // InvalidCastException for other cases.
            var e = (WorkbookUpdateError.CouldNotFindDatasourceMapping)error;
            return second(e.item);
        }
    }
}

public static class ResultExtensions
{
    /// <summary>
    /// Reads ResultValue only when IsOk is true, and ErrorValue otherwise.
    /// </summary>
    public static T Match<TResult, TError, T>(
        this FSharpResult<TResult, TError> result,
        Func<TResult, T> ok,
        Func<TError, T> error)
        => result.IsOk ? ok(result.ResultValue) : error(result.ErrorValue);    
}
