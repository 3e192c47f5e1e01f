/*
 * Immutable record for a classification leaf that tests whether a column is strictly below one
 * string Value, optionally negated by Not. ClassificationTransform renders it as a less-than
 * constraint against a literal converted with the column's type. The remaining members give record
 * equality, printing, copying and deconstruction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObmeDor.Core.Relational;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

public record LessThan : ClassificationColumnClause, IEquatable<LessThan>
{
    public LessThan(ILocalColumnReference Column, bool Not, string Value) : base(Column, Not)
    {
        this.Value = Value;
    }

    /// <summary>
    /// Keeps a LessThan from equalling a LessThanOrEqual with identical members, since record
    /// equality compares contracts.
    /// </summary>
    protected override Type EqualityContract => typeof(LessThan);
    public string Value { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("LessThan");
        stringBuilder.Append(" { ");
        // Appends a separating space only when members were printed, which this override always
        // reports.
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
        // Combines the base hash with Value's hash. A null Value contributes 0 through the default
        // comparer.
        return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Value);
    }

    public virtual bool Equals(LessThan? other)
    {
        return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<string>.Default.Equals(Value, other.Value));
    }

    /// <summary>
    /// Copy constructor behind with-expressions. Value is copied along with the base members.
    /// </summary>
    protected LessThan(LessThan original) : base(original)
    {
        Value = original.Value;
    }

    /// <summary>
    /// Order matches the constructor: Column, Not, Value.
    /// </summary>
    public void Deconstruct(out ILocalColumnReference Column, out bool Not, out string Value)
    {
        Column = this.Column;
        Not = this.Not;
        Value = this.Value;
    }
}
