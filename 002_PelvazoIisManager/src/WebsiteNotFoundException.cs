/*
 * Validation error raised when no website matches the given name.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class WebsiteNotFoundException : ValidationException
    {
        public WebsiteNotFoundException(string websiteName)
            : base(IisManagerText.Message_WebsiteNotFound.FormatWith(websiteName))
        {
        }
    }
}
