/*
 * Names one validation error by enum type, value name and message arguments, with the argument
 * lists compared element by element.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public record ValidationErrorDetails (string CodeValue, string CodeType, IReadOnlyList<string> MessageArguments)
{
    public virtual bool Equals(ValidationErrorDetails? other)
    {
        return other is not null &&
               CodeValue == other.CodeValue &&
               CodeType == other.CodeType &&
               MessageArguments.SequenceEqual(other.MessageArguments);
    }

    public override int GetHashCode()
    {
        // Multiplication binds before XOR: each string hash is scaled by 397, then all three
        // hashes are XORed.
        return CodeValue.GetHashCode() * 397 ^ CodeType.GetHashCode() * 397 ^ new CollectionEqualityComparer<object>().GetHashCode(MessageArguments);
    }
}
