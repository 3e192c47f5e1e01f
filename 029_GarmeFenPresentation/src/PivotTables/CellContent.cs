/*
 * Base for cell content types: a typed Value plus the text shown for it, exposed through
 * ICellContent as a boxed object.
 */
namespace GarmeFen.Presentation.PivotTables;

[System.Diagnostics.DebuggerDisplay("{FormattedValue,nq}")]
public abstract class CellContent<TValue> : ICellContent
{
    protected CellContent() { }

    /// <summary>
    /// Lets derived constructors satisfy both required members through this one base call.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected CellContent(TValue value, string formattedValue)
    {
        Value = value;
        FormattedValue = formattedValue;
    }

    public required TValue Value { get; set; }

    public required string FormattedValue { get; set; }

    object ICellContent.Value
    {
        get { return Value; }
    }
}
