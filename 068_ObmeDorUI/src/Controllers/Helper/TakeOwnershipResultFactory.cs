/*
 * Builds ownership results through a private class, so callers only ever see the interface.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    public class TakeOwnershipResultFactory : ITakeOwnershipResultFactory
    {
        public ITakeOwnershipResult CreateSuccessfulTakeOwnershipResult()
        {
            // A success result always carries a null error message.
            return new TakeOwnershipResult(TakeOwnershipResultType.OwnershipSuccessfullyTaken, null);
        }

        public ITakeOwnershipResult CreateFailedTakeOwnershipResult(string errorMessage)
        {
            // The message is stored exactly as given, including null or empty.
            return new TakeOwnershipResult(TakeOwnershipResultType.OwnershipNotTaken, errorMessage);
        }

        /// <summary>
        /// Private setters are assigned only in the constructor, so a result does not change after
        /// creation.
        /// </summary>
        private class TakeOwnershipResult : ITakeOwnershipResult
        {
            public TakeOwnershipResult(TakeOwnershipResultType resultType, string errorMessage)
            {
                ResultType = resultType;
                ErrorMessage = errorMessage;
            }

            public TakeOwnershipResultType ResultType { get; private set; }
            public string ErrorMessage { get; private set; }
        }
    }
}
