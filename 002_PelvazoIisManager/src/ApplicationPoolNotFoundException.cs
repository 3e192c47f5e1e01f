/*
 * Validation error carrying the name of an application pool that could not be found.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class ApplicationPoolNotFoundException : ValidationException
    {
        public ApplicationPoolNotFoundException(string applicationPoolName) : base(IisManagerText.Message_ApplicationPoolNotFound.FormatWith(applicationPoolName))
        {
        }
    }
}
