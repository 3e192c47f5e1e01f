using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics;

/// <summary>
/// One segment of a named-token link template, as <see cref="LinkSegmentBuilder"/> splits it: a
/// literal text, a mapped column, or the member key.
/// </summary>
public record LinkTemplateSegment(string Literal, ILocalColumnReference ColumnRef, bool IsKey)
{
    public static LinkTemplateSegment FromLiteral(string literal) => new(literal, null, false);
}
