/*
 * Describes a boolean type held as bool that needs no collation and has no parameters. Any two
 * instances compare parameter-equal, and it lists boolean, integer, numeric and one-character
 * string types as compatible.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class BooleanDataType : DataType
  {
    protected override bool DataTypeParameterEquals(DataType other)
    {
      return true;
    }

    public override Type SystemType
    {
      get { return typeof(bool); }
    }

    public override bool RequiresCollation()
    {
      return false;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      yield return new BooleanDataType();
      yield return new IntegerDataType();
      yield return new NumericDataType();
      // A string type of length 1 is offered as a compatible text form.
      yield return new StringDataType(1);
    }

    public override string FriendlyName
    {
      get { return DataTypeNames.Boolean; }
    }
  }
}
