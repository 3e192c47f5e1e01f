using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.DataSource.Schema;

/// <summary>
/// Provides base model of a column which takes part in data source requests.
/// </summary>
public interface IRowRequestColumn
{
    /// <summary>
    /// Gets name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets data type.
    /// </summary>
    ISourceDataType DataType { get; }
}
