/*
 * Selects whether logging wrappers rethrow or swallow a handler exception after logging it.
 */
namespace Pelvazo.ServiceBus.Logging
{
    public enum ExceptionHandlingStrategy
    {
        Rethrow,
        Swallow
    }
}
