/*
 * Validation error with a fixed message for an application pool name left empty.
 */
namespace Pelvazo.IisManager
{
    public class ApplicationPoolNameCannotBeEmptyException : ValidationException
    {
        public ApplicationPoolNameCannotBeEmptyException() : base(IisManagerText.Message_ApplicationPoolNameCannotBeEmpty)
        {
        }
    }
}
