/*
 * Validation error carrying a fixed invalid-credentials message and no arguments.
 */
namespace Pelvazo.IisManager
{
    public class InvalidCredentialsException : ValidationException
    {
        public InvalidCredentialsException() : base(IisManagerText.Message_InvalidCredentials)
        {
        }
    }
}
