/*
 * Applies a function held in a result to a value held in a result, collecting the errors from both
 * sides instead of stopping at the first one.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace ObmeDor.Tableau.Extensions
{
    internal static class Result
    {
        internal static FSharpResult<TResult, FSharpList<TError>> apply<T, TResult, TError>(FSharpResult<FSharpFunc<T, TResult>, FSharpList<TError>> fRes, FSharpResult<T, FSharpList<TError>> xRes)
        {
            if (fRes.IsOk && xRes.IsOk)
            {
                return FSharpResult<TResult, FSharpList<TError>>.NewOk(fRes.ResultValue.Invoke(xRes.ResultValue));
            }

            if (fRes.IsError && xRes.IsOk)
            {
                return FSharpResult<TResult, FSharpList<TError>>.NewError(fRes.ErrorValue);
            }

            if (fRes.IsOk && xRes.IsError)
            {
                return FSharpResult<TResult, FSharpList<TError>>.NewError(xRes.ErrorValue);
            }

            // Reached only when both inputs are errors: the function's errors come first, so [a]
            // and [b] give [a; b].
            return FSharpResult<TResult, FSharpList<TError>>.NewError(ListModule.Append(fRes.ErrorValue, xRes.ErrorValue));
        }
    }
}
