/*
 * Produces an IFile from a Resource with explicit pivot table settings and file format, and
 * exposes shared CommonSettings.
 */
using GarmeFen.Presentation.PivotTables;
using GarmeFen.Resources;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Helpers.Attachments
{
    public interface IOpenXmlAttachmentGenerator
    {
        IFile Create(Resource resource, PivotTableSettings settings, FileFormat fileFormat);
        PivotTableSettings CommonSettings { get; }
    }
}
