/*
 * Loads file content from disk or from a named assembly resource.
 */
using System.Reflection;

namespace Pelvazo.Web.Core.Content
{
    public interface IFileContentLoader
    {
        FileContent FromDisk(string sourceFilePath);
        FileContent FromAssembly(Assembly assembly, string resourceName, string fileName);
    }
}
