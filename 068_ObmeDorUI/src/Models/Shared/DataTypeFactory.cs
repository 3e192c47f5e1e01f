/*
 * Maps a UI DataType value to the matching SqlGraph data type object. Only Binary and String use
 * the length argument, and for them it must be non-null because value.Value throws
 * InvalidOperationException on null; the other types ignore it. Any other enum value throws
 * NotImplementedException.
 */
using System;

namespace ObmeDor.UI.Models.Shared
{
    public class DataTypeFactory
    {
        public global::ObmeDor.SqlGraph.DataTypes.DataType CreateDataType(DataType type, int? value)
        {
            switch (type)
            {
                case DataType.Binary:
                    return new global::ObmeDor.SqlGraph.DataTypes.BinaryDataType(value.Value);
                case DataType.Boolean:
                    return new global::ObmeDor.SqlGraph.DataTypes.BooleanDataType();
                case DataType.Date:
                    return new global::ObmeDor.SqlGraph.DataTypes.DateDataType();
                case DataType.DateTime:
                    return new global::ObmeDor.SqlGraph.DataTypes.DateTimeDataType();
                case DataType.Integer:
                    return new global::ObmeDor.SqlGraph.DataTypes.IntegerDataType();
                case DataType.Numeric:
                    return new global::ObmeDor.SqlGraph.DataTypes.NumericDataType();
                case DataType.String:
                    return new global::ObmeDor.SqlGraph.DataTypes.StringDataType(value.Value);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
