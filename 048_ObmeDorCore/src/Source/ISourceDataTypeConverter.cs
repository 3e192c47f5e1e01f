/*
 * Maps a relational data type to its source data type form.
 */
using ObmeDor.DataSource.DataTypes;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Source;

public interface ISourceDataTypeConverter
{
    ISourceDataType ToSourceDataType(DataType dataType);
}
