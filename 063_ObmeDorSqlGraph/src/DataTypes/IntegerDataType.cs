/*
 * Describes a parameterless integer type held as long that needs no collation. It lists integer,
 * numeric and length-20 string types as compatible.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class IntegerDataType : DataType
  {
    protected override bool DataTypeParameterEquals(DataType other)
    {
      return true;
    }

    public override Type SystemType
    {
      get { return typeof(long); }
    }

    public override bool RequiresCollation()
    {
      return false;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      yield return new IntegerDataType();
      yield return new NumericDataType();
      yield return new StringDataType(20);
    }

    public override string FriendlyName
    {
      get { return DataTypeNames.Integer; }
    }
  }
}
