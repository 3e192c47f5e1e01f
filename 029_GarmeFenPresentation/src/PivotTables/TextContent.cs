/*
 * Text content whose text serves as both value and display.
 */
namespace GarmeFen.Presentation.PivotTables;

public class TextContent : CellContent<string>
{
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    public TextContent(string text)
        : base(text, text)
    { }
}
