/*
 * Returns the file content for a path as a task.
 */
using System.Threading.Tasks;

namespace Pelvazo.Web.Core.Content
{
    public interface IAsyncContentProvider
    {
        Task<FileContent> Content(string path);
    }
}
