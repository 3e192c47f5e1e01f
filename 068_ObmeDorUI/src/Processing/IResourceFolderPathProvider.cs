/*
 * Maps a resource id to a folder path string.
 */
namespace ObmeDor.UI.Processing;

public interface IResourceFolderPathProvider
{
    string GetResourceFolderPath(Guid resourceId);
}
