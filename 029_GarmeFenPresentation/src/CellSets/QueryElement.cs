/*
 * Holds one query element as optional, init-only fields; QueryFunctionArg derives from it to add
 * string and numeric argument values.
 */
namespace GarmeFen.Presentation.CellSets;

[UsedInTypeScript]
public record QueryElement
{
    public string? Caption { get; init; }

    public string? Level { get; init; }

    public string? Member { get; init; }

    public string? MeasureGroup { get; init; }

    public string? Measure { get; init; }

    public Guid? CalcMember { get; init; }

    public Guid? NamedSet { get; init; }

    public QueryFunction? Function { get; init; }
}
