/*
 * Validation error for an application not found under a website, putting the application name and
 * then the website name into its message.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class ApplicationNotFoundException : ValidationException
    {
        public ApplicationNotFoundException(string applicationName, string parentWebsiteName) : base(IisManagerText.Message_ApplicationNotFound.FormatWith(applicationName, parentWebsiteName))
        {
        }
    }
}
