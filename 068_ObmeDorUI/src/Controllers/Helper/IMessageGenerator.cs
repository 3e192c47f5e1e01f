/*
 * Produces a message as an untyped object, from no inputs.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    public interface IMessageGenerator
    {
        object Generate();
    }
}
