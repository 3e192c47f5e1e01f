/*
 * Validation error whose message lists the disallowed name characters.
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class WebsiteNameContainsInvalidCharactersException : ValidationException
    {
        public WebsiteNameContainsInvalidCharactersException(char[] invalidCharacters)
            : base(string.Format(IisManagerText.Message_WebsiteNameContainsInvalidCharacters,
                    invalidCharacters.Join(string.Empty)))
        {
        }
    }
}
