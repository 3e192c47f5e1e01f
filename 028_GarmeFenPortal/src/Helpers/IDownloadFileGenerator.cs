/*
 * Creates a downloadable file of a resource in a chosen format.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers
{
    public interface IDownloadFileGenerator
    {
        IFile CreateFile(FileFormat fileFormat, Resource resource);
    }
}
