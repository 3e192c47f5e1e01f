/*
 * Synchronous counterpart that returns combined file content for a path.
 */
namespace Pelvazo.Web.Core.Content
{
    public interface ICombinedContentProvider
    {
        FileContent Content(string path);
    }
}
