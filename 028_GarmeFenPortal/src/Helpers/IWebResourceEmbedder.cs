/*
 * Encode maps one URL string to another string.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface IWebResourceEmbedder
    {
        string Encode(string url);
    }
}
