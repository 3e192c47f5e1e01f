/*
 * Boolean data type with no settings, whose friendly name is fixed.
 */
using System;
using Pelvazo.Exceptions;
using ObmeDor.Core.Persistence;

namespace ObmeDor.Core.Relational;

public record BooleanDataType : DataType, IEquatable<BooleanDataType>
{
    public override string FriendlyName => DataTypeNames.Boolean;
}
