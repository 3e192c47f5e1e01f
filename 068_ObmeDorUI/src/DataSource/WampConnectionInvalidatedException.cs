/*
 * Thrown by WampConnection.EnsureValid after Invalidate, carrying the first recorded reason.
 */
namespace ObmeDor.UI.DataSource;

class WampConnectionInvalidatedException : Exception
{
    public WampConnectionInvalidatedException(string invalidatedReason) : base("The wamp connection was invalidated: " + invalidatedReason)
    {
    }
}
