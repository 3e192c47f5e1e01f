/*
 * Immutable record for a classification leaf that tests a column against a set of MatchCondition
 * values, optionally negated by Not. Unlike the comparison clauses, its values are passed
 * unconverted to QMatchConstraint. The remaining members give record equality, printing, copying
 * and deconstruction.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

public record Matches : ClassificationColumnClause, IEquatable<Matches>
{
    public Matches(ILocalColumnReference Column, bool Not, IEnumerable<MatchCondition> Values) : base(Column, Not)
    {
        this.Values = Values;
    }

    /// <summary>
    /// Record equality compares this contract, so only another Matches can be equal.
    /// </summary>
    protected override Type EqualityContract => typeof(Matches);
    public IEnumerable<MatchCondition> Values { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Matches");
        stringBuilder.Append(" { ");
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

        builder.Append("Values = ");
        // Prints the collection through its own ToString, so individual conditions are not listed
        // unless that type lists them.
        builder.Append((object)Values);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return base.GetHashCode() * -1521134295 + EqualityComparer<IEnumerable<MatchCondition>>.Default.GetHashCode(Values);
    }

    public virtual bool Equals(Matches? other)
    {
        // Values uses the sequence's own Equals rather than an item-by-item check, so two Matches
        // built from separate but identical lists are unequal unless that collection type compares
        // its contents.
        return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<IEnumerable<MatchCondition>>.Default.Equals(Values, other.Values));
    }

    /// <summary>
    /// The copy shares the same Values sequence instead of cloning its items.
    /// </summary>
    protected Matches(Matches original) : base(original)
    {
        Values = original.Values;
    }

    /// <summary>
    /// Yields the same sequence instance held by the record.
    /// </summary>
    public void Deconstruct(out ILocalColumnReference Column, out bool Not, out IEnumerable<MatchCondition> Values)
    {
        Column = this.Column;
        Not = this.Not;
        Values = this.Values;
    }
}
