/*
 * Outcome of an ownership attempt: its result type plus an error message.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    using Pelvazo.Attributes;

    [UsedInTypeScript]
    public interface ITakeOwnershipResult
    {
        TakeOwnershipResultType ResultType { get; }

        string ErrorMessage { get; }
    }
}
