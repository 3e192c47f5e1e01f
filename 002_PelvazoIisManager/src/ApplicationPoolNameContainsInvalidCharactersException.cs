/*
 * Validation error that lists the offending characters joined with no separator, so ['<', '>']
 * appears in the message as "<>".
 */
using Pelvazo.Text;

namespace Pelvazo.IisManager
{
    public class ApplicationPoolNameContainsInvalidCharactersException : ValidationException
    {
        public ApplicationPoolNameContainsInvalidCharactersException(char[] invalidCharacters) : base(string.Format(IisManagerText.Message_WebsiteNameContainsInvalidCharacters, invalidCharacters.Join(string.Empty)))
        {
        }
    }
}
