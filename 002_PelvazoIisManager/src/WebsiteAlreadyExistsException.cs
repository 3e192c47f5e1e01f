/*
 * Validation error carrying the name of a website that already exists.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class WebsiteAlreadyExistsException : ValidationException
    {
        public WebsiteAlreadyExistsException(string websiteName) : base(IisManagerText.Message_WebsiteAlreadyExists.FormatWith(websiteName))
        {
        }
    }
}
