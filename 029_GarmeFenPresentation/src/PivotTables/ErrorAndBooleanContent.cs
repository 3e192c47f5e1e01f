/*
 * Error content reuses its text as value and display; boolean content keeps a number plus labels
 * for true and false.
 */
namespace GarmeFen.Presentation.PivotTables;

public class ErrorContent : CellContent<string>
{
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    public ErrorContent(string text)
        : base(text, text)
    { }
}
public class BooleanContent : CellContent<double>
{
    public required string TrueValue { get; set; }

    public required string FalseValue { get; set; }
}
