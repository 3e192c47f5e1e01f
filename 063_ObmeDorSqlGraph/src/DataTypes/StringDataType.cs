/*
 * Describes text columns of a set length whose values are held as string, and unlike the other
 * kinds here it needs collation. It offers shared instances for common lengths and lists only a
 * string type of the same length as compatible.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class StringDataType : VariableLengthDataType
  {
    /// <summary>
    /// Uses int.MaxValue, the largest length the base constructor allows.
    /// </summary>
    public static readonly StringDataType Max = new StringDataType(int.MaxValue);

    //450 chosen for providing backwards compability when length was previously 450
    public static readonly StringDataType Default = new StringDataType(450);

    // "00000000-0000-0000-0000-000000000000".Length
    public static readonly StringDataType Guid = new StringDataType(36);

    //"00000000000000000000000000000000".Length
    public static readonly StringDataType Md5Hash = new StringDataType(32);

    /// <summary>
    /// Length must be positive; the base constructor throws DataTypeInvalidLengthException for zero
    /// or less.
    /// </summary>
    public StringDataType(int length) : base(length)
    {
    }

    public override Type SystemType
    {
      get { return typeof(string); }
    }

    public override bool RequiresCollation()
    {
      return true;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      // Compatible only with a string type of exactly this length. Wider strings are handled by
      // the base class's CanHold and merge logic, not by this list.
      yield return new StringDataType(Length);
    }

    protected override string FriendlyDataTypeName
    {
      get { return DataTypeNames.String; }
    }
  }
}
