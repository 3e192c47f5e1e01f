/*
 * Validation error carrying a filesystem path that was reported as not existing.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class PhysicalPathDoesNotExistException : ValidationException
    {
        public PhysicalPathDoesNotExistException(string path) : base(IisManagerText.Message_PhysicalPathDoesNotExist.FormatWith(path))
        {
        }
    }
}
