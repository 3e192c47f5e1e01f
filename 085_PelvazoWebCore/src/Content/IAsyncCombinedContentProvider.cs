/*
 * Asynchronously returns the combined file content for a path.
 */
using System.Threading.Tasks;

namespace Pelvazo.Web.Core.Content
{
    public interface IAsyncCombinedContentProvider
    {
        Task<FileContent> Content(string path);
    }
}
