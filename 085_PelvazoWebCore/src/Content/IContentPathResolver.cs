/*
 * Maps a path string to a content path and to its content source.
 */
namespace Pelvazo.Web.Core.Content
{
    public interface IContentPathResolver
    {
        ContentPath ResolvePath(string path);
        IContentSource Source(string path);
    }
}
