/*
 * Value-equal record pairing a workbook key with one Guid.
 */
namespace GarmeFen.Presentation.PivotTables.Renderer
{
    public record ResourceMapping(string WorkbookKey, System.Guid MappedResource);
}
