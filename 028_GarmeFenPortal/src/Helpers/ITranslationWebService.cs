/*
 * Translates an array of texts to a target locale, from en-US unless another is given, with
 * optional cancellation.
 */
namespace GarmeFen.Portal.Helpers;

using System.Threading;
using System.Threading.Tasks;

public interface ITranslationWebService
{
    Task<string[]> Translate(string[] texts, string toLocale, string fromLocale = "en-US",
        CancellationToken? cancellationToken = null);
}
