/*
 * Maps each core relational data type case onto the view DataType enum by matching positionally,
 * ignoring any case-specific details such as length.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Shared;
public static class DataTypeExtensions
{
    public static DataType ToViewDataType(this Core.Relational.DataType dataType)
    {
        return dataType.Match(
            _ => DataType.Integer,
            _ => DataType.String,
            _ => DataType.DateTime,
            _ => DataType.Numeric,
            _ => DataType.Binary,
            _ => DataType.Boolean,
            _ => DataType.Date,
            _ => DataType.Picklist);

    }
}
