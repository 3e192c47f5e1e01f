/*
 * Binary data type set by a length. Default uses 4000 and Max uses Int32.MaxValue.
 */
using System;
using Pelvazo.Exceptions;
using ObmeDor.Core.Persistence;
using Pelvazo.Text;

namespace ObmeDor.Core.Relational;

public record BinaryDataType : DataType, IEquatable<BinaryDataType>
{
    public static readonly BinaryDataType Default = new(4000);
    public static readonly BinaryDataType Max = new(Int32.MaxValue);

    private readonly int _length;

    public BinaryDataType(int Length) => _length = Length;

    /// <summary>
    /// The init accessor writes the same field as the constructor, so a `with` expression can
    /// change the length.
    /// </summary>
    public int Length
    {
        get => _length;
        init => _length = value;
    }

    /// <summary>
    /// Combines the binary name with the length, so Default formats with 4000.
    /// </summary>
    public override string FriendlyName => DataTypeNames.FriendlyNameWithConfiguration.FormatWith(
        DataTypeNames.Binary,
        Length
    );

    public void Deconstruct(out int Length) => Length = this.Length;
}
