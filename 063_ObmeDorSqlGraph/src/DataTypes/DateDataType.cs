/*
 * Describes a date-only type held as DateTime that needs no collation and has no parameters. It
 * lists date, zone-less datetime and length-35 string types as compatible.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.SqlGraph.DataTypes
{
  public class DateDataType : DataType
  {
    protected override bool DataTypeParameterEquals(DataType other)
    {
      return true;
    }

    public override Type SystemType
    {
      get { return typeof(DateTime); }
    }

    public override bool RequiresCollation()
    {
      return false;
    }

    protected override IEnumerable<DataType> CompatibleDataTypes()
    {
      yield return new DateDataType();
      yield return new DateTimeDataType();
      yield return new StringDataType(35);
    }

    public override string FriendlyName
    {
      get { return DataTypeNames.Date; }
    }
  }
}
