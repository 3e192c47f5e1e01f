/*
 * Creates ownership results in two forms: success, or failure with an error message.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface ITakeOwnershipResultFactory
    {
        ITakeOwnershipResult CreateSuccessfulTakeOwnershipResult();
        ITakeOwnershipResult CreateFailedTakeOwnershipResult(string errorMessage);
    }
}
