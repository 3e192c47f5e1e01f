/*
 * Assembly-internal validation error with a fixed port-range message.
 */
namespace Pelvazo.IisManager
{
    internal class PortOutOfRangeException : ValidationException
    {
        public PortOutOfRangeException() : base(IisManagerText.Message_PortOutOfRange)
        {
        }
    }
}
