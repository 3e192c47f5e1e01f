using System;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// One form field of an Excel workbook mapping request, resolved: the workbook key it names and what it maps to
    /// (<see cref="ExcelQueryMappingApiController"/>).
    /// </summary>
    public abstract record WorkbookMapping(string WorkbookKey);

    /// <summary>
    /// A workbook key mapped to an analysis resource.
    /// </summary>
    public record WorkbookResourceMapping(string WorkbookKey, Guid MappedResource) : WorkbookMapping(WorkbookKey);

    /// <summary>
    /// A workbook key mapped to a model's cube: its model server, database and cube caption.
    /// </summary>
    public record WorkbookConnectionMapping(string WorkbookKey, Guid ModelServerId, string DatabaseName, string CubeCaption) : WorkbookMapping(WorkbookKey);

    /// <summary>
    /// A workbook key that could not be resolved, with the reason.
    /// </summary>
    public record WorkbookMappingError(string WorkbookKey, string Error) : WorkbookMapping(WorkbookKey);
}
