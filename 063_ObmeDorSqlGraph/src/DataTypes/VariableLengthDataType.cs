/*
 * Base for types that carry a positive length, used by the string and binary types. Equality,
 * hashing, capacity checks and merging all compare Length alone, and the subclass supplies only
 * the display name.
 */
using Pelvazo.Text;

namespace ObmeDor.SqlGraph.DataTypes
{
  public abstract class VariableLengthDataType : DataType
  {
    protected VariableLengthDataType(int length)
    {
      // Zero and negative lengths are rejected here, so every instance has Length of at least 1.
      if (length <= 0)
      {
        throw new DataTypeInvalidLengthException("length must be greater than 0");
      }

      Length = length;
    }

    protected override bool DataTypeParameterEquals(DataType other)
    {
      return Length == ((VariableLengthDataType) other).Length;
    }

    public override int GetHashCode()
    {
      // Only Length feeds the hash, so instances of different subclasses with the same length
      // share a hash code.
      return Length.GetHashCode();
    }

    protected override bool CanHold(DataType other)
    {
      // Capacity is only compared once TypeEquals accepts the other type. For example, String(450)
      // can hold String(36), but String(36) cannot hold String(450).
      if (!TypeEquals(other))
        return false;

      return Length >= ((VariableLengthDataType) other).Length;
    }

    public override string ToString()
    {
      // For example, a length-36 string type prints as StringDataType(36).
      return string.Format("{0}({1})", GetType().Name, Length);
    }

    public override string FriendlyName
    {
      get { return DataTypeNames.FriendlyNameWithLength.FormatWith(FriendlyDataTypeName, Length); }
    }

    protected override DataType MergeWithSameType(DataType otherType)
    {
      var converted = otherType as VariableLengthDataType;

      if (converted == null)
      {
        throw new IncompatibleDataTypeConversionException("Can not find a compatible datatype for {0} and {1}"
          .FormatWithSafe(GetType(), otherType.GetType()));
      }

      // The longer of the two wins. String(20) merged with String(35) returns the 35 instance, and
      // a tie returns this.
      if (Length < converted.Length)
      {
        return otherType;
      }

      return this;
    }

    public int Length { get; }

    protected abstract string FriendlyDataTypeName { get; }
  }
}
