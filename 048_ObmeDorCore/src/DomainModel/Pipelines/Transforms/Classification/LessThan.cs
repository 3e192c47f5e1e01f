using System;
using System.Collections.Generic;
using System.Text;
using ObmeDor.Core.Relational;
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;

/// <summary>
/// One column condition that holds when the column is strictly below Value. Value is converted to
/// the column's data type only during query generation.
/// </summary>
public class LessThan : ClassificationColumnClause, IEquatable<LessThan>
{
    public LessThan(ILocalColumnReference Column, bool Not, string Value) : base(Column, Not)
    {
        this.Value = Value;
    }

    /// <summary>
    /// Part of equality, so clauses of different subtypes never compare equal even when their
    /// members match.
    /// </summary>
    protected override Type EqualityContract => typeof(LessThan);
    public string Value { get; }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("LessThan");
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

        builder.Append("Value = ");
        builder.Append((object)Value);
        return true;
    }

    public static bool operator !=(LessThan? left, LessThan? right) => !(left == right);

    public static bool operator ==(LessThan? left, LessThan? right) => ReferenceEquals(left, right) || (left is not null && left.Equals(right));

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Equal clauses produce equal hashes because both the base members and Value feed the
        // result.
        return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Value);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return Equals(obj as LessThan);
    }

    /// <inheritdoc />
    public sealed override bool Equals(ClassificationColumnClause? other)
    {
        // Going through the object overload makes a clause of another subtype fail the cast and
        // return false.
        return Equals((object?)other);
    }

    public virtual bool Equals(LessThan? other)
    {
        return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<string>.Default.Equals(Value, other.Value));
    }

    /// <inheritdoc />
    public override ClassificationClause __nd4d539afbf8bbae9094ab1c6()
    {
        // A shallow copy: Column and Value are shared with this instance.
        return new LessThan(this);
    }

    protected LessThan(LessThan original) : base(original)
    {
        Value = original.Value;
    }

    public void Deconstruct(out ILocalColumnReference Column, out bool Not, out string Value)
    {
        Column = this.Column;
        Not = this.Not;
        Value = this.Value;
    }
}
