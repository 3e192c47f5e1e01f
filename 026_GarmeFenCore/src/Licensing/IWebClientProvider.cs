/*
 * Hands out an IWebClient, which is IDisposable.
 */
namespace GarmeFen.Core.Licensing
{
    public interface IWebClientProvider
    {
        IWebClient Get();
    }
}
