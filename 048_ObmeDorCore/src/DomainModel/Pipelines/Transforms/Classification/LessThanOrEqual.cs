/*
 * Immutable record for a classification leaf that tests whether a column is at most one string
 * Value, with Not for negation. ClassificationTransform converts Value using the column's data
 * type and builds a less-than-or-equal constraint. The members supply value equality, text output,
 * copying and positional deconstruction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObmeDor.Core.Relational;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

public record LessThanOrEqual : ClassificationColumnClause, IEquatable<LessThanOrEqual>
{
    public LessThanOrEqual(ILocalColumnReference Column, bool Not, string Value) : base(Column, Not)
    {
        this.Value = Value;
    }

    /// <summary>
    /// Record equality compares this type, so equal members under a different clause kind still
    /// compare unequal.
    /// </summary>
    protected override Type EqualityContract => typeof(LessThanOrEqual);
    public string Value { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("LessThanOrEqual");
        stringBuilder.Append(" { ");
        // Output resembles LessThanOrEqual { ..., Value = 5 }. The base members come first and are
        // followed by a comma when present.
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
        // Mixes the base hash with Value's hash so equal clauses hash alike.
        return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Value);
    }

    public virtual bool Equals(LessThanOrEqual? other)
    {
        // If the base comparison fails, Value is never read, which keeps a null other from being
        // dereferenced.
        return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<string>.Default.Equals(Value, other.Value));
    }

    /// <summary>
    /// Runs when a with-expression clones the clause.
    /// </summary>
    protected LessThanOrEqual(LessThanOrEqual original) : base(original)
    {
        Value = original.Value;
    }

    /// <summary>
    /// Enables tuple-style deconstruction into column, negation flag and value.
    /// </summary>
    public void Deconstruct(out ILocalColumnReference Column, out bool Not, out string Value)
    {
        Column = this.Column;
        Not = this.Not;
        Value = this.Value;
    }
}
