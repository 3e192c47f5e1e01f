/*
 * Describes binary columns of a set length whose values are held as byte arrays. They need no
 * collation, list only a binary type of the same length as compatible, and take their display name
 * from the localized Binary text.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class BinaryDataType : VariableLengthDataType
  {
    /// <summary>
    /// int.MaxValue is the largest length the base constructor accepts, so this is the widest
    /// binary type.
    /// </summary>
    public static readonly BinaryDataType Max = new BinaryDataType(int.MaxValue);

    public BinaryDataType(int length) : base(length)
    {
    }

    public override Type SystemType
    {
      get { return typeof(byte[]); }
    }

    public override bool RequiresCollation()
    {
      return false;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      yield return new BinaryDataType(Length);
    }

    protected override string FriendlyDataTypeName
    {
      get { return DataTypeNames.Binary; }
    }
  }
}
