/*
 * Immutable record for a classification leaf that compares a column against one string Value with
 * greater-than-or-equal, optionally negated by Not. ClassificationTransform turns it into a column
 * >= literal constraint. The members below give value equality, text output, copying and
 * deconstruction in the usual positional-record shape.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObmeDor.Core.Relational;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

public record GreaterThanOrEqual : ClassificationColumnClause, IEquatable<GreaterThanOrEqual>
{
    public GreaterThanOrEqual(ILocalColumnReference Column, bool Not, string Value) : base(Column, Not)
    {
        this.Value = Value;
    }

    /// <summary>
    /// Equality checks this contract, so a GreaterThanOrEqual never equals a LessThan that has the
    /// same Column, Not and Value.
    /// </summary>
    protected override Type EqualityContract => typeof(GreaterThanOrEqual);
    public string Value { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("GreaterThanOrEqual");
        stringBuilder.Append(" { ");
        // PrintMembers always returns true here, so the text reads like GreaterThanOrEqual { ...,
        // Value = 10 } with a space before the brace.
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Value = ");
        builder.Append((object)Value);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Value);
    }

    public virtual bool Equals(GreaterThanOrEqual? other)
    {
        // Value is compared as an exact string, so "10" and "10.0" make different clauses even if
        // both would convert to the same number.
        return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<string>.Default.Equals(Value, other.Value));
    }

    /// <summary>
    /// Used by with-expressions, which copy the clause and then change the chosen members.
    /// </summary>
    protected GreaterThanOrEqual(GreaterThanOrEqual original) : base(original)
    {
        Value = original.Value;
    }

    /// <summary>
    /// Lets callers write positional patterns such as GreaterThanOrEqual(var column, var not, var
    /// value).
    /// </summary>
    public void Deconstruct(out ILocalColumnReference Column, out bool Not, out string Value)
    {
        Column = this.Column;
        Not = this.Not;
        Value = this.Value;
    }
}
