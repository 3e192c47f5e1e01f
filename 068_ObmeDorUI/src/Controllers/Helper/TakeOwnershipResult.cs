/*
 * Holds the outcome of a take-ownership attempt as a result type plus an optional error message;
 * the two factories keep the pair consistent.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    [UsedInTypeScript]
    public record TakeOwnershipResult(TakeOwnershipResultType ResultType, string? ErrorMessage)
    {
        /// <summary>
        /// A successful result never carries an error message.
        /// </summary>
        public static TakeOwnershipResult CreateSuccessfulResult() =>
            new TakeOwnershipResult(TakeOwnershipResultType.OwnershipSuccessfullyTaken, null);

        /// <summary>
        /// A failed result always carries the given message.
        /// </summary>
        public static TakeOwnershipResult CreateFailedResult(string errorMessage) =>
            new TakeOwnershipResult(TakeOwnershipResultType.OwnershipNotTaken, errorMessage);
    }
}
