namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

using System;

using ObmeDor.Core.Relational;

public record Equal(ILocalColumnReference Column, bool Not, string Value) : ClassificationColumnClause(Column, Not)
{
    /// <summary>
    /// Redeclared with a getter only, so Value cannot be set after construction.
    /// </summary>
    public string Value { get; } = Value;
}

public record GreaterThan(ILocalColumnReference Column, bool Not, string Value) : ClassificationColumnClause(Column, Not)
{
    public string Value { get; } = Value;
}

/// <summary>
/// Parent type for classification clauses that apply to a single column.
/// </summary>
/// <param name="Column">The column to classify.</param>
/// <param name="Not">Indicates whether the clause should be negated.</param>
/// <remarks>
/// Parent must:
/// * be suitable for a lookup dictionary key, same as <see cref="ILocalColumnReference"/>
/// * be abstract, with the child types defining which values are permitted.
/// </remarks>
public abstract record ClassificationColumnClause(ILocalColumnReference Column, bool Not) : ClassificationClause
{
    /// <summary>
    /// Column can be replaced after construction; this changes the record's equality and hash code.
    /// </summary>
    public ILocalColumnReference Column { get; set; } = Column;

    public bool Not { get; } = Not;

    public T Match<T>(
        Func<Equal, T> equals,
        Func<GreaterThan, T> greaterThan,
        Func<GreaterThanOrEqual, T> greaterThanOrEqual,
        Func<LessThan, T> lessThan,
        Func<LessThanOrEqual, T> lessThanOrEqual,
        Func<Matches, T> matches)
    {
        // Any subtype not listed here throws, so a new clause type needs its own case and delegate
        // parameter.
        return this switch
        {
            Equal e => equals(e),
            GreaterThan g => greaterThan(g),
            GreaterThanOrEqual ge => greaterThanOrEqual(ge),
            LessThan l => lessThan(l),
            LessThanOrEqual le => lessThanOrEqual(le),
            Matches m => matches(m),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
