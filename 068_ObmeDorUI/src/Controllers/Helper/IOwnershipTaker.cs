/*
 * Declares a parameterless void ownership-taking operation, plus a three-value result enum
 * exported to JavaScript under "ObmeDor.UI" with explicitly pinned numbers 0 to 2.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IOwnershipTaker
    {
        void TakeOwnership();
    }

    [JavaScriptEnum("ObmeDor.UI")]
    public enum TakeOwnershipResultType
    {
        OwnershipSuccessfullyTaken = 0,
        OwnershipTakenButProcessScriptFailed = 1,
        OwnershipNotTaken = 2,
    }
}
