/*
 * Lets callers handle the three upgrade response kinds (error, success, and success with process
 * info) by supplying one callback per kind. Match returns a value, Do runs actions, and IsFailed
 * reports whether the response is the error kind.
 */
using System;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public static class SolutionUpgradeResponseExtensions
    {
        /// <summary>
        /// Exactly one callback runs, chosen by the response's runtime type. Null or any other
        /// ISolutionUpgradeResponse implementation throws ArgumentOutOfRangeException, and no
        /// callback is invoked.
        /// </summary>
        public static T Match<T>(this ISolutionUpgradeResponse response,
                                 Func<SolutionUpgradeSuccessResponse, T> success,
                                 Func<SolutionUpgradeSuccessWithProcessResponse, T> successWithProcessInfo,
                                 Func<SolutionUpgradeErrorResponse, T> error)
        {
            switch (response)
            {
                case SolutionUpgradeErrorResponse errorResponse:
                    return error(errorResponse);

                case SolutionUpgradeSuccessResponse successResponse:
                    return success(successResponse);

                case SolutionUpgradeSuccessWithProcessResponse successWithProcessResponse:
                    return successWithProcessInfo(successWithProcessResponse);

                default:
                    throw new ArgumentOutOfRangeException(nameof(response));
            }
        }

        /// <summary>
        /// Uses the same dispatch as Match for callers with nothing to return; exceptions from the
        /// chosen action propagate to the caller.
        /// </summary>
        public static void Do(this ISolutionUpgradeResponse response,
                              Action<SolutionUpgradeSuccessResponse> success,
                              Action<SolutionUpgradeSuccessWithProcessResponse> successWithProcessInfo,
                              Action<SolutionUpgradeErrorResponse> error)
        {
            switch (response)
            {
                case SolutionUpgradeErrorResponse errorResponse:
                    error(errorResponse);
                    break;

                case SolutionUpgradeSuccessResponse successResponse:
                    success(successResponse);
                    break;

                case SolutionUpgradeSuccessWithProcessResponse successWithProcessResponse:
                    successWithProcessInfo(successWithProcessResponse);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(response));
            }
        }


        /// <summary>
        /// Only SolutionUpgradeErrorResponse counts as failed, and both success kinds return false.
        /// An unknown type or null throws rather than returning false, so a response type without a
        /// case here, in Match, or in Do throws in each of them.
        /// </summary>
        public static bool IsFailed(this ISolutionUpgradeResponse response)
        {
            switch (response)
            {
                case SolutionUpgradeErrorResponse _:
                    return true;

                case SolutionUpgradeSuccessResponse _:
                    return false;

                case SolutionUpgradeSuccessWithProcessResponse _:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException(nameof(response));
            }
        }
    }
}
