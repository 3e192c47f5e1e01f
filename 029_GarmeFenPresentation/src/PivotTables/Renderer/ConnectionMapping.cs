/*
 * Value-equal record pairing a workbook key with a server Guid, database name and cube caption.
 */
namespace GarmeFen.Presentation.PivotTables.Renderer
{
    public record ConnectionMapping(string WorkbookKey, System.Guid ModelServerId, string DatabaseName, string CubeCaption);
}
