/*
 * Validation error raised when a website name is null or empty.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class WebsiteNameCannotBeEmptyException : ValidationException
    {
        public WebsiteNameCannotBeEmptyException()
            : base(IisManagerText.Message_WebsiteNameCannotBeEmpty)
        {
        }
    }
}
