/*
 * Validation error whose message is formatted with the name of an application pool that already
 * exists.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class ApplicationPoolAlreadyExistsException : ValidationException
    {
        public ApplicationPoolAlreadyExistsException(string applicationPoolName) : base(IisManagerText.Message_ApplicationPoolAlreadyExists.FormatWith(applicationPoolName))
        {
        }
    }
}
