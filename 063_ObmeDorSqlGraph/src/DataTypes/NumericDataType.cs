/*
 * Describes a parameterless numeric type held as decimal that needs no collation. It lists only
 * itself and a length-35 string type as compatible.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class NumericDataType : DataType
  {
    protected override bool DataTypeParameterEquals(DataType other)
    {
      return true;
    }

    public override Type SystemType
    {
      get { return typeof(decimal); }
    }

    public override bool RequiresCollation()
    {
      return false;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      yield return new NumericDataType();

      const int length = 35;
      yield return new StringDataType(length);
    }

    public override string FriendlyName
    {
      get { return DataTypeNames.Numeric; }
    }
  }
}
