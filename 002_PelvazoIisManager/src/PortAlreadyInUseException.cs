/*
 * Validation error carrying the port number reported as already in use.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class PortAlreadyInUseException : ValidationException
    {
        public PortAlreadyInUseException(int portNumber) : base(IisManagerText.Message_PortAlreadyInUse.FormatWith(portNumber))
        {
        }
    }
}
