/*
 * Validation error, visible only inside this assembly, with a fixed user-name-format message.
 */
namespace Pelvazo.IisManager
{
    internal class InvalidUserNameFormatException : ValidationException
    {
        public InvalidUserNameFormatException() : base(IisManagerText.Message_InvalidUserNameFormat)
        {
        }
    }
}
