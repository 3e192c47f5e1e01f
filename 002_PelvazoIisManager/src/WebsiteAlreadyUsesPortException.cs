/*
 * Validation error carrying a port number that the website already uses.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class WebsiteAlreadyUsesPortException : ValidationException
    {
        public WebsiteAlreadyUsesPortException(int portNumber) : base(IisManagerText.Message_WebsiteAlreadyUsesPort.FormatWith(portNumber))
        {
        }
    }
}
